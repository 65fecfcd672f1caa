namespace Lantedor.Workspace.Components.Maps;

/// <summary>
/// A view that shows its own picture (e.g. a user's photo) in place of the pin icon.
/// </summary>
public interface IOverrideIconMapObjectView : IMapObjectView
{
    /// <summary>Gets the picture, or null to keep the icon.</summary>
    ImageSource OverridenIcon { get; }
}
