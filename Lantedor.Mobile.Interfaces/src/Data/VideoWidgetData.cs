/*
 * Carries a camera to show and an optional time to seek to.
 */
using System;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Interfaces.Data;

public class VideoWidgetData
{
    public ICameraEntity Camera { get; }

    /// <summary>
    /// Null when the single-argument constructor is used.
    /// </summary>
    public DateTime? SeekTime { get; }

    /// <summary>
    /// Chains to the camera-only constructor, then sets the seek time.
    /// </summary>
    public VideoWidgetData(ICameraEntity camera, DateTime seekTime)
        : this(camera)
    {
        SeekTime = seekTime;
    }

    public VideoWidgetData(ICameraEntity camera)
    {
        Camera = camera;
    }
}
