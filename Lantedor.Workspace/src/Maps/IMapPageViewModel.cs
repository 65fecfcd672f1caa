namespace Lantedor.Workspace.Maps;

/// <summary>
/// The view model of the map page.
/// </summary>
public interface IMapPageViewModel
{
}
