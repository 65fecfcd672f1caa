namespace Lantedor.Resources.Bindings;

/// <summary>
/// Represents a binding entry, associating a resource key with a capitalization preference.
/// </summary>
/// <param name="Key">The resource key.</param>
/// <param name="Capitalize">Indicates whether the resource string should be capitalized.</param>
internal sealed record BindingEntry(string Key, bool Capitalize);
