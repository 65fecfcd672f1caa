using Lantedor.Workspace.Components.Tiles;

namespace Lantedor.Mobile.IntrusionDetection.Controls;

/// <summary>
/// Implements a tile builder option for intrusion area.
/// </summary>
public class IntrusionAreaTileBuildOptions : ITileBuildOptions
{
}
