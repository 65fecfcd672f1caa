/*
 * Snapshot of a feed's live flag, playing flag and time, captured from an IVideoTimeControl. It
 * defaults to live, playing and the UTC time at construction, and a null source leaves the
 * previous values in place.
 */
using System;
using Lantedor.Mobile.Video.Interfaces;

namespace Lantedor.Mobile.Video.Data
{
    public class VideoPlaybackState
    {
        #region Public Properties

        public bool IsLive { get; set; } = true;

        public bool IsPlaying { get; set; } = true;

        public DateTime Time { get; set; } = DateTime.UtcNow;

        #endregion

        #region Public Methods

        public void SaveFrom(IVideoTimeControl? videoTimeControl)
        {
            if (videoTimeControl == null)
            {
                return;
            }

            IsLive = videoTimeControl.IsLive;
            // A feed that was loading or had a playback error also counts as playing, so only a
            // feed that was idle without an error is saved as not playing.
            IsPlaying = videoTimeControl.IsPlaying || videoTimeControl.IsLoading || videoTimeControl.HasPlaybackError;
            Time = videoTimeControl.Time;
        }

        public override string ToString()
        {
            return $"{nameof(IsLive)} : {IsLive}, {nameof(IsPlaying)} : {IsPlaying}, {nameof(Time)} : {Time}";
        }

        #endregion
    }
}
