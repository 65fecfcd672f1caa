using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

/// <summary>
/// Custom entity info, with fields keyed by position. Info0 maps to field "0" and Info1 to field
/// "1".
/// </summary>
public interface ICustomInfo : IFieldObject
{
    /// <summary>
    /// Represents the first information of the custom entity info (string)
    /// </summary>
    [Field("0")]
    string Info0 { get; set; }

    /// <summary>
    /// Represents the second information of the custom entity info (string)
    /// </summary>
    [Field("1")]
    string Info1 { get; set; }
}
