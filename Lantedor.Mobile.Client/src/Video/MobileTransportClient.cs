/*
 * Adapts a mobile REST connection to the media gateway transport interfaces. Requests go through
 * the client's REST connection under a media/ prefix, while video arrives over a long-running HTTP
 * pull that is parsed into JPEG frames, H264 segments or raw H264 frames. The pull starts on the
 * first player-state notification for the current StreamId, and stream events from the REST
 * connection are forwarded only when their StreamId matches. JPEG frames pass through a jitter
 * buffer before VideoReceiveJpeg fires, while H264 data is raised directly. A shared cancellation
 * source, replaced by SetupConnectionAsync and cancelled by WaitTaskCompleted, stops the pull loop
 * and the frame-ready task.
 */
namespace Lantedor.Mobile.Client.Video
{
    using Lantedor.Media.Gateway.Client.Args;
    using Lantedor.Media.Gateway.Client.Common;
    using static Lantedor.Media.Gateway.Client.Common.SignalREvent;
    using Lantedor.Media.Gateway.Client.Transport;
    using Lantedor.Mobile.Interface;
    using Lantedor.Sdk.Rest.Client.Client.Interfaces;
    using Lantedor.Sdk.Rest.Client.Helpers;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// MobileTransportClient
    /// </summary>
    public sealed class MobileTransportClient : ITransportClient, IJpegTransportClient, IH264TransportClient, IDisposable
    {
        /// <summary>
        /// Its Rest connection carries both the forwarded requests and the video pull; the
        /// constructor casts Rest to MobileRestConnection to subscribe to its stream events.
        /// </summary>
        private MobileClient _mobileClient;

        private SemaphoreSlim _lock = new SemaphoreSlim(1);

        private const string ConsoleId = "MobileTransportClient";

        private const int ScorePeriodInSec = 10;
        private const int ScoreMaxReceptionDelay = 1500;
        private const int MinReceptionScore = 80;

        /// <summary>
        /// Shared by the pull loop and the frame-ready task. SetupConnectionAsync cancels and
        /// replaces it, and WaitTaskCompleted cancels it; each loop keeps the instance that was
        /// current when it started.
        /// </summary>
        private CancellationTokenSource _cancelTokenPuller = new CancellationTokenSource();

        /// <summary>
        /// Set under lock in OnVideoReceivePlayerState so that one pull task is launched, and
        /// cleared when PullVideoStreamAsync ends; the read and frame-ready loops also stop once it
        /// is false.
        /// </summary>
        private bool _pullStarted = false;

        private IPushStreamService _pushStreamService;

        /// <summary>
        /// Pause between connectivity probes after a read fails for a reason other than the 2
        /// second per-read timeout.
        /// </summary>
        private readonly TimeSpan TimeToWaitBeforeCheckingConnection = TimeSpan.FromSeconds(2);

        /// <summary>
        /// Gets reception score. Reception score is the number of frame received per second.
        /// Score is calculated every 10 seconds.
        /// A score of 100 represents the ideal framerate. It means the server is sending the correct number of frames per second.
        /// A score of 50 means that the server is sending half of the expected frames per second.
        /// This can mean that the network is too slow. A score of 150 can mean that the client does not render frames at correct speed which result to less frame dropped by the server.
        /// </summary>
        public int ReceptionScore { get; private set; }

        /// <summary>
        /// Gets a value indicating whether reception is healthy. It is false if last reception score was under threshold OR if the reception
        /// delay was greater than the maximum acceptable delay.
        /// </summary>
        public bool ReceptionHealthy { get; private set; } = false;

        /// <summary>
        /// Gets reception delay in milliseconds.
        /// Calculated by measuring the delta between the frame production datetime (set by the server) and the datetime at reception on the device.
        /// </summary>
        public int ReceptionDelay { get; private set; }

        /// <summary>
        /// Gets the time in milliseconds of ic internal buffering before receving the frist frame.
        /// </summary>
        public int FirstFrame
        {
            get
            {
                // Both timestamps must exist. StartTimeStamp is set by SetupConnectionAsync and
                // FirstFrameTimeStamp when the first frame is handled, so until then the value is
                // 0.
                if (_jitterBuffer == null || _jitterBuffer.StartTimeStamp == null || _jitterBuffer.FirstFrameTimeStamp == null)
                {
                    return 0;
                }

                // For example, a first frame handled 750 ms after setup gives 750.
                TimeSpan delta = _jitterBuffer.FirstFrameTimeStamp.Value - _jitterBuffer.StartTimeStamp.Value;
                return (int)delta.TotalMilliseconds;
            }
        }

