/*
 * Streams one mobile video stream over HTTP. It forwards media requests and server events for the
 * current StreamId, and starts a long-running pull task on the first player-state event for that
 * stream. The pull task reads 16-byte frame headers from a streamed GET response. It raises H.264
 * segment and raw-frame events directly and routes JPEG frames through a jitter buffer whose
 * BufferReady event raises VideoReceiveJpeg. For servers below version 5.10, a second task keeps a
 * chunked POST open and writes one value each time a frame is wanted. WaitTaskCompleted cancels
 * the shared token source, waits for both tasks and clears StreamId; delete requests, NotFound
 * responses, teardown events and Dispose all call it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Media.Gateway.Client.Args;
using Lantedor.Sdk.Rest.Client;
using Lantedor.Media.Gateway.Client.Common;
using static Lantedor.Media.Gateway.Client.Common.SignalREvent;
using Lantedor.Media.Gateway.Client.Transport;
using Lantedor.Mobile.Interface;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json;
using System.Net;

namespace Lantedor.Mobile.Client.Video
{
    /// <summary>
    /// WebRequest video streamer
    /// </summary>
    public sealed class WebRequestMobileTransportClient : ITransportClient, IJpegTransportClient, IH264TransportClient
    {
        /// <summary>
        /// Pause between connectivity probes after a failed read that was not a timeout. The
        /// Task.Delay gets no token, so a cancel is only seen after the full wait.
        /// </summary>
        private readonly TimeSpan TimeToWaitBeforeCheckingConnection = TimeSpan.FromSeconds(2);

        private const string ConsoleId = "MobileTransportClient";
        private bool _disposed = false;

        /// <summary>
        /// Lock used when changing the state of the video. Be careful not to make or wait on I/O operations
        /// when using this lock. Video state changes should be nearly instantaneous. Time waiting on a lock actually
        /// prevents the video from being pulled, which leads to frame creation timeouts.
        /// </summary>
        private SemaphoreSlim _lock = new SemaphoreSlim(1);

        /// <summary>
        /// Replaced by each SetupConnectionAsync and cancelled by WaitTaskCompleted. Both loops
        /// stop when the source they captured is cancelled.
        /// </summary>
        private CancellationTokenSource _cancelTokenPuller = new CancellationTokenSource();
        /// <summary>
        /// Set under the lock in OnVideoReceivePlayerState so that only one pull task starts, and
        /// cleared when the pull ends. Both loops also exit once it turns false.
        /// </summary>
        private bool _pullStarted = false;

        /// <summary>
        /// Only JPEG frames pass through this buffer. H.264 frames bypass it and use only its
        /// timestamps, which feed FirstFrame.
        /// </summary>
        private JitterBuffer<ReceiveJpegArgs> _jitterBuffer = new JitterBuffer<ReceiveJpegArgs>(500);

        /// <summary>
        /// Guid.Empty means no active stream. The event forwarders compare incoming StreamIds
        /// against this value, so after WaitTaskCompleted clears it, events for the old stream are
        /// dropped.
        /// </summary>
        private Guid _streamId = Guid.Empty;

        private Media.Gateway.Client.Common.PlayerState _lastState = Media.Gateway.Client.Common.PlayerState.Stopped;
        
        private Task _pullTask = null;
        private Task _frameReadyTask = null;
        /// <summary>
        /// ScorePeriodInSec times the stream's frames per second gives the frame count of one score
        /// window. ScoreMaxReceptionDelay is in milliseconds, and MinReceptionScore is a
        /// percentage.
        /// </summary>
        private const int ScorePeriodInSec = 10;
        private const int ScoreMaxReceptionDelay = 1500;
        private const int MinReceptionScore = 80;

        /// <summary>
        /// One reusable header per frame, read in the platform's byte order: bytes 0-3 hold the
        /// data size, 4-11 the UTC ticks, and 12-15 the generation. Because this buffer is shared,
        /// only one ParseVideoStream call may run at a time.
        /// </summary>
        private byte[] _frameHeader = new byte[16];
        private MobileClient _mobileClient;

        /// <summary>
        /// Gets a value indicating whether the network is healthy or not so that application can react on poor network situation.
        /// </summary>
        public bool ReceptionHealthy { get; private set; } = false;

        /// <summary>
        /// Gets whether the video stream has a good reception.
        /// </summary>
        public int ReceptionScore { get; private set; }

        /// <summary>
        /// Reception latency in milliseconds.
        /// </summary>
        public int ReceptionDelay { get; private set; }

        /// <summary>
        /// Gets or sets a value of latency to introduce each time we send a request and each time we receive a JPEG.
        /// </summary>
        public int Latency { get; set; } = 0;

        /// <summary>
        /// Gets or sets whether this live transport client is live or not
        /// </summary>
        public bool IsLive { get; set; }

        /// <summary>
        /// URL to test connectivity
        /// </summary>
        private string _restConnectionTestUrl = "v2/help";

        /// <summary>
        /// Frame ready event uses for jpeg request
        /// </summary>
        private AsyncAutoResetEvent _frameReady = new AsyncAutoResetEvent();

        /// <summary>
        /// Time that the Omnicast system might be drift from the current system - used for streaming time delay calculation.
        /// </summary>
        private TimeSpan? _roleClockDrift = null;

        /// <summary>
        /// Gets first frame time in milliseconds
        /// </summary>
        public int FirstFrame
        {
            get
            {
                // Returns 0 until both timestamps exist. SetupConnectionAsync sets the start, and
                // the first H.264 frame sets the first-frame time. For example, a start of
                // 10:00:00.000 and a first frame at 10:00:00.350 give 350.
                if (_jitterBuffer == null ||
                    !_jitterBuffer.StartTimeStamp.HasValue ||
                    !_jitterBuffer.FirstFrameTimeStamp.HasValue)
                {
                    return 0;
                }

                TimeSpan delta = _jitterBuffer.FirstFrameTimeStamp.Value - _jitterBuffer.StartTimeStamp.Value;
                return (int)delta.TotalMilliseconds;
            }
        }

        /// <summary>
        /// Gets the stream connection Id, could be use to close connection
        /// </summary>
        public string ConnectionId => _mobileClient.Rest.StreamerConnectionId;
        

        /// <summary>
        /// Gets the streamId
        /// </summary>
        public Guid StreamId
        {
            get => _streamId;
            set => _streamId = value;
        }

        /// <summary>
        /// Gets the supported communication format
        /// </summary>
        public SupportedCommunicationFormat SupportedCommunicationFormat => SupportedCommunicationFormat.FormatMJpeg;

        /// <summary>
        /// the old server address used in LB
        /// </summary>
        public string ServerAddress { get; set; }

        /// <summary>
        /// Video receive timeline content event
        /// </summary>
        public event EventHandler<ReceiveTimelineContentArgs> VideoReceiveTimelineContent;
        public event EventHandler<TeardownArgs> VideoTeardown;
        public event EventHandler<ReceivePlayerStateArgs> VideoReceivePlayerState;
        public event EventHandler<ReceiveStreamingConnectionStatusArgs> VideoReceiveStreamingConnectionStatus;
        public event EventHandler<ReceiveErrorDetailsArgs> VideoReceiveErrorDetails;
        public event EventHandler<ReceivePlaySpeedChangeArgs> VideoReceivePlaySpeedChange;
        public event EventHandler<ReceiveJpegArgs> VideoReceiveJpeg;
        /// <summary>
        /// The two H.264 events are raised on the pull task as each frame is parsed, without going
        /// through the jitter buffer.
        /// </summary>
        public event EventHandler<ReceiveSegmentH264Args> VideoReceiveSegmentH264;
        public event EventHandler<ReceiveRawH264Args> VideoReceiveRawH264;
        public event EventHandler<ReceiveExportProgressArgs> VideoExportProgress;

        /// <summary>
        /// Gets whether the reception score measurement is enabled or not
        /// </summary>
        public bool ReceptionScoreEnabled { get; set; } = false;

        /// <summary>
        /// Server selected the stream usage.
        /// </summary>
        private StreamUsage _serverSelectedStreamUsage = StreamUsage.Live;

        /// <summary>
        /// Index -1 makes the first frame bring it to 0, which opens a window. A timestamp of
        /// DateTime.MaxValue means no window has started yet. The count of 15 is replaced by fps ×
        /// ScorePeriodInSec when scoring is enabled.
        /// </summary>
        private int _scoreFrameIndex = -1;
        private DateTime _scoreFirstFrameTimeStamp = DateTime.MaxValue;
        private double _scoreAverageFrameDelay = 0;
        private int _scoreImageCount = 15;

        /// <summary>
        /// Subscribes to the video events of the MobileRestConnection behind mobileClient.Rest, and
        /// then to the jitter buffer. An integer "Jitter" advanced setting overrides the buffer's
        /// desired jitter duration.
        /// </summary>
        public WebRequestMobileTransportClient(MobileClient mobileClient)
        {
            this._mobileClient = mobileClient;
            this.ServerAddress = mobileClient.Rest.RestServerUrl;

            var rest = _mobileClient.Rest as MobileRestConnection;
            rest.VideoReceiveErrorDetails += OnVideoReceiveErrorDetails;
            rest.VideoReceivePlayerState += OnVideoReceivePlayerState;
            rest.VideoReceivePlaySpeedChange += OnVideoReceivePlaySpeedChange;
            rest.VideoReceiveStreamingConnectionStatus += OnVideoReceiveStreamingConnectionStatus;
            rest.VideoReceiveTimelineContent += OnVideoReceiveTimelineContent;
            rest.VideoTeardown += OnVideoTeardown;

            _jitterBuffer.BufferReady += OnJitterBufferBufferReady;

            if (mobileClient.AdvancedSettings.TryGetValue<int>("Jitter", out int jitter))
            {
                _jitterBuffer.DesiredJitterDurationInMs = jitter;
            }
        }


        /// <summary>
        /// Sets _disposed first so that running loops stop at their next check. It then waits up to
        /// 4 seconds for the tasks, unsubscribes from the connection and disposes the jitter
        /// buffer. Any later call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (!_disposed)
            {
                _disposed = true;
                WaitTaskCompleted();

                if (_mobileClient != null && _mobileClient.Rest != null)
                {
                    var rest = _mobileClient.Rest as MobileRestConnection;
                    rest.VideoReceiveErrorDetails -= OnVideoReceiveErrorDetails;
                    rest.VideoReceivePlayerState -= OnVideoReceivePlayerState;
                    rest.VideoReceivePlaySpeedChange -= OnVideoReceivePlaySpeedChange;
                    rest.VideoReceiveStreamingConnectionStatus -= OnVideoReceiveStreamingConnectionStatus;
                    rest.VideoReceiveTimelineContent -= OnVideoReceiveTimelineContent;
                    rest.VideoTeardown -= OnVideoTeardown;
                }

                _jitterBuffer.Dispose();
            }
        }

        /// <summary>
        /// Forwards the request to the Load Balancer timeline resolve method
        /// </summary>
        /// <param name="playback">weather the stream is playback or live</param>
        /// <returns></returns>
        public Task<string> LoadBalanceAsync(bool playback)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Cancels the previous token source so that the loops of an earlier connection stop, and
        /// stamps StartTimeStamp for FirstFrame. It then creates a fresh source. No network I/O
        /// happens here; the response is always OK.
        /// </summary>
        public Task<TransportClientResponse> SetupConnectionAsync()
        {
            if (_cancelTokenPuller != null)
            {
                _cancelTokenPuller.Cancel();
            }

            _jitterBuffer.StartTimeStamp = DateTime.UtcNow;
            _cancelTokenPuller = new CancellationTokenSource();
            
            return Task.FromResult(new TransportClientResponse(HttpStatusCode.OK, false));
        }


        /// <summary>
        /// A delete waits for the pull tasks before the request is sent, so reading stops before
        /// the stream is removed. All URIs get the "media/" prefix before going to the REST
        /// connection.
        /// </summary>
        public async Task<TransportClientResponse> ExecuteRequestAsync(string uri, string verb, string body, CancellationToken? cancelToken = null)
        {
            if (verb.ToLower() == "delete")
            {
                WaitTaskCompleted();
            }

            uri = "media/" + uri;

            var response = await _mobileClient.Rest.ExecuteRequestAsync(uri, verb, body, cancelToken).ConfigureAwait(false);

            var clientResponse = new TransportClientResponse();
            clientResponse.Body = response.Body;
            clientResponse.Cancelled = response.Cancelled;
            clientResponse.ContentLength = response.ContentLength;
            clientResponse.ContentType = response.ContentType;
            clientResponse.StatusCode = response.StatusCode;
            clientResponse.Headers = response.Headers;

            if (response.StatusCode == HttpStatusCode.NotFound)
            {
                // Captured first because WaitTaskCompleted sets StreamId to Guid.Empty, and the
                // teardown event must name the stream that was not found.
                Guid streamId = StreamId;
                WaitTaskCompleted();
                VideoTeardown?.Invoke(this, new TeardownArgs(streamId, "Not Found"));
            }

            return clientResponse;
        }


        /// <summary>
        /// Does nothing; pull tasks are stopped by a delete request, a teardown event or Dispose.
        /// </summary>
        public Task StopAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Fetches the quality info of the current stream and deserializes the response body. The
        /// pull loop uses its Fps to size the score window.
        /// </summary>
        public async Task<Media.Gateway.Client.Common.Stream> GetSelectedStreamInfoAsync()
        {
            var response = await _mobileClient.Rest.ExecuteRequestAsync($"/mobile/videoqualityinfo/{StreamId}", "GET").ConfigureAwait(false);
            return JsonConvert.DeserializeObject<Media.Gateway.Client.Common.Stream>(response.Body);
        }

        /// <summary>
        /// Pulling loop
        /// </summary>
        /// <returns></returns>
        private async Task PullVideoStreamAsync()
        {
            try
            {
                // The loops keep the source of their own connection, so a later setup that
                // replaces it still stops them.
                var cancelTokenPuller = _cancelTokenPuller;
                var continuePulling = true;

                // With scoring enabled, Fps 15 gives _scoreImageCount 15 × 10 = 150 and an average
                // frame delay of 1000 / 15 ≈ 66.7 ms. A missing or zero Fps turns scoring off for
                // this stream.
                var streamInfo = await GetSelectedStreamInfoAsync().ConfigureAwait(false);
                if (ReceptionScoreEnabled)
                {
                    _serverSelectedStreamUsage = streamInfo.LiveStreamUsage.Value;

                    if (streamInfo.Fps != null && streamInfo.Fps > 0)
                    {
                        _scoreImageCount = (int)streamInfo.Fps.Value;
                        _scoreAverageFrameDelay = 1000 / streamInfo.Fps.Value;
                    }
                    else
                    {
                        ReceptionScoreEnabled = false;
                    }

                    _scoreImageCount *= ScorePeriodInSec;
                }

                // The frame-ready task is started only when the server version is below
                // Globals.SecurityCenterVersion510; otherwise no frame requests are written.
                if (_mobileClient.SecurityCenterVersion < Globals.SecurityCenterVersion510)
                {
                    _frameReadyTask = JpegFrameReadyTask(cancelTokenPuller);
                }

                // Each pass opens a new unbuffered streamed GET, so frames are read as they
                // arrive. ReadVideoStream returns true only after a failed read followed by a
                // successful connectivity probe, which reopens the request; false ends the pull.
                while (continuePulling)
                {
                    var webResponse = await _mobileClient.Rest.ExecuteWebRequestWithRetryAsync($"/Mobile/videopullstream/{StreamId}", "GET", null,
                           x =>
                           {
                               x.ContentType = "application/octet-stream";
                               x.AllowReadStreamBuffering = false;
                               x.AllowWriteStreamBuffering = false;
                           },
                           cancelTokenPuller.Token)
                        .ConfigureAwait(false);

                    using (var streamRead = webResponse.GetResponseStream())
                    {
                        using (var streamReader = new AsyncStreamReader(streamRead))
                        {
                            continuePulling = await ReadVideoStream(streamReader, cancelTokenPuller);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Video pull failed with " + e.ToString());
            }
            finally
            {
                _pullStarted = false;
                TeardownArgs args = new TeardownArgs(StreamId, "Stream closed");
                VideoTeardown?.Invoke(this, args);
            }
            _pullStarted = false;
        }

        /// <summary>
        /// Opens a POST with no timeout, chunked and unbuffered, so each written value reaches the
        /// server at once. Each pass writes 1, flushes and then waits on _frameReady, which
        /// ParseVideoStream and ReadVideoStream set. This gives one frame request per signal. When
        /// the loop ends, the response is read to complete the request.
        /// </summary>
        private async Task JpegFrameReadyTask(CancellationTokenSource cancelTokenPuller)
        {
            try
            {
                var frameReadyRequest = await _mobileClient.Rest.BuildRequestAsync($"/Mobile/framereadystream/{StreamId}", "POST", null).ConfigureAwait(false);

                frameReadyRequest.Timeout = -1;
                frameReadyRequest.AllowWriteStreamBuffering = false;
                frameReadyRequest.AllowReadStreamBuffering = false;
                frameReadyRequest.ContentType = "application/octet-stream";
                frameReadyRequest.SendChunked = true;

                var stream = await frameReadyRequest.GetRequestStreamAsync().ConfigureAwait(false);

                using (var streamWriter = new AsyncStreamWriter(stream))
                {
                    while (!_disposed && !cancelTokenPuller.IsCancellationRequested && _mobileClient.IsLoggedOn && _pullStarted)
                    {
                        await streamWriter.WriteAsync(1).ConfigureAwait(false);
                        await stream.FlushAsync().ConfigureAwait(false);
                        await _frameReady.WaitAsync(cancelTokenPuller.Token).ConfigureAwait(false);
                    }
                }

                await frameReadyRequest.GetResponseAsync();
            }
            catch (Exception ex)
            {
                // Workaround to cancel the error you receive on the video pulling called multiple times on live
                await _mobileClient.DiagnosticManager.SendTraceAsync("Information", _mobileClient.DebugAppName, "FrameReadyTask failed", ex.ToString()).ConfigureAwait(false);
                // Any failure, including the wait being cancelled, also cancels the shared source,
                // so the pull loop of the same connection stops too.
                cancelTokenPuller.Cancel();
            }
        }

        /// <summary>
        /// Reads frames until the client is disposed, cancelled, logged off or no longer pulling.
        /// Each frame gets a linked token that cancels after 2000 ms. If only that timeout fired, a
        /// frame-ready signal is sent and reading continues on the same response. Any other failure
        /// polls connectivity every 2 seconds until a probe succeeds (returning true) or the outer
        /// source is cancelled. False means the stream ended or stopped.
        /// </summary>
        private async Task<bool> ReadVideoStream(AsyncStreamReader streamReader, CancellationTokenSource cancelTokenPuller)
        {
            while (!_disposed && !cancelTokenPuller.IsCancellationRequested && _mobileClient.IsLoggedOn && _pullStarted)
            {
                using (var cancelToken = CancellationTokenSource.CreateLinkedTokenSource(cancelTokenPuller.Token))
                {
                    try
                    {
                        // Only the header read uses this token; ParseVideoStream reads the payload
                        // with a null token, so a started payload read is not cut off by the
                        // 2-second timeout.
                        cancelToken.CancelAfter(2000);

                        if (!await ParseVideoStream(streamReader, cancelToken.Token).ConfigureAwait(false))
                        {
                            return false;
                        }
                    }
                    catch (Exception)
                    {
                        if (!_disposed &&
                            !cancelTokenPuller.IsCancellationRequested &&
                            _mobileClient.IsLoggedOn &&
                            cancelToken.IsCancellationRequested)
                        {
                            // This handles the case where the read timed out, thus just send another FrameReady, and try to read again
                            _frameReady.Set();
                        }
                        else
                        {
                            // we failed probably because we got disconnected from the network, and is probably waiting
                            // for his internet to come back, lets wait longer and check the server connection

                            while (!cancelTokenPuller.IsCancellationRequested)
                            {
                                await Task.Delay(TimeToWaitBeforeCheckingConnection);

                                // the above delay is not cancelable, so only check we need connection after the delay
                                if (await CheckConnectivity())
                                {
                                    _mobileClient.DiagnosticManager.TraceLocal("Information", _mobileClient.DebugAppName, "Video pull failed", "retrying because connection seems to be alive");

                                    // just one retry to mobile server.
                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Succeeds only on HTTP 200 from the help URL. Any exception counts as no connectivity.
        /// </summary>
        private async Task<bool> CheckConnectivity()
        {
            try
            {
                var response = await _mobileClient.Rest.ExecuteRequestAsync(_restConnectionTestUrl, "GET");
                return response.StatusCode == HttpStatusCode.OK;
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Returns true to keep reading and false at end of stream or on a short payload read. An
        /// invalid size throws to ReadVideoStream. Each frame that is read updates the score and,
        /// when Latency is non-zero, waits that many milliseconds.
        /// </summary>
        private async Task<bool> ParseVideoStream(AsyncStreamReader streamReader, CancellationToken token)
        {
            // Read the metadata (dataSize)
            var readResult = await streamReader.ReadStreamAsync(_frameHeader, 16, token).ConfigureAwait(false);

            // read the Frame Header
            int dataSize = BitConverter.ToInt32(_frameHeader, 0);

            // Frame ready signal
            if (dataSize == -1 || !readResult)
            {
                // A dataSize of -1 is the server asking for the next frame. A failed header read
                // takes the same path, and with scoring on it also marks reception unhealthy.
                if (ReceptionScoreEnabled && !readResult)
                {
                    ReceptionHealthy = false;
                }

                _frameReady.Set();
                return true;
            }

            // End of stream
            if (dataSize == 0)
            {
                // A dataSize of 0 ends the stream, and the pull loop stops without reconnecting.
                return false;
            }

            // Fetch the timestamp
            long ticks = BitConverter.ToInt64(_frameHeader, 4);
            // The header's ticks are read as UTC and used as the frame's production time for delay
            // measurement.
            DateTime dt = new DateTime(ticks, DateTimeKind.Utc);

            // Fetch the generation
            int generation = BitConverter.ToInt32(_frameHeader, 12);

            // If the image is too big, it might be something wrong on the wire and we might be reading this as the data size
            if (dataSize > 2097152 || dataSize < -1)
            {
                // This check runs only after the -1 and 0 cases are handled; a size above 2097152
                // bytes or below -1 throws.
                throw new Exception($"Image too big?!? {dataSize}");
            }

            // For this generation, and the next one tested, the header size is not the payload
            // length. A separate int length follows, then the bytes, then a JSON info string. The
            // segment path does not update ReceptionDelay.
            if (generation == 51914)
            {
                int? h264DataSize = await streamReader.ReadIntAsync().ConfigureAwait(false);

                if (!h264DataSize.HasValue || h264DataSize.Value < 0 || h264DataSize.Value > 2097152)
                {
                    throw new Exception($"Invalid segment size {h264DataSize}");
                }

                // Read the video bytes
                byte[] dataBuffer = new byte[h264DataSize.Value];
                if (!await streamReader.ReadStreamAsync(dataBuffer, h264DataSize.Value, null).ConfigureAwait(false))
                {
                    return false;
                }

                string infoString = await streamReader.ReadStringAsync().ConfigureAwait(false);
                SegmentInfo info = JsonConvert.DeserializeObject<SegmentInfo>(infoString);

                ReceiveSegmentH264Args args = new ReceiveSegmentH264Args(StreamId, dataBuffer, info);

                if (!_jitterBuffer.FirstFrameTimeStamp.HasValue)
                {
                    _jitterBuffer.FirstFrameTimeStamp = DateTime.UtcNow;
                }

                VideoReceiveSegmentH264?.Invoke(this, args);
            }
            else if (generation == 56026)
            {
                int? h264DataSize = await streamReader.ReadIntAsync().ConfigureAwait(false);

                if (!h264DataSize.HasValue || h264DataSize.Value < 0 || h264DataSize.Value > 2097152)
                {
                    throw new Exception($"Invalid frame size {h264DataSize}");
                }

                // Read the video bytes
                byte[] dataBuffer = new byte[h264DataSize.Value];
                if (!await streamReader.ReadStreamAsync(dataBuffer, h264DataSize.Value, null).ConfigureAwait(false))
                {
                    return false;
                }

                string infoString = await streamReader.ReadStringAsync().ConfigureAwait(false);
                RawH264FrameInfo info = JsonConvert.DeserializeObject<RawH264FrameInfo>(infoString);

                ReceiveRawH264Args args = new ReceiveRawH264Args(StreamId, dataBuffer, info);

                if (!_jitterBuffer.FirstFrameTimeStamp.HasValue)
                {
                    _jitterBuffer.FirstFrameTimeStamp = DateTime.UtcNow;
                }

                // Raw H.264 frames always update the delay, while JPEG frames do so only when
                // IsLive is set.
                CalculateReceptionDelay(dt);
                VideoReceiveRawH264?.Invoke(this, args);
            }
            else
            {
                // Read the video bytes
                byte[] dataBuffer = new byte[dataSize];

                if (!await streamReader.ReadStreamAsync(dataBuffer, dataSize, null).ConfigureAwait(false))
                {
                    return false;
                }

                ReceiveJpegArgs args = new ReceiveJpegArgs(StreamId, dataBuffer, dt, generation);

                await _jitterBuffer.AddBufferAsync(args, args.Timestamp).ConfigureAwait(false);

                if (IsLive)
                {
                    CalculateReceptionDelay(dt);
                }
                else
                {
                    // Playback JPEG frames report zero delay, so a playback stream is judged on
                    // the score alone.
                    ReceptionDelay = 0;
                }
            }

            CalculateReceptionScore();

            if (Latency != 0)
            {
                await Task.Delay(Latency).ConfigureAwait(false);
            }

            return true;
        }

        /// <summary>
        /// The first frame fixes the drift as now minus production time and reports 0. Later frames
        /// report the absolute change from that drift, in milliseconds. For example, a first frame
        /// made at 12:00:00.000 and received at 12:00:03.000 gives a drift of 3000. A later frame
        /// made at 12:00:10.000 and received at 12:00:13.400 gives a delta of 3400, so the delay is
        /// 400.
        /// </summary>
        private void CalculateReceptionDelay(DateTime frameProductionTime)
        {
            if (_roleClockDrift == null)
            {
                _roleClockDrift = DateTime.UtcNow - frameProductionTime;
                ReceptionDelay = 0;
            }
            else
            {
                TimeSpan clientRoleFrameDelta = DateTime.UtcNow - frameProductionTime;

                try
                {
                    ReceptionDelay = Math.Abs((int)(clientRoleFrameDelta - _roleClockDrift.Value).TotalMilliseconds);
                }
                catch (Exception)
                {
                    // If the computation throws, the drift is cleared and the next frame sets a
                    // new baseline.
                    _roleClockDrift = null;
                }
            }
        }

        /// <summary>
        /// Calculate the reception score.
        /// </summary>
        /// <remarks>
        /// Reception delay can be between 1500ms and 2000ms and still be reported as healthy
        /// if the number of frames being processed is at least 80% of the number of frames expected
        /// within the score period.
        /// </remarks>
        private void CalculateReceptionScore()
        {
            if (ReceptionScoreEnabled)
            {
                _scoreFrameIndex++;
                if (_scoreFrameIndex % _scoreImageCount == 0)
                {
                    if (_scoreFirstFrameTimeStamp != DateTime.MaxValue)
                    {
                        TimeSpan delta = DateTime.UtcNow - _scoreFirstFrameTimeStamp;
                        double expected = _scoreAverageFrameDelay * (_scoreImageCount + 1);
                        ReceptionScore = (int)Math.Round((expected / delta.TotalMilliseconds) * 100);

                        if (ReceptionDelay > ScoreMaxReceptionDelay)
                        {
                            ReceptionHealthy = false;
                        }
                        else if (ReceptionScore >= MinReceptionScore)
                        {
                            ReceptionHealthy = true;
                        }
                        else
                        {
                            ReceptionHealthy = false;
                        }
                    }

                    _scoreFirstFrameTimeStamp = DateTime.UtcNow;
                    _scoreFrameIndex = 0;
                }
            }
        }

        /// <summary>
        /// Waits for the pull tasks before forwarding, so handlers see a stopped pull. The
        /// forwarded args still carry the original StreamId even though WaitTaskCompleted clears
        /// the field.
        /// </summary>
        private void OnVideoTeardown(object sender, TeardownArgs e)
        {
            if (e.StreamId != this.StreamId)
            {
                return;
            }

            // When close the stream, make sure to wait the task completed before send the event
            WaitTaskCompleted();

            VideoTeardown?.Invoke(this, e);
        }

        /// <summary>
        /// Blocks the calling thread for at most 4000 ms. It then clears the task fields and
        /// StreamId whether or not the tasks finished, so a later player-state event cannot match
        /// the old stream.
        /// </summary>
        private void WaitTaskCompleted()
        {
            _cancelTokenPuller.Cancel();
            List<Task> tasks = new List<Task>();
            
            if (_frameReadyTask != null)
            {
                tasks.Add(_frameReadyTask);
            }

            if (_pullTask != null)
            {
                tasks.Add(_pullTask);
            }

            if (tasks.Count > 0)
            {
                Task.WaitAll(tasks.ToArray(), 4000);
            }

            _pullTask = null; 
            _frameReadyTask = null; 
            StreamId = Guid.Empty;
        }


        /// <summary>
        /// Like the other forwarders, this passes on only events whose StreamId matches the current
        /// stream.
        /// </summary>
        private void OnVideoReceiveTimelineContent(object sender, ReceiveTimelineContentArgs e)
        {
            if (e.StreamId != this.StreamId)
            {
                return;
            }

            VideoReceiveTimelineContent?.Invoke(this, e);
        }

        private void OnVideoReceiveStreamingConnectionStatus(object sender, ReceiveStreamingConnectionStatusArgs e)
        {
            if (e.StreamId != this.StreamId)
            {
                return;
            }

            VideoReceiveStreamingConnectionStatus?.Invoke(this, e);
        }

        private void OnVideoReceivePlaySpeedChange(object sender, ReceivePlaySpeedChangeArgs e)
        {
            if (e.StreamId != this.StreamId)
            {
                return;
            }

            VideoReceivePlaySpeedChange?.Invoke(this, e);
        }

        /// <summary>
        /// Records the state and starts the pull on the first player-state event for this stream.
        /// The lock and the _pullStarted flag ensure a single pull task. Unwrap makes _pullTask
        /// complete when the async pull ends, not at its first await. Any exception that escapes
        /// the pull disposes this client. The event is forwarded after the pull is started.
        /// </summary>
        private void OnVideoReceivePlayerState(object sender, ReceivePlayerStateArgs e)
        {
            if (e.StreamId != this.StreamId)
            {
                return;
            }

            _lastState = (Media.Gateway.Client.Common.PlayerState)e.State.State;

            lock (this)
            {
                if (!_pullStarted)
                {
                    _pullStarted = true;
                    _pullTask = Task.Factory.StartNew(async () =>
                    {
                        try
                        {
                            await PullVideoStreamAsync().ConfigureAwait(false);
                        }
                        catch (Exception)
                        {
                            this.Dispose();
                        }
                    }, TaskCreationOptions.LongRunning).Unwrap();
                }
            }

            VideoReceivePlayerState?.Invoke(this, e);
        }

        private void OnVideoReceiveErrorDetails(object sender, ReceiveErrorDetailsArgs e)
        {
            if (e.StreamId != this.StreamId)
            {
                return;
            }

            VideoReceiveErrorDetails?.Invoke(this, e);
        }

        /// <summary>
        /// Raised by the jitter buffer when a buffered JPEG is due, and forwarded without a
        /// StreamId check.
        /// </summary>
        private void OnJitterBufferBufferReady(object sender, ReceiveJpegArgs e)
        {
            VideoReceiveJpeg?.Invoke(this, e);
        }
    }
}
