using Lantedor.Mobile.Video.Data;
using System;
using Lantedor.Mobile.Video.Interfaces;
using Lantedor.Mobile.Core.Log;

namespace Lantedor.Mobile.Video.Interfaces
{
    /// <summary>
    /// Event Arguments of the <see cref="IReceiverModel"/>.VideoStreamAvailabilityChanged event.
    /// </summary>
    public class VideoStreamAvailabilityChangedEventArgs : EventArgs
    {
        public VideoStreamAvailabilityChangedEvent Reason { get; }

        /// <summary>
        /// Returns if video stream can be used or not.
        /// </summary>
        public bool CanStream { get; }

        /// <summary>
        /// Kept separate from CanStream, so handlers can tell when connectivity is the reason video
        /// is not allowed.
        /// </summary>
        public bool ConnectivityAllowsVideo { get; }

        /// <summary>
        /// Constructor for video available args for video streaming.
        /// </summary>
        public VideoStreamAvailabilityChangedEventArgs(bool canStream, bool connectivityAllowsVideo, VideoStreamAvailabilityChangedEvent reason)
        {
            CanStream = canStream;
            ConnectivityAllowsVideo = connectivityAllowsVideo;
            Reason = reason;
        }
    }
}