        /// <summary>
        /// Video Server has determinated that the ReceptionDelay measured by the video server was due to a high latency in the underlying network.
        /// This value is set by MobileRestConnection using the notification with pid=110.
        /// </summary>
        public int Latency { get; set; } = 0;

        /// <summary>
        /// Gets a value indicating whether the stream is a live stream.
        /// This value is set by MobileRestConnection using the notification with pid=12.
        /// </summary>
        public bool IsLive { get; set; }

        private JitterBuffer<ReceiveJpegArgs> _jitterBuffer = new JitterBuffer<ReceiveJpegArgs>(500);

        public string ConnectionId
        {
            get
            {
                return this._mobileClient.Rest.StreamerConnectionId;
            }
        }

        /// <summary>
        /// Event forwarders drop notifications whose StreamId differs from this value, and
        /// WaitTaskCompleted resets it to Guid.Empty.
        /// </summary>
        private Guid _streamId = Guid.Empty;

        public Guid StreamId
        {
            get
            {
                return this._streamId;
            }

            set
            {
                this._streamId = value;
            }
        }

        public string ServerAddress { get; set; }

        private bool _disposed = false;

        private Media.Gateway.Client.Common.PlayerState _lastState = Media.Gateway.Client.Common.PlayerState.Stopped;

        /// <summary>
        /// Gets or sets a value indicating whether the reception score is enabled
        /// </summary>
        public bool ReceptionScoreEnabled { get; set; } = false;

        private Task _pullTask = null;

        private Task _frameReadyTask = null;

        /// <summary>
        /// Reused for every 16-byte frame header: bytes 0-3 hold the payload size, bytes 4-11 the
        /// production time in UTC ticks, and bytes 12-15 a generation value that also selects the
        /// frame type.
        /// </summary>
        private byte[] _frameHeader = new byte[16];

        public event EventHandler<ReceiveTimelineContentArgs> VideoReceiveTimelineContent;
        public event EventHandler<TeardownArgs> VideoTeardown;
        public event EventHandler<ReceivePlayerStateArgs> VideoReceivePlayerState;
        public event EventHandler<ReceiveStreamingConnectionStatusArgs> VideoReceiveStreamingConnectionStatus;
        public event EventHandler<ReceiveErrorDetailsArgs> VideoReceiveErrorDetails;
        public event EventHandler<ReceivePlaySpeedChangeArgs> VideoReceivePlaySpeedChange;
        public event EventHandler<ReceiveJpegArgs> VideoReceiveJpeg;
        public event EventHandler<ReceiveSegmentH264Args> VideoReceiveSegmentH264;
        public event EventHandler<ReceiveRawH264Args> VideoReceiveRawH264;
        public event EventHandler<ReceiveExportProgressArgs> VideoExportProgress;

        public SupportedCommunicationFormat SupportedCommunicationFormat => SupportedCommunicationFormat.Digest;

        /// <summary>
        /// High performance way of ckecking reception on the client device.
        /// </summary>
        /// <param name="mobileClient">Maintains the connection alive to the Mobile server</param>
        public MobileTransportClient(MobileClient mobileClient, IPushStreamService pushStreamService)
        {
            this._mobileClient = mobileClient;
            _pushStreamService = pushStreamService;
            this.ServerAddress = mobileClient.Rest.RestServerUrl;

            // Assumes Rest is a MobileRestConnection; every handler subscribed here is removed
            // again in Dispose.
            MobileRestConnection rest = this._mobileClient.Rest as MobileRestConnection;
            rest.VideoReceiveErrorDetails += this.OnVideoReceiveErrorDetails;
            rest.VideoReceivePlayerState += this.OnVideoReceivePlayerState;
            rest.VideoReceivePlaySpeedChange += this.OnVideoReceivePlaySpeedChange;
            rest.VideoReceiveStreamingConnectionStatus += this.OnVideoReceiveStreamingConnectionStatus;
            rest.VideoReceiveTimelineContent += this.OnVideoReceiveTimelineContent;
            rest.VideoTeardown += this.OnVideoTeardown;
            _jitterBuffer.BufferReady += OnJitterBufferBufferReady;

            // An integer "Jitter" entry in the advanced settings overrides the jitter buffer's
            // desired duration in milliseconds.
            if (mobileClient.AdvancedSettings.TryGetValue("Jitter", out int buffDesiredJitter))
            {
                _jitterBuffer.DesiredJitterDurationInMs = buffDesiredJitter;
            }
        }

