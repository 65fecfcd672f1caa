/*
 * Maps each supported video compression to a decoder and gives that decoder a factory method for
 * its renderer, so the renderer is built only when the decoder calls it. Each renderer factory
 * reads the current activity from the context provider at that moment. It also passes the shared
 * logger factory, image service or EGL provider.
 */
using Android.Graphics;
using Microsoft.Extensions.Logging;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.UI.Services;
using Lantedor.Mobile.UI.Video.H264;
using Lantedor.Mobile.UI.Video.MJPEG;
using Lantedor.Mobile.UI.Video.Renderers;
using Lantedor.Mobile.UI.Video.WebRTC;

namespace Lantedor.Mobile.UI.Video;

internal sealed class VideoDecoderFactory : IVideoDecoderFactory
{
    private readonly IImageService _imageService;
    private readonly Microsoft.Extensions.Logging.ILoggerFactory _loggerFactory;
    private readonly IApplicationContextProvider _applicationContextProvider;
    private readonly IEglBaseProvider _eglBaseProvider;

    public VideoDecoderFactory(Microsoft.Extensions.Logging.ILoggerFactory loggerFactory,
                                       IApplicationContextProvider applicationContextProvider,
                                       IEglBaseProvider eglBaseProvider,
                                       IImageService imageService)
    {
        _loggerFactory = loggerFactory;
        _applicationContextProvider = applicationContextProvider;
        _eglBaseProvider = eglBaseProvider;
        _imageService = imageService;
    }

    /// <summary>
    /// Create is an explicit interface implementation, so it is reachable only through
    /// IVideoDecoderFactory. Any compression other than MJPEG, H264 and WebRTC throws
    /// NotImplementedException.
    /// </summary>
    IVideoDecoder IVideoDecoderFactory.Create(VideoCompression videoCodec)
    {

        switch (videoCodec)
        {
            case VideoCompression.MJPEG:
                // The MJPEG decoder also takes the image service directly, not only through its
                // renderer.
                return new MJPEGDecoder(_imageService, CreateMjpegRenderer);
            case VideoCompression.H264:
                return new H264Decoder(CreateH264Renderer);
            case VideoCompression.WebRTC:
                return new WebRtcDecoder(CreateWebRtcRenderer);
            default:
                throw new NotImplementedException();
        }
    }

    private H264Renderer CreateH264Renderer()
    {
        // Each call builds a new renderer with its own typed logger.
        return new H264Renderer(_loggerFactory.CreateLogger<H264Renderer>(), _applicationContextProvider.Activity);
    }

    private IMJPEGVideoRenderer CreateMjpegRenderer()
    {
        return new MJPEGRenderer(_applicationContextProvider.Activity, _imageService, _loggerFactory.CreateLogger<MJPEGRenderer>());
    }
    private IWebRtcRenderer CreateWebRtcRenderer()
    {
        return new WebRtcRenderer(_applicationContextProvider.Activity, _eglBaseProvider);
    }
}
