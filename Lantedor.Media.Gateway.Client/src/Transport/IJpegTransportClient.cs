/*
 * Declares the event through which a transport delivers received JPEG frames.
 */
using System;
using Lantedor.Media.Gateway.Client.Args;

namespace Lantedor.Media.Gateway.Client.Transport
{
    public interface IJpegTransportClient
    {
        event EventHandler<ReceiveJpegArgs> VideoReceiveJpeg;
    }
}
