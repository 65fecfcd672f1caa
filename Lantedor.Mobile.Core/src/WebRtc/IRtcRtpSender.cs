namespace Lantedor.Mobile.Core.WebRtc
{
    /// <summary>
    /// Sends one local track to the remote side of a peer connection.
    /// </summary>
    public interface IRtcRtpSender
    {
        /// <summary>
        /// Sends <paramref name="track"/> in place of the current track, without renegotiating.
        /// Returns false when the track could not be replaced.
        /// </summary>
        bool ReplaceTrack(IMediaStreamTrack track);
    }
}
