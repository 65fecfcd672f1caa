namespace Lantedor.Workspace.Components.Tiles;

/// <summary>
/// Marks the options a tile view builder takes; each kind of tile defines its own.
/// </summary>
public interface ITileBuildOptions
{
}
