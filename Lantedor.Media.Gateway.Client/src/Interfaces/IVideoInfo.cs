/*
 * Holds settable metadata and status for one stream, covering camera name, rates, frame times,
 * player state, usage, connection status, speed, timeline and video format.
 */
using System;
using System.Collections.Generic;
using Lantedor.Media.Gateway.Client.Common;

namespace Lantedor.Media.Gateway.Client.Interfaces
{
    public interface IVideoInfo
    {
        string CameraName { get; set; }
        double FrameRate { get; set; }
        double BitRate { get; set; }
        DateTime LastFrameTime { get; set; }
        /// <summary>
        /// FirstFrameTime is a TimeSpan while LastFrameTime is a DateTime, so the two are not
        /// directly comparable.
        /// </summary>
        TimeSpan FirstFrameTime { get; set; }
        PlayerState State { get; set; }
        StreamUsage Usage { get; set; }
        StreamingConnectionStatus StreamingStatus { get; set; }
        string Debug { get; set; }
        double PlaySpeed { get; set; }
        IDateTimeRange Timeline { get; set; }
        List<ITimelineEvent> TimelineContent { get; set; }

        string RenderedSize { get; set; }

        SupportedVideoFormat CurrentVideoFormat { get; set; }
    }
}