        public void Dispose()
        {
            if (!this._disposed)
            {
                // Set before waiting so that the read and frame-ready loops, which test _disposed,
                // stop on their next check; a second call does nothing.
                this._disposed = true;
                this.WaitTaskCompleted();

                if (this._mobileClient != null && this._mobileClient.Rest != null)
                {
                    // Unsubscribing stops the REST connection from calling into a disposed
                    // instance and from keeping it referenced.
                    MobileRestConnection rest = this._mobileClient.Rest as MobileRestConnection;
                    rest.VideoReceiveErrorDetails -= this.OnVideoReceiveErrorDetails;
                    rest.VideoReceivePlayerState -= this.OnVideoReceivePlayerState;
                    rest.VideoReceivePlaySpeedChange -= this.OnVideoReceivePlaySpeedChange;
                    rest.VideoReceiveStreamingConnectionStatus -= this.OnVideoReceiveStreamingConnectionStatus;
                    rest.VideoReceiveTimelineContent -= this.OnVideoReceiveTimelineContent;
                    rest.VideoTeardown -= this.OnVideoTeardown;
                }
                _jitterBuffer.Dispose();
            }
        }

        /// <summary>
        /// Load balance should be used before sending the first request.
        /// Load balancing for mobile mean to reclaim the maximum quota of mobile streaming view. This method will never be called while video is playing.
        /// </summary>
        /// <param name="playback"></param>
        /// <returns></returns>
        /// <exception cref="NotSupportedException"></exception>
        public Task<string> LoadBalanceAsync(bool playback)
        {
            // Any call throws NotSupportedException.
            throw new NotSupportedException();
        }

        public  Task<TransportClientResponse> SetupConnectionAsync()
        {
            // Cancels the loops tied to the previous connection before a new source is created;
            // they hold their own reference, so they still see the cancellation.
            if (this._cancelTokenPuller != null)
            {
                this._cancelTokenPuller.Cancel();
            }

            // Start point that FirstFrame measures from.
            _jitterBuffer.StartTimeStamp = DateTime.UtcNow;
            this._cancelTokenPuller = new CancellationTokenSource();
            // No network call is made, and the response is always OK.
            return Task.FromResult(new TransportClientResponse(HttpStatusCode.OK, false));
        }

        public async Task<TransportClientResponse> ExecuteRequestAsync(string uri, string verb, string body, CancellationToken? cancelToken = default(CancellationToken?))
        {
            // A DELETE ends the stream, so running tasks are stopped and waited for before the
            // request is sent; the verb comparison ignores case.
            if (verb.ToLower() == "delete")
            {
                this.WaitTaskCompleted();
            }

            // Every gateway request is sent under the media/ path of the mobile REST server; for
            // example, streams/x becomes media/streams/x.
            uri = $"media/{uri}";

            var response = await this._mobileClient.Rest.ExecuteRequestAsync(uri, verb, body, cancelToken).ConfigureAwait(false);
            // Copies the REST response field by field into the transport response type.
            TransportClientResponse clientResponse = new TransportClientResponse();
            clientResponse.Body = response.Body;
            clientResponse.Cancelled = response.Cancelled;
            clientResponse.ContentLength = response.ContentLength;
            clientResponse.ContentType = response.ContentType;
            clientResponse.StatusCode = response.StatusCode;
            clientResponse.Headers = response.Headers;

            if (response.StatusCode == HttpStatusCode.NotFound)
            {
                // StreamId is read before WaitTaskCompleted resets it to Guid.Empty, so the
                // teardown names the stream that was lost.
                Guid streamId = this.StreamId;
                this.WaitTaskCompleted();
                this.VideoTeardown?.Invoke(this, new TeardownArgs(streamId, "Not Found"));
            }

            return clientResponse;
        }

