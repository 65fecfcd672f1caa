using System;
using Lantedor.Mobile.Video.Data;

namespace Lantedor.Mobile.Video.Interfaces
{
    /// <summary>
    /// EventArgs for the IsAsleep changed events
    /// </summary>
    public class IsAsleepChangedEventArgs : EventArgs
    {
        #region Properties

        /// <summary>
        /// is the camera is asleep or not
        /// </summary>
        public bool IsAsleep { get; private set; }
        /// <summary>
        /// Video playback state when IsAsleep changed
        /// </summary>
        public VideoPlaybackState PlaybackStateOnChange { get; private set; }
        #endregion

        #region Constructors

        /// <summary>
        /// constructor
        /// </summary>
        public IsAsleepChangedEventArgs(bool isAsleep, VideoPlaybackState videoPlaybackState)
        {
            // The playback state is captured when the change happens, so handlers see the state as
            // it was at that moment.
            IsAsleep = isAsleep;
            PlaybackStateOnChange = videoPlaybackState;
        }
        #endregion
    }
}
