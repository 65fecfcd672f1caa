using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Workspace.Events;

/// <summary>
/// A change to show on the map views of an entity (icon, colour, halo...).
/// </summary>
public interface IStateUiData
{
    /// <summary>
    /// Applies the change to the given views.
    /// </summary>
    void ApplyToAffectedViews(IEnumerable<IMapObjectView> views);
}
