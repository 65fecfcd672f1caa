using System;
using System.Collections.Generic;
using Lantedor.Media.Gateway.Client.Interfaces;

namespace Lantedor.Media.Gateway.Client.Common
{
    /// <summary>
    /// Information about the video currently streamed
    /// </summary>
    public class VideoInfo : IVideoInfo
    {
        /// <summary>
        /// Name of the camera
        /// </summary>
        public string CameraName { get; set; }

        /// <summary>
        /// Current frame rate
        /// </summary>
        public double FrameRate { get; set; }

        /// <summary>
        /// Current bit rate
        /// </summary>
        public double BitRate { get; set; }

        /// <summary>
        /// Time of the last frame
        /// </summary>
        public DateTime LastFrameTime { get; set; }

        /// <summary>
        /// Time of the first frame
        /// </summary>
        public TimeSpan FirstFrameTime { get; set; }

        /// <summary>
        /// Current state of the player
        /// </summary>
        public PlayerState State { get; set; }

        /// <summary>
        /// Usage of the stream
        /// </summary>
        public StreamUsage Usage { get; set; }

        /// <summary>
        /// Current streaming connection status
        /// </summary>
        public StreamingConnectionStatus StreamingStatus { get; set; }

        /// <summary>
        /// Debugging information
        /// </summary>
        public string Debug { get; set; }

        /// <summary>
        /// Current play speed
        /// </summary>
        public double PlaySpeed { get; set; }

        /// <summary>
        /// The timeline being watched
        /// </summary>
        public IDateTimeRange Timeline { get; set; }

        /// <summary>
        /// The events of the timeline
        /// </summary>
        public List<ITimelineEvent> TimelineContent { get; set; }

        /// <summary>
        /// The video format currently used
        /// </summary>
        public SupportedVideoFormat CurrentVideoFormat { get; set; }

        /// <summary>
        /// The size in which the video is rendered
        /// </summary>
        public string RenderedSize { get; set; } = "";
    }
}
