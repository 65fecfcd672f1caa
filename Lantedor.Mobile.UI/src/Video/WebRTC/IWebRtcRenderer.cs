/*
 * Extends the native video renderer with a video size change event, mirroring and a replaceable
 * media stream track source.
 */
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.WebRtc;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.UI.Video.WebRTC;

internal interface IWebRtcRenderer : INativeVideoRenderer
{
    event EventHandler<Size> VideoSizeChanged;

    void SetMirror(bool shouldMirror);

    void UpdateStreamSource(IMediaStreamTrack track);
}
