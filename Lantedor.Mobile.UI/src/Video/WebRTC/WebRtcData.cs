using Lantedor.Mobile.Core.WebRtc;

namespace Lantedor.Mobile.UI.Video.WebRTC;

/// <summary>
/// Carries a live WebRTC track instead of encoded bytes. The decoder uses the track and never reads
/// RawData.
/// </summary>
public class WebRtcData : IVideoData
{
    public VideoCompression Compression => VideoCompression.WebRTC;

    /// <inheritdoc cref="IVideoData.RawData"/>
    //  WebRtcVideoTrack is the prefered method of use, but still need a dummy value for ARCExample
    public byte[] RawData => new byte[0];

    /// <summary>
    /// True if decoded image should be mirrored
    /// </summary>
    public bool ShouldMirror { get; }
    
    /// <summary>
    /// This track is handed to the renderer as its stream source.
    /// </summary>
    public IMediaStreamTrack WebRtcVideoTrack { get; }

    public WebRtcData(IMediaStreamTrack webRtcVideoTrack, bool shouldMirror)
    {
        WebRtcVideoTrack = webRtcVideoTrack;
        ShouldMirror = shouldMirror;
    }
}
