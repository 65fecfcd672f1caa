using System.ComponentModel;

namespace Lantedor.Resources;

/// <summary>
/// The list of language supported by the product.
/// </summary>
public enum Language
{
    /// <summary>
    /// The english language.
    /// </summary>
    [Description("English")]
    English = 0,

    /// <summary>
    /// The french language.
    /// </summary>
    [Description("Français")]
    French = 1,

    /// <summary>
    /// The italian language.
    /// </summary>
    [Description("Italian")]
    Italian = 2,

    /// <summary>
    /// The chinese language.
    /// </summary>
    [Description("Chinese")]
    Chinese = 3,

    /// <summary>
    /// The german language.
    /// </summary>
    [Description("German")]
    German = 4,
}
