// Stands in for the phone's video decoders and their rendering surfaces (the Android head's decoder factory): there is no screen, so frames are dropped.
using Lantedor.Mobile.UI.Video;

namespace Lantedor.Host.AppDevice;

/// <summary>
/// Gives the video players a decoder for any codec.
/// </summary>
internal sealed class HostVideoDecoderFactory : IVideoDecoderFactory
{
    IVideoDecoder IVideoDecoderFactory.Create(VideoCompression videoCodec) => new HostVideoDecoder();
}

/// <summary>
/// A decoder without a rendering surface: its surface never becomes ready, each frame is dropped.
/// </summary>
internal sealed class HostVideoDecoder : IVideoDecoder
{
    public event EventHandler<INativeVideoRenderer> RenderingSurfaceReady { add { } remove { } }

    public event EventHandler<Size> ResolutionChanged { add { } remove { } }

    public bool ShouldFlushOnRendererConnection => false;

    public void Decode(IVideoData videoData)
    {
    }

    public void Dispose()
    {
    }
}
