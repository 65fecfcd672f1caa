namespace Lantedor.Workspace.Components.Maps;

/// <summary>
/// A view whose pin may show the initials of its name instead of its icon.
/// </summary>
public interface INameAbbreviationSupport
{
    /// <summary>Gets whether the pin shows the initials.</summary>
    bool UseNameAbbreviationOnMapPin { get; }

    /// <summary>Gets the initials.</summary>
    string NameAbbreviation { get; }
}
