/*
 * Exposes the most recent frame as bytes, along with events for frames, H.264 segments and raw
 * H.264 data.
 */
using System;
using Lantedor.Media.Gateway.Client.Args;
using Lantedor.Media.Gateway.Client.Common;

namespace Lantedor.Media.Gateway.Client.Interfaces
{
    public interface IVideoSource
    {
        byte[] CurrentFrame { get; }

        event EventHandler<FrameEventArgs> FrameReceived;

        event EventHandler<ReceiveSegmentH264Args> H264SegmentReceived;

        event EventHandler<ReceiveRawH264Args> RawH264Received;
    }
}