        public Task StopAsync()
        {
            // Completes at once without cancelling anything; stopping goes through a DELETE
            // request, a teardown or Dispose.
            return Task.CompletedTask;
        }

        public async Task<Lantedor.Media.Gateway.Client.Common.Stream> GetSelectedStreamInfoAsync()
        {
            // Fetches the quality info for the current StreamId and deserializes the JSON body;
            // PullVideoStreamAsync uses it to set up reception scoring.
            var response = await this._mobileClient.Rest.ExecuteRequestAsync($"/mobile/videoqualityinfo/{this.StreamId}").ConfigureAwait(false);
            return JsonConvert.DeserializeObject<Lantedor.Media.Gateway.Client.Common.Stream>(response.Body);
        }

        private StreamUsage _serverSelectedStreamUsage = StreamUsage.Live;
        /// <summary>
        /// Counts frames in the current scoring window. Starting at -1 makes the first scored frame
        /// land on index 0, which opens the first window without computing a score.
        /// </summary>
        private int _scoreFrameIndex = -1;
        /// <summary>
        /// Start of the current scoring window; MaxValue marks that no window has been opened yet.
        /// </summary>
        private DateTime _scoreFirstFrameTimeStamp = DateTime.MaxValue;
        /// <summary>
        /// Expected milliseconds between frames, computed as 1000 / fps.
        /// </summary>
        private double _scoreAverageFrameDelay = 0;
        /// <summary>
        /// Frames per scoring window; when scoring is enabled it becomes fps times
        /// ScorePeriodInSec.
        /// </summary>
        private int _scoreImageCount = 15;
        /// <summary>
        /// Offset between the device clock and the frame production time, taken from the first
        /// measured frame; null until then.
        /// </summary>
        private TimeSpan? _roleClockDrift = null;
        /// <summary>
        /// Auto-reset signal that releases one wait of the frame-ready task per Set, which paces
        /// its writes.
        /// </summary>
        private AsyncAutoResetEvent _frameReady = new AsyncAutoResetEvent();
        /// <summary>
        /// Endpoint probed by CheckConnectivity.
        /// </summary>
        private string _restConnectionTestUrl = "v2/help";

        private async Task PullVideoStreamAsync()
        {
            try
            {
                // The loops keep the source of their own connection, so a later setup that
                // replaces it still stops them.
                var cancelTokenPuller = _cancelTokenPuller;
                bool continuePulling = true;
                // Stream info is fetched once per pull; if this fails, the catch below handles it
                // and teardown is still raised.
                var streamInfo = await this.GetSelectedStreamInfoAsync().ConfigureAwait(false);
                if (this.ReceptionScoreEnabled)
                {
                    _serverSelectedStreamUsage = streamInfo.LiveStreamUsage.Value;
                    // At 25 fps, for example, the window becomes 25 * 10 = 250 frames with an
                    // expected delay of 40 ms; without a positive fps, scoring is turned off.
                    if (streamInfo.Fps != null && streamInfo.Fps > 0)
                    {
                        _scoreImageCount = (int)streamInfo.Fps;
                        _scoreAverageFrameDelay = 1000 / streamInfo.Fps.Value;
                    }
                    else
                    {
                        ReceptionScoreEnabled = false;
                    }

                    _scoreImageCount *= ScorePeriodInSec;
                }

                // The frame-ready write stream is started only when the client's server version is
                // below the version constant in Globals.
                if (this._mobileClient.SecurityCenterVersion < Globals.SecurityCenterVersion510)
                {
                    _frameReadyTask = JpegFrameReadyTask(cancelTokenPuller);
                }

                // Each pass opens a new pull request and reads it until ReadVideoStream returns.
                // True means the connection was judged alive after a failure, so the request is
                // sent again; false ends pulling.
                while (continuePulling)
                {
                    var httpResponse = await this._mobileClient.Rest.ExecuteHttpRequestWithRetryAsync($"/Mobile/videopullstream/{this.StreamId}",
                                                                                "GET",
                                                                                null,
                                                                                null,
                                                                                cancelTokenPuller.Token,
                                                                                "application/octet-stream",null).ConfigureAwait(false);

                    // The response stream and its reader are disposed at the end of each pass,
                    // before the next request is made.
                    await using (System.IO.Stream streamRead =  await httpResponse.Content.ReadAsStreamAsync())
                    using (AsyncStreamReader streamReader = new AsyncStreamReader(streamRead))
                    {
                        continuePulling = await ReadVideoStream(streamReader, cancelTokenPuller);
                    } 
                }
            }
            catch (Exception e)
            {
                // Any exception ends pulling here instead of reaching the task's caller.
                Console.WriteLine($"Video pull failed with {e}");
            }
            finally
            {
                // Clearing the flag stops the frame-ready loop and lets the next player-state
                // notification start a new pull; the teardown event fires whether pulling ended
                // normally or by exception.
                this._pullStarted = false;

                this.VideoTeardown?.Invoke(this,new TeardownArgs(this.StreamId, "Stream closed"));
            }

            this._pullStarted = false;
        }

