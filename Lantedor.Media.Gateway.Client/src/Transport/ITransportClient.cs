/*
 * Combines the JPEG and H.264 delivery events with the rest of a server transport. This covers
 * connection and stream identity, plus events for timeline content, teardown, player state,
 * connection status, errors, speed changes and export progress. It also provides async calls to
 * load-balance, set up the connection, send requests and stop.
 */
using System;
using Lantedor.Media.Gateway.Client.Args;
using Lantedor.Media.Gateway.Client.Common;
using System.Threading.Tasks;
using System.Threading;

namespace Lantedor.Media.Gateway.Client.Transport
{
    public interface ITransportClient : IJpegTransportClient, IH264TransportClient, IDisposable
    {
        string ConnectionId { get; }
        Guid StreamId { get; set; }
        bool IsLive { get; set; }
        string ServerAddress { get; }
        SupportedCommunicationFormat SupportedCommunicationFormat { get; }

        event EventHandler<ReceiveTimelineContentArgs> VideoReceiveTimelineContent;
        event EventHandler<TeardownArgs> VideoTeardown;
        event EventHandler<ReceivePlayerStateArgs> VideoReceivePlayerState;
        event EventHandler<ReceiveStreamingConnectionStatusArgs> VideoReceiveStreamingConnectionStatus;
        event EventHandler<ReceiveErrorDetailsArgs> VideoReceiveErrorDetails;
        event EventHandler<ReceivePlaySpeedChangeArgs> VideoReceivePlaySpeedChange;
        event EventHandler<ReceiveExportProgressArgs> VideoExportProgress;

        /// <summary>
        /// Takes whether the stream is playback rather than live and returns a string result.
        /// </summary>
        Task<string> LoadBalanceAsync(bool playback);
        Task<TransportClientResponse> SetupConnectionAsync();
        /// <summary>
        /// Sends a request given as a URI, a verb and a body string, and the cancellation token is
        /// nullable and defaults to none.
        /// </summary>
        Task<TransportClientResponse> ExecuteRequestAsync(string uri, string verb, string body, CancellationToken? cancelToken = default(CancellationToken?));
        Task StopAsync();
    }
}
