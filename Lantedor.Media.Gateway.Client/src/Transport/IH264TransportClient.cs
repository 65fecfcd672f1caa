/*
 * Declares the two H.264 delivery events a transport raises, one for segments and one for raw
 * data.
 */
using System;
using Lantedor.Media.Gateway.Client.Args;

namespace Lantedor.Media.Gateway.Client.Transport
{
    public interface IH264TransportClient
    {
        event EventHandler<ReceiveSegmentH264Args> VideoReceiveSegmentH264;

        event EventHandler<ReceiveRawH264Args> VideoReceiveRawH264;
    }
}
