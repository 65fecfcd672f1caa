namespace Lantedor.Mobile.UI.Video;

/// <summary>
/// Represents a video decoder object that is to be coupled with the rendering pipeline.
/// </summary>
internal interface IVideoDecoder : IDisposable
{
    /// <summary>
    /// This event is emitted when the rendering surface is ready to render decoded video frames.
    /// </summary>
    event EventHandler<INativeVideoRenderer>? RenderingSurfaceReady;

    /// <summary>
    /// This event is emitted when the video feed resolution changes.
    /// </summary>
    event EventHandler<Size>? ResolutionChanged;

    /// <summary>
    /// This flag is used to flush/reset the video decoder when a video/rendering surface connection has been established.
    /// </summary>
    bool ShouldFlushOnRendererConnection { get; }

    /// <summary>
    /// Feeds one payload to the decoder; its Compression should match the codec the decoder was
    /// made for.
    /// </summary>
    void Decode(IVideoData videoData);
}
