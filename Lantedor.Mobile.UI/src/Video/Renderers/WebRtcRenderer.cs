using Android.App;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.WebRtc;
using Lantedor.Mobile.Maui.WebRTC.Android;
using Lantedor.Mobile.UI.Video.WebRTC;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.UI.Video.Renderers;

/// <summary>
/// A WebRTC surface renderer that is added as a sink to a native video track.
/// </summary>
internal sealed class WebRtcRenderer : SurfaceViewRenderer, IWebRtcRenderer
{
    private IMediaStreamTrack? _webRtcVideoTrack;

    /// <inheritdoc />
    public event EventHandler<Size>? VideoSizeChanged;

    public WebRtcRenderer(Activity activity, IEglBaseProvider eglBaseProvider) : base(activity)
    {
        try
        {
            IEglBase eglBase = eglBaseProvider.EglBase;

            SetEnableHardwareScaler(true);
            Init(eglBase.EglBaseContext, null);
        }
        catch (Exception e)
        {
            // Any failure while setting up EGL is wrapped, so callers see one exception type for a
            // failed construction.
            throw new Exception("Unable to instantiate WebRtcVideoRenderer", e);
        }
    }

    /// <inheritdoc />
    public byte[] GetImageByteArray()
    {
        // Snapshots from this renderer always come back as an empty array.
        return [];
    }

    /// <inheritdoc />
    public void UpdateStreamSource(IMediaStreamTrack newTrackSource)
    {
        // The sink is detached from the old track first so that two tracks never draw into one
        // view.
        if (_webRtcVideoTrack != null)
        {
            ((VideoTrack)_webRtcVideoTrack.NativeMediaStreamTrack).RemoveSink(this);
        }
        
        _webRtcVideoTrack = newTrackSource;

        if (_webRtcVideoTrack != null)
        {
            ((VideoTrack)_webRtcVideoTrack.NativeMediaStreamTrack).AddSink(this);
        }
        else
        {
            // On MAUI Android Native side, if VideoRenderer has no video track, it keeps the latest image.
            // On WPF, if MediaElement has no more MediaStream it shows a black image instead.
            // This call will align MAUI with this behavior.
            ClearImage();
        }
    }

    /// <inheritdoc />
    public override void OnFrameResolutionChanged(int videoWidth, int videoHeight, int rotation)
    {
        base.OnFrameResolutionChanged(videoWidth, videoHeight, rotation);
        
        // The reported size is the frame resolution before rotation is applied.
        VideoSizeChanged?.Invoke(this, new Size(videoWidth, videoHeight));
    }

    /// <inheritdoc />
    protected override void Dispose(bool disposing)
    {
        // The native renderer resources are released before the view itself is disposed.
        Release();
            
        base.Dispose(disposing);
    }
}
