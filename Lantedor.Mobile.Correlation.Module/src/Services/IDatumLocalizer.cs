using Lantedor.Mobile.Core;
using System.Globalization;

namespace Lantedor.Mobile.Correlation.Services;

public interface IDatumLocalizer
{
    /// <summary>
    /// Localizes a localization query and returns whether or not it is a localizable string.
    /// </summary>
    Task<(bool replaced, string output)> LocalizeAsync(string input, string language = "", CancellationToken cancellation = default);

    /// <summary>
    /// Resolves a localization key into its associated localized value in the given language.
    /// If no language is given, the default system language is used.
    /// </summary>
    Task<string> ResolveKeyAsync(string key, string language = "", CancellationToken cancellation = default);

    /// <summary>
    /// Gets whether or not an async query is currently being processed or not. Queried strings are each processed individually.
    /// </summary>
    bool IsQuerying { get; }

    /// <summary>
    /// Gets the list of available localization cultures.
    /// </summary>
    IReadOnlyList<CultureInfo> Cultures { get; }
}
