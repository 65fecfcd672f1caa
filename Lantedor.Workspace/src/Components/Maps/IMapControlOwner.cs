namespace Lantedor.Workspace.Components.Maps;

/// <summary>
/// What is given the map control shown on screen (the map service), or null once it is gone.
/// </summary>
public interface IMapControlOwner
{
    void SetMapControl(IMapControl mapControl);
}
