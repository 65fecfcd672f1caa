using Lantedor.Workspace.Components.Tiles;

namespace Lantedor.Mobile.AccessControl.Controls;

/// <summary>
/// Options for the <see cref="DoorTileViewModel"/>.
/// </summary>
public class DoorTileBuildOptions : ITileBuildOptions
{
}
