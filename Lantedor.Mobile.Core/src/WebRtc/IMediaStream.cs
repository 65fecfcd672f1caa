namespace Lantedor.Mobile.Core.WebRtc
{
    /// <summary>
    /// A WebRTC media stream received from the remote side.
    /// </summary>
    public interface IMediaStream
    {
        /// <summary>
        /// Gets the video tracks of the stream.
        /// </summary>
        IMediaStreamTrack[] GetVideoTracks();

        /// <summary>
        /// Gets the audio tracks of the stream.
        /// </summary>
        IMediaStreamTrack[] GetAudioTracks();
    }
}
