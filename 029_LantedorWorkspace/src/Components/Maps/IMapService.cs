namespace Lantedor.Workspace.Components.Maps;

/// <summary>
/// The map of the app: what it shows, where it looks and what is selected.
/// </summary>
/// <remarks>
/// Only the members the workspace itself calls are declared so far; the map module's callers add
/// to it.
/// </remarks>
public interface IMapService
{
}
