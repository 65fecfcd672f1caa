using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.UI.Components;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.UI.Video;

public interface IVideoRenderer : IDestructible
{
    /// <summary>
    /// Retrieves the current video feed resolution.
    /// </summary>
    Size Resolution { get; }

    /// <summary>
    /// This event is emitted when the video feed resolution changes.
    /// </summary>
    event EventHandler<Size> ResolutionChanged;

    /// <summary>
    /// This event is emitted when a snapshot of a video feed is received following a snapshot request.
    /// </summary>
    event EventHandler<byte[]>? SnapshotReceived;

    /// <summary>
    /// Clears buffered frames, for example after a renderer connects.
    /// </summary>
    void Flush();

    void Render(IVideoData data);

    /// <summary>
    /// Emits a request for a video feed snapshot.
    /// </summary>
    void RequestSnapshot();

    #region Internal Members Implementation

    /// <summary>
    /// Called once a native rendering surface is attached, so pending decoder work can be flushed.
    /// </summary>
    internal void OnRendererConnected();

    #endregion
}