        private async Task JpegFrameReadyTask(CancellationTokenSource cancelTokenPuller)
        {
            try
            {
                // Single byte written once per frame-ready cycle.
                byte[] frameReadyContent = new byte[] { 0x01 };
                // A null writer from the push service means there is no stream to write to, so the
                // task just ends.
                var writer = await _pushStreamService.StartStreamAsync($"/Mobile/framereadystream/{this.StreamId}");
                if (writer == null) return;

                try
                {
                    // Writes a byte, then waits for _frameReady or cancellation, under the same
                    // stop conditions as the read loop.
                    while (!_disposed && !cancelTokenPuller.IsCancellationRequested && _mobileClient.IsLoggedOn && _pullStarted)
                    {
                        await writer.WriteAsync(frameReadyContent);
                        await _frameReady.WaitAsync(cancelTokenPuller.Token).ConfigureAwait(false);
                    }
                }
                finally
                {
                    // The writer is disposed however the loop ends.
                    await writer.DisposeAsync();
                }
            }
            catch (Exception e)
            {
                // Any exception is traced, and the shared source is cancelled, which also stops
                // the read loop for this connection.
                await _mobileClient.DiagnosticManager.SendTraceAsync("Information", _mobileClient.DebugAppName, "FrameReadyTask failed", e.ToString()).ConfigureAwait(false);
                cancelTokenPuller.Cancel();
            }
        }

