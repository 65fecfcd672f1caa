namespace Lantedor.Mobile.Core.WebRtc
{
    /// <summary>
    /// One audio or video track of a WebRTC media stream.
    /// </summary>
    public interface IMediaStreamTrack
    {
        /// <summary>
        /// Gets the kind of the track: "audio" or "video".
        /// </summary>
        string Kind { get; }

        /// <summary>
        /// Gets or sets whether the track carries media; a disabled track sends silence or black.
        /// </summary>
        bool Enabled { get; set; }

        /// <summary>
        /// Gets the platform's own track object, for the renderers that draw it.
        /// </summary>
        object NativeMediaStreamTrack { get; }
    }
}
