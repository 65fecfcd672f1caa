namespace Lantedor.Mobile.Video.Components;

using System.Collections.Generic;
using Lantedor.Mobile.Video.Interfaces;
using Lantedor.Workspace.Components.Tiles;

/// <summary>
/// Build options for camera tiles.
/// </summary>
public class CameraTileBuildOptions : ITileBuildOptions
{
    /// <summary>
    /// Gets or sets a value indicating whether the camera name should be displayed on the tile.
    /// </summary>
    public bool ShowCameraName { get; set; }

    /// <summary>
    /// Gets or sets the VideoMonitoringContext to apply to the camera tile.
    /// </summary>
    public VideoMonitoringContext VideoMonitoringContext { get; set; }

    /// <summary>
    /// Gets or sets a function that asynchronously retrieves related camera IDs.
    /// </summary>
    public Func<Task<ISet<Guid>>> RelatedCameraIdsGetterAsync { get; set; }
}