        /// <summary>
        /// Returns true when the caller should reopen the pull request and false when pulling
        /// should end.
        /// </summary>
        private async Task<bool> ReadVideoStream(AsyncStreamReader streamReader, CancellationTokenSource cancelTokenPuller)
        {
            while (!_disposed && !cancelTokenPuller.IsCancellationRequested && _mobileClient.IsLoggedOn && _pullStarted)
            {
                // The linked source gives each parse its own 2 second deadline while still
                // honouring the connection-wide cancellation.
                using (var cancelToken = CancellationTokenSource.CreateLinkedTokenSource(cancelTokenPuller.Token))
                {
                    try
                    {
                        cancelToken.CancelAfter(2000);
                        if (!await ParseVideoStream(streamReader, cancelToken.Token).ConfigureAwait(false))
                        {
                            return false;
                        }
                    }
                    catch (Exception)
                    {
                        // When the per-parse deadline expired and the connection is otherwise
                        // intact, the stream is treated as idle: the frame-ready task is released
                        // and reading continues on the same stream.
                        if (!_disposed && !cancelTokenPuller.IsCancellationRequested && _mobileClient.IsLoggedOn && cancelToken.IsCancellationRequested)
                        {
                            _frameReady.Set();
                            //This is the normal behavior. The test app uses unlimited timeout so reading function returns when there is no more data. The server is pushing the stream so client never times out.
                            //Here we add a 2s timeout because client are often on cellular device which go to sleep.
                            //If the reason for stopping was the timeout then the stream will resume if the server is still pushing the stream.
                        }
                        else
                        {
                            // Any other failure probes connectivity every
                            // TimeToWaitBeforeCheckingConnection until the REST server answers OK,
                            // then asks the caller to reopen the pull. If the connection is
                            // cancelled meanwhile, the outer loop condition fails and false is
                            // returned.
                            while (!cancelTokenPuller.IsCancellationRequested)
                            {
                                await Task.Delay(TimeToWaitBeforeCheckingConnection);
                                if (await CheckConnectivity())
                                {
                                    _mobileClient.DiagnosticManager.TraceLocal("Information", _mobileClient.DebugAppName, "Video pull failed", "retrying because connection seems to be alive");
                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        private async Task<bool> CheckConnectivity()
        {
            try
            {
                // Only status 200 counts as connected; any exception counts as not connected.
                var response = await this._mobileClient.Rest.ExecuteRequestAsync(_restConnectionTestUrl);
                return (response.StatusCode == HttpStatusCode.OK);
            }
            catch
            {
                return false;
            }
        }

        private async Task<bool> ParseVideoStream(AsyncStreamReader streamReader, CancellationToken token)
        {
            // Only this header read gets the cancellable token; the payload reads below pass null
            // instead.
            bool readResult = await streamReader.ReadStreamAsync(this._frameHeader, 16, token).ConfigureAwait(false);
            // The first four bytes give the payload size, and the values -1, 0 and positive are
            // handled differently below.
            int dataSize = BitConverter.ToInt32(this._frameHeader, 0);

            // When the server was forced to shutdown the stream without sending bytes, the read returns true but no data is read, and the buffer is empty. Data size does not have a valid value.
            // So we treat the scenario as if readResult would be false. This occurs when the video stream is shutdown while the video is loading for the first frame.
            if (dataSize == -1 || readResult == false)
            {
                // Only a failed header read marks reception unhealthy; a -1 size still releases
                // the frame-ready task and keeps reading.
                if (ReceptionScoreEnabled && readResult == false)
                {
                    ReceptionHealthy = false;
                }

                this._frameReady.Set();
                return true;
            }

            // A size of 0 ends the stream, because false makes ReadVideoStream stop pulling.
            if (dataSize == 0)
            {
                return false;
            }

            // The production time and generation are read here; the generation selects one of
            // three payload layouts.
            long ticks = BitConverter.ToInt64(_frameHeader, 4);
            DateTime dt = new DateTime(ticks, DateTimeKind.Utc);
            int generation = BitConverter.ToInt32(_frameHeader, 12);

            // our index buffer for videos is 2MB per frame
            if (dataSize > 0x200000)
            {
                // 0x200000 is 2,097,152 bytes. This exception reaches ReadVideoStream's catch, and
                // since the per-parse token was not cancelled, that catch goes on to probe
                // connectivity.
                throw new Exception($"Image too big?!? {dataSize}");
            }

            // For segments, the header size is only range-checked; the real length comes from an
            // extra integer after the header, followed by the bytes and a JSON SegmentInfo string.
            if (generation == 51914)
            {
                // H264 stream segment
                int? h264DataSize = await streamReader.ReadIntAsync(null).ConfigureAwait(false);
                if (h264DataSize > 0x200000)
                {
                    throw new Exception($"Image too big?!? {h264DataSize}");
                }

                byte[] dataBuffer = new byte[h264DataSize.Value];

                if (!await streamReader.ReadStreamAsync(dataBuffer, h264DataSize.Value, null).ConfigureAwait(false))
                {
                    return false;
                }

                var infoString = await streamReader.ReadStringAsync(null).ConfigureAwait(false);
                var info = JsonConvert.DeserializeObject<SegmentInfo>(infoString);
                var seg = new ReceiveSegmentH264Args(StreamId, dataBuffer, info);

                // H264 data does not go through the jitter buffer, so the first arrival is stamped
                // here for FirstFrame.
                if (_jitterBuffer.FirstFrameTimeStamp == null)
                {
                    _jitterBuffer.FirstFrameTimeStamp = DateTime.UtcNow;
                }

                // Segments are raised directly, without updating the reception delay.
                this.VideoReceiveSegmentH264?.Invoke(this, seg);
            }
            else if (generation == 56026)
            {
                // H264 stream raw frame
                int? h264DataSize = await streamReader.ReadIntAsync(null).ConfigureAwait(false);
                // Raw frames use the same layout as segments, but the trailing JSON is
                // RawH264FrameInfo, and the reception delay is updated before the event is raised
                // whatever IsLive is.
                if (h264DataSize > 0x200000)
                {
                    throw new Exception($"Image too big?!? {h264DataSize}");
                }

                byte[] dataBuffer = new byte[h264DataSize.Value];

                if (!await streamReader.ReadStreamAsync(dataBuffer, h264DataSize.Value, null).ConfigureAwait(false))
                {
                    return false;
                }

                var infoString = await streamReader.ReadStringAsync(null).ConfigureAwait(false);
                var info = JsonConvert.DeserializeObject<RawH264FrameInfo>(infoString);
                var seg = new ReceiveRawH264Args(StreamId, dataBuffer, info);

                if (_jitterBuffer.FirstFrameTimeStamp == null)
                {
                    _jitterBuffer.FirstFrameTimeStamp = DateTime.UtcNow;
                }

                this.CalculateReceptionDelay(dt);
                this.VideoReceiveRawH264?.Invoke(this, seg);
            }
            else
            {
                // Any other generation is a JPEG frame whose payload length is the header size
                // itself.
                byte[] dataBuffer = new byte[dataSize];
                if (!await streamReader.ReadStreamAsync(dataBuffer, dataSize, null).ConfigureAwait(false))
                {
                    return false;
                }

                ReceiveJpegArgs frame = new ReceiveJpegArgs(StreamId, dataBuffer, dt, generation);
                // JPEG frames are queued in the jitter buffer with their timestamp;
                // VideoReceiveJpeg fires later, from its BufferReady event.
                await _jitterBuffer.AddBufferAsync(frame, frame.Timestamp).ConfigureAwait(false);

                // JPEG delay is measured only for live streams; for other streams it is reported
                // as 0.
                if (IsLive)
                {
                    CalculateReceptionDelay(dt);
                }
                else
                {
                    ReceptionDelay = 0;
                }
            }

            // Each frame that is fully read, of any type, advances the score window.
            CalculateReceptionScore();
            // A non-zero Latency pauses this many milliseconds before the next read, so each frame
            // slows consumption by that amount.
            if (Latency != 0)
            {
                await Task.Delay(Latency).ConfigureAwait(false);
            }

            return true;
        }

        private void CalculateReceptionDelay(DateTime frameProductionTime)
        {
            // The first measured frame sets the baseline, device time minus production time, which
            // absorbs the clock offset between server and device; its own delay is reported as 0.
            if (_roleClockDrift == null)
            {
                _roleClockDrift = DateTime.UtcNow - frameProductionTime;
                ReceptionDelay = 0;
            }
            else
            {
                try
                {
                    var diff = DateTime.UtcNow - frameProductionTime;
                    // Later frames report how far their transit differs from the baseline. For
                    // example, a baseline of 300 ms and a current transit of 1100 ms give 800;
                    // because of Math.Abs, a frame faster than the baseline also gives a positive
                    // value.
                    ReceptionDelay = Math.Abs((int)(diff - _roleClockDrift.Value).TotalMilliseconds);
                }
                catch (Exception)
                {
                    // If the arithmetic throws, the baseline is cleared so that the next frame
                    // sets a new one.
                    _roleClockDrift = null;
                }
            }
        }

        private void CalculateReceptionScore()
        {
            if (ReceptionScoreEnabled)
            {
                _scoreFrameIndex++;
                // A window closes every _scoreImageCount frames; the very first call only opens
                // one.
                if (_scoreFrameIndex % _scoreImageCount == 0)
                {
                    if (_scoreFirstFrameTimeStamp != DateTime.MaxValue)
                    {
                        var diff = DateTime.UtcNow - _scoreFirstFrameTimeStamp;
                        // With 250 frames per window at 40 ms, expected is 40 * 251 = 10040 ms; a
                        // window lasting 10040 ms scores 100, and one lasting 20080 ms scores 50.
                        double expected = (_scoreAverageFrameDelay) * (_scoreImageCount + 1);
                        ReceptionScore = (int)Math.Round((expected / diff.TotalMilliseconds * 100));

                        // A delay above 1500 ms marks reception unhealthy whatever the score;
                        // otherwise a score of 80 or more counts as healthy.
                        if (ReceptionDelay > ScoreMaxReceptionDelay)
                        {
                            ReceptionHealthy = false;
                        }
                        else
                        {
                            ReceptionHealthy = ReceptionScore >= MinReceptionScore;
                        }
                    }

                    // The next window starts now, counting from index 0.
                    _scoreFirstFrameTimeStamp = DateTime.UtcNow;
                    _scoreFrameIndex = 0;
                }
            }
        }

        private void OnVideoTeardown(object sender, TeardownArgs e)
        {
            if (e.StreamId != this.StreamId)
            {
                return;
            }

            // Running tasks are stopped, and StreamId reset, before the teardown is passed on with
            // its original args.
            this.WaitTaskCompleted();

            EventHandler<TeardownArgs> d = this.VideoTeardown;
            if (d != null)
            {
                d(this, e);
            }
        }

        private void WaitTaskCompleted()
        {
            // Cancelling first lets both loops leave their waits, so the bounded wait below can
            // end early.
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
                // Blocks the calling thread for up to 4 seconds; tasks still running after that
                // are dropped from tracking rather than waited for, and the timeout result is
                // discarded.
                _ = Task.WaitAll(tasks.ToArray(), 4000);
            }

            _pullTask = null;
            _frameReadyTask = null;
            // With StreamId cleared, every forwarder ignores further events for the old stream.
            this.StreamId = Guid.Empty;
        }

        private void OnVideoReceiveTimelineContent(object sender, ReceiveTimelineContentArgs e)
        {
            // Like the other forwarders, this passes the event on with this instance as sender,
            // but only for the current StreamId.
            if (e.StreamId != this.StreamId)
            {
                return;
            }

            EventHandler<ReceiveTimelineContentArgs> d = this.VideoReceiveTimelineContent;
            if (d != null)
            {
                d(this, e);
            }
        }

        private void OnVideoReceiveStreamingConnectionStatus(object sender, ReceiveStreamingConnectionStatusArgs e)
        {
            if (e.StreamId != this.StreamId)
            {
                return;
            }

            EventHandler<ReceiveStreamingConnectionStatusArgs> d = this.VideoReceiveStreamingConnectionStatus;
            if (d != null)
            {
                d(this, e);
            }
        }

        private void OnVideoReceivePlaySpeedChange(object sender, ReceivePlaySpeedChangeArgs e)
        {
            if (e.StreamId != this.StreamId)
            {
                return;
            }

            EventHandler<ReceivePlaySpeedChangeArgs> d = this.VideoReceivePlaySpeedChange;
            if (d != null)
            {
                d(this, e);
            }
        }

        private void OnVideoReceivePlayerState(object sender, ReceivePlayerStateArgs e)
        {
            if (e.StreamId != this.StreamId)
            {
                return;
            }

            // Recorded before the pull check; the cast converts the received state by its
            // underlying value.
            this._lastState = (Media.Gateway.Client.Common.PlayerState)e.State.State;
            // Any player state for the current stream starts the pull if none is running; the lock
            // and the flag ensure that concurrent notifications launch a single task.
            lock (this)
            {
                if (!_pullStarted)
                {
                    _pullStarted = true;
                    // StartNew with an async lambda returns a task of a task; Unwrap makes
                    // _pullTask complete when PullVideoStreamAsync does, which WaitTaskCompleted
                    // relies on.
                    _pullTask = Task.Factory.StartNew(async () =>
                    {
                        try
                        {
                            await this.PullVideoStreamAsync().ConfigureAwait(false);
                        }
                        catch (Exception)
                        {
                            // An exception escaping the pull disposes this instance.
                            this.Dispose();
                        }

                    }, TaskCreationOptions.LongRunning).Unwrap();
                }
            }

            EventHandler<ReceivePlayerStateArgs> d = this.VideoReceivePlayerState;
            if (d != null)
            {
                d(this, e);
            }
        }

        private void OnVideoReceiveErrorDetails(object sender, ReceiveErrorDetailsArgs e)
        {
            if (e.StreamId != this.StreamId)
            {
                return;
            }

            EventHandler<ReceiveErrorDetailsArgs> d = this.VideoReceiveErrorDetails;
            if (d != null)
            {
                d(this, e);
            }
        }

        private void OnJitterBufferBufferReady(object? sender, ReceiveJpegArgs e)
        {
            // Frames released by the jitter buffer are raised with this instance as sender.
            this.VideoReceiveJpeg?.Invoke(this, e);
        }
    }
}
