/*
 * Plays one camera stream through an ITransportClient. SetupAsync must complete first: it opens
 * the connection, posts the stream request and stores the answer in StreamInstance and _streamId,
 * and every later playback, property or PTZ call reads that stream or throws
 * InvalidOperationException. Incoming transport events are matched against _streamId, and JPEG and
 * H.264 segment frames also against _generation, before they update _info, CurrentTime and the
 * frame and bit rate counters and are raised again as this class's events. StopAsync clears the
 * stream. An unexpected teardown instead starts a background re-setup that reuses the same shared
 * state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Lantedor.Media.Gateway.Client.Args;
using Lantedor.Media.Gateway.Client.Common;
using Lantedor.Media.Gateway.Client.Interfaces;
using Lantedor.Media.Gateway.Client.Transport;
using Newtonsoft.Json;
using Stream = Lantedor.Media.Gateway.Client.Common.Stream;

namespace Lantedor.Media.Gateway.Client
{
    /// <summary>
    /// Player for one camera stream. Every request goes over the transport as
    /// "api/v1/streams..." with a JSON body; states, frames and timeline content come back
    /// through the transport events and are only taken for the stream set up here.
    /// </summary>
    /// <remarks>
    /// Requests: setup is POST api/v1/streams with the <see cref="Stream"/> (answer: the stream
    /// with its StreamId); live, seek, pause, resume and frame steps are POST
    /// api/v1/streams/{id}/commands with a <see cref="PlaybackCommand"/>; stream changes
    /// (size, privacy, timeline range) are PUT api/v1/streams/{id} with the whole stream;
    /// PTZ is POST api/v1/streams/{id}/ptz with the command; stop is DELETE api/v1/streams/{id};
    /// format support is GET api/v1/cameras/{camera}/formats (answer: list of formats).
    /// </remarks>
    public class VideoClient : IVideoClient
    {
        /// <summary>
        /// Relative paths given to ExecuteRequestAsync; a stream id or camera guid and a suffix are
        /// appended to them.
        /// </summary>
        private const string StreamsUri = "api/v1/streams";
        private const string CamerasUri = "api/v1/cameras";

        /// <summary>
        /// Never null after construction. The same list instance is copied into each stream request
        /// and returned by GetSupportedVideoFormats.
        /// </summary>
        private readonly List<SupportedVideoFormat> _supportedVideoFormats;
        /// <summary>
        /// Cache of timeline content for the current stream, filled by OnReceiveTimelineContent,
        /// read by GetTimelineEventsFromCache and cleared on each successful setup.
        /// </summary>
        private readonly EventFest _eventFest = new EventFest();
        /// <summary>
        /// Both rate counters are fed by OnFrame and reset on each successful setup.
        /// </summary>
        private readonly FrameRateComputation _frameRateComputation = new FrameRateComputation();
        private readonly BitRateComputation _bitRateComputation = new BitRateComputation();
        /// <summary>
        /// Backing store for Info, State and Usage, written by setup, SetState and the transport
        /// event handlers.
        /// </summary>
        private readonly VideoInfo _info = new VideoInfo();

        /// <summary>
        /// Generation of the last playback command; frames of any other generation belong to an
        /// earlier seek or live request and are dropped.
        /// </summary>
        private IGeneration _generation = Generation.None;
        /// <summary>
        /// Guid.Empty means no stream. IsCurrentStream rejects Empty, so every transport event is
        /// ignored before setup, after StopAsync and while a teardown reconnection is in progress.
        /// </summary>
        private Guid _streamId = Guid.Empty;
        /// <summary>
        /// Set by StopAsync before the DELETE, so the teardown the server then sends is not treated
        /// as a loss to reconnect from. SetupAsync clears it.
        /// </summary>
        private bool _isStopping;
        private bool _isDisposed;

        public ITransportClient TransportClient { get; }

        public IVideoInfo Info => _info;
        public Stream StreamInstance { get; private set; }
        /// <summary>
        /// Guid.Empty when no stream is set up.
        /// </summary>
        public Guid CameraId => StreamInstance?.Camera ?? Guid.Empty;

        /// <summary>
        /// Only JPEG frames set this; H.264 data is passed on through its events only.
        /// </summary>
        public byte[] CurrentFrame { get; private set; }
        /// <summary>
        /// Set from every accepted frame's timestamp. It stays default until the first frame, and
        /// OnTeardown uses that default to choose live.
        /// </summary>
        public DateTime CurrentTime { get; private set; }
        /// <summary>
        /// Changed only through SetMode.
        /// </summary>
        public bool IsLive { get; private set; }
        /// <summary>
        /// Five states count as loading; Playing and every other state do not.
        /// </summary>
        public bool IsLoading => State == PlayerState.Starting || State == PlayerState.Buffering || State == PlayerState.WaitingForArchiverData
                                 || State == PlayerState.DelayedSeek || State == PlayerState.AwaitingSynchronizedTime;
        public bool IsPlaying => State == PlayerState.Playing;
        public bool IsPrivacyProtected => StreamInstance?.IsPrivacyProtected ?? false;
        public PlayerState State => _info.State;
        public StreamUsage Usage => _info.Usage;

        /// <summary>
        /// Read only in OnTeardown; turning it off leaves a torn-down stream stopped.
        /// </summary>
        public bool EnableAutomaticReconnection { get; set; } = true;

        /// <summary>
        /// In milliseconds: a seek closer than this to now plays live instead.
        /// </summary>
        public double LiveTolerance { get; set; } = 5000d;

        public event EventHandler CurrentTimeChanged;
        public event EventHandler ModeChanged;
        public event EventHandler StateChanged;
        public event EventHandler SpeedChanged;
        public event EventHandler StreamingStatusChanged;
        public event EventHandler<TimelineUpdateEventArgs> TimelineDataChanged;
        public event EventHandler ErrorReceived;
        public event EventHandler TeardownReceived;
        public event EventHandler<FrameEventArgs> FrameReceived;
        public event EventHandler<ReceiveSegmentH264Args> H264SegmentReceived;
        public event EventHandler<ReceiveRawH264Args> RawH264Received;

        /// <param name="transportClient">Connection that carries the requests and the stream events.</param>
        /// <param name="supportedVideoFormats">Formats this client can decode; null lets the server choose.</param>
        public VideoClient(ITransportClient transportClient, List<SupportedVideoFormat> supportedVideoFormats)
        {
            // A null formats list is replaced by an empty one, so the server is not sent any
            // formats.
            TransportClient = transportClient ?? throw new ArgumentNullException(nameof(transportClient));
            _supportedVideoFormats = supportedVideoFormats ?? new List<SupportedVideoFormat>();

            // These nine handlers are the same ones Dispose removes; adding a transport event here
            // needs a matching removal there.
            TransportClient.VideoReceivePlayerState += OnReceivePlayerState;
            TransportClient.VideoReceiveStreamingConnectionStatus += OnReceiveStreamingConnectionStatus;
            TransportClient.VideoReceivePlaySpeedChange += OnReceivePlaySpeedChange;
            TransportClient.VideoReceiveTimelineContent += OnReceiveTimelineContent;
            TransportClient.VideoReceiveErrorDetails += OnReceiveErrorDetails;
            TransportClient.VideoTeardown += OnTeardown;
            TransportClient.VideoReceiveJpeg += OnReceiveJpeg;
            TransportClient.VideoReceiveRawH264 += OnReceiveRawH264;
            TransportClient.VideoReceiveSegmentH264 += OnReceiveSegmentH264;
        }

        public IEnumerable<SupportedVideoFormat> GetSupportedVideoFormats()
        {
            // Returns the stored list itself, not a copy.
            return _supportedVideoFormats;
        }

        #region Setup and stop

        /// <summary>
        /// Builds the request only; nothing is sent. Example: startSeekTime 10:00 with a 30-minute
        /// duration gives a Timeline of 10:00 to 10:30, and no duration gives an end of
        /// DateTime.MaxValue.
        /// </summary>
        public Stream BuildStreamRequest(Guid cameraGuid, StreamUsage usage = StreamUsage.Live,
            DateTime? startSeekTime = null, TimeSpan? duration = null, int? width = null, int? height = null, ConfigurationSource resolutionSource = ConfigurationSource.UseServerDefault,
            double? requestedFps = default(double?), ConfigurationSource fpsSource = ConfigurationSource.UseServerDefault)
        {
            var stream = new Stream
            {
                Camera = cameraGuid,
                LiveStreamUsage = usage,
                SelectedCommunication = TransportClient.SupportedCommunicationFormat,
                ResolutionSource = resolutionSource,
                TranscodingWidth = width,
                TranscodingHeight = height,
                FpsSource = fpsSource,
                Fps = requestedFps,
            };
            // An empty list adds nothing, leaving the choice of format to the server.
            stream.SupportedVideoFormats.AddRange(_supportedVideoFormats);
            // A start time asks for the timeline from there; without a duration it stays open.
            if (startSeekTime.HasValue)
            {
                stream.Timeline = new SerializableDateTimeSpan
                {
                    Start = startSeekTime.Value,
                    End = duration.HasValue ? startSeekTime.Value + duration.Value : DateTime.MaxValue
                };
            }
            return stream;
        }

        public async Task SetupAsync(Guid cameraGuid, StreamUsage usage = StreamUsage.Live,
            DateTime? startSeekTime = null, TimeSpan? duration = null, int? width = null, int? height = null, ConfigurationSource resolutionSource = ConfigurationSource.UseServerDefault,
            double? requestedFps = default(double?), ConfigurationSource fpsSource = ConfigurationSource.UseServerDefault)
        {
            // The seek that follows may turn into live play when startSeekTime is within
            // LiveTolerance of now.
            await SetupAsync(BuildStreamRequest(cameraGuid, usage, startSeekTime, duration, width, height, resolutionSource, requestedFps, fpsSource)).ConfigureAwait(false);
            if (startSeekTime.HasValue)
            {
                await SeekAsync(startSeekTime.Value).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Opens the transport connection, then asks the server for the stream. A refusal throws
        /// with the status as third word, e.g. "Setup failed: Forbidden, 403".
        /// </summary>
        public async Task SetupAsync(Stream requestedStream)
        {
            // A failed connection throws a WebException worded "Connection failed: ..." before any
            // stream request is sent.
            EnsureSuccess(await TransportClient.SetupConnectionAsync().ConfigureAwait(false), "Connection");

            // Tags the request with the transport's connection id, refreshed on every setup
            // including a reconnection.
            requestedStream.SignalRConnectionId = TransportClient.ConnectionId;
            requestedStream.SanitizeUtcTime();
            var response = await TransportClient.ExecuteRequestAsync(StreamsUri, "POST", JsonConvert.SerializeObject(requestedStream)).ConfigureAwait(false);
            EnsureSuccess(response, "Setup");

            // State is only reset after the server accepted the request, so a failed setup leaves
            // the previous stream and counters untouched.
            var stream = JsonConvert.DeserializeObject<Stream>(response.Body);
            _isStopping = false;
            // None makes IsCurrentGeneration accept frames of any generation until the first live
            // or seek command.
            _generation = Generation.None;
            _eventFest.Clear();
            _frameRateComputation.Reset();
            await _bitRateComputation.ResetAsync().ConfigureAwait(false);

            StreamInstance = stream;
            // Events carrying the new id are accepted only from here on; those that arrive earlier
            // are dropped by IsCurrentStream.
            _streamId = stream.StreamId;
            TransportClient.StreamId = stream.StreamId;
            // The usage falls back to Live when the server leaves it out.
            _info.Usage = stream.LiveStreamUsage ?? StreamUsage.Live;
            // Without a selected format in the answer, the previous format is kept.
            if (stream.SelectedVideoFormat.HasValue)
            {
                _info.CurrentVideoFormat = stream.SelectedVideoFormat.Value;
            }
        }

        /// <summary>
        /// Asks the server to end the stream; the stream instance is cleared afterwards, so a
        /// null StreamInstance means nothing is streaming.
        /// </summary>
        public async Task StopAsync()
        {
            var stream = StreamInstance;
            if (stream == null)
            {
                // Nothing is sent and State is not changed when no stream is set up.
                return;
            }

            // Set before any request, so a teardown that arrives during the DELETE does not start
            // a reconnection.
            _isStopping = true;
            try
            {
                // The DELETE response is not passed to EnsureSuccess, so a refusal does not throw
                // here.
                await TransportClient.ExecuteRequestAsync($"{StreamsUri}/{stream.StreamId}", "DELETE", null).ConfigureAwait(false);
                await TransportClient.StopAsync().ConfigureAwait(false);
            }
            finally
            {
                // Runs even when the DELETE or the transport stop throws. The exception still
                // propagates, and StateChanged reports Stopped first.
                StreamInstance = null;
                _streamId = Guid.Empty;
                SetState(PlayerState.Stopped);
            }
        }

        public void Dispose()
        {
            // A second call does nothing.
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;
            TransportClient.VideoReceivePlayerState -= OnReceivePlayerState;
            TransportClient.VideoReceiveStreamingConnectionStatus -= OnReceiveStreamingConnectionStatus;
            TransportClient.VideoReceivePlaySpeedChange -= OnReceivePlaySpeedChange;
            TransportClient.VideoReceiveTimelineContent -= OnReceiveTimelineContent;
            TransportClient.VideoReceiveErrorDetails -= OnReceiveErrorDetails;
            TransportClient.VideoTeardown -= OnTeardown;
            TransportClient.VideoReceiveJpeg -= OnReceiveJpeg;
            TransportClient.VideoReceiveRawH264 -= OnReceiveRawH264;
            TransportClient.VideoReceiveSegmentH264 -= OnReceiveSegmentH264;
            // The client disposes the transport it was given. No DELETE is sent, so call StopAsync
            // first if the server stream must end.
            TransportClient.Dispose();
        }

        #endregion

        #region Playback

        public Task PlayLiveAsync()
        {
            // Live gets its own generation, so frames still tagged with an earlier archive seek's
            // generation are dropped.
            _generation = Generation.Live;
            SetMode(true);
            return SendPlaybackCommandAsync(new PlaybackCommand { CommandType = PlaybackCommandType.Play, Generation = _generation.Number });
        }

        /// <summary>
        /// A time closer to now than <see cref="LiveTolerance"/>, or in the future, plays live.
        /// </summary>
        public Task SeekAsync(DateTime dateTime, IGeneration generation = null, IPlaySpeed playSpeedChange = null)
        {
            // Compared with DateTime.UtcNow, so dateTime is expected in UTC. With the default 5000
            // ms, a time 3 s ago (3000 < 5000) or any future time (negative difference) goes live,
            // and 10 s ago seeks the archive.
            if ((DateTime.UtcNow - dateTime).TotalMilliseconds < LiveTolerance)
            {
                return PlayLiveAsync();
            }

            // A caller's generation is used as given; otherwise one is derived from the current
            // generation with Next().
            _generation = generation ?? _generation.Next();
            SetMode(false);
            // Speed stays null when no playSpeedChange is given.
            return SendPlaybackCommandAsync(new PlaybackCommand
            {
                CommandType = PlaybackCommandType.Play,
                SeekTime = dateTime,
                Speed = playSpeedChange?.NominalSpeedValue,
                Generation = _generation.Number
            });
        }

        /// <summary>
        /// Moves by a number of seconds from the current time; negative goes back.
        /// </summary>
        public Task SeekAsync(int delta)
        {
            // Example: CurrentTime 10:00:00 with delta -30 seeks to 09:59:30. Before any frame,
            // CurrentTime is default, so the target is far in the past and goes to the archive.
            return SeekAsync(CurrentTime.AddSeconds(delta));
        }

        public Task SetSpeedAsync(IPlaySpeed playSpeed)
        {
            // Keeps the current generation and mode; only the speed is sent with a Play command.
            return SendPlaybackCommandAsync(new PlaybackCommand { CommandType = PlaybackCommandType.Play, Speed = playSpeed.NominalSpeedValue, Generation = _generation.Number });
        }

        public Task PauseAsync()
        {
            // Pause and resume change neither the generation nor the live mode.
            return SendPlaybackCommandAsync(new PlaybackCommand { CommandType = PlaybackCommandType.Pause, Generation = _generation.Number });
        }

        public Task ResumeAsync()
        {
            return SendPlaybackCommandAsync(new PlaybackCommand { CommandType = PlaybackCommandType.Resume, Generation = _generation.Number });
        }

        public Task PlayNextFrameAsync()
        {
            // Frame steps switch to archive mode first, so ModeChanged fires if playback was live.
            SetMode(false);
            return SendPlaybackCommandAsync(new PlaybackCommand { CommandType = PlaybackCommandType.PlayNextFrame, Generation = _generation.Number });
        }

        public Task PlayPreviousFrameAsync()
        {
            SetMode(false);
            return SendPlaybackCommandAsync(new PlaybackCommand { CommandType = PlaybackCommandType.PlayPreviousFrame, Generation = _generation.Number });
        }

        private async Task SendPlaybackCommandAsync(PlaybackCommand command)
        {
            // Throws before any request when no stream is set up.
            var stream = GetStreamOrThrow();
            var response = await TransportClient.ExecuteRequestAsync($"{StreamsUri}/{stream.StreamId}/commands", "POST", JsonConvert.SerializeObject(command)).ConfigureAwait(false);
            // The command type's name becomes the operation word, e.g. "Pause failed: ...".
            EnsureSuccess(response, command.CommandType.ToString());
        }

        private void SetMode(bool isLive)
        {
            // The transport is always told the mode; ModeChanged fires only on an actual change.
            TransportClient.IsLive = isLive;
            if (IsLive != isLive)
            {
                IsLive = isLive;
                ModeChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Stream properties

        public Task SetSizeAsync(int width, int height)
        {
            return UpdateStreamPropertyAsync(stream =>
            {
                // UseSpecific makes the server use the given width and height instead of its
                // default.
                stream.ResolutionSource = ConfigurationSource.UseSpecific;
                stream.TranscodingWidth = width;
                stream.TranscodingHeight = height;
            });
        }

        public void SetRenderedSize(string size)
        {
            // Local only; no request is sent.
            _info.RenderedSize = size;
        }

        public Task SetIsPrivacyProtected(bool isPrivacyProtected)
        {
            return UpdateStreamPropertyAsync(stream => stream.IsPrivacyProtected = isPrivacyProtected);
        }

        /// <summary>
        /// The change is made on a copy and kept only when the server accepts it.
        /// </summary>
        public async Task UpdateStreamPropertyAsync(Action<Stream> modifier)
        {
            // Working on a clone means a failed request leaves StreamInstance unchanged.
            var stream = GetStreamOrThrow().Clone();
            modifier(stream);
            stream.SanitizeUtcTime();
            var response = await TransportClient.ExecuteRequestAsync($"{StreamsUri}/{stream.StreamId}", "PUT", JsonConvert.SerializeObject(stream)).ConfigureAwait(false);
            EnsureSuccess(response, "Update");
            // Keeps the modified copy, not anything read from the server's answer.
            StreamInstance = stream;
        }

        #endregion

        #region Timeline

        public List<ITimelineEvent> GetTimelineEventsFromCache(IDateTimeRange range = null)
        {
            // A null range returns every cached event, otherwise those ContainsPartialRange
            // accepts. ToList returns a snapshot.
            return _eventFest.Events.Where(timelineEvent => range == null || range.ContainsPartialRange(timelineEvent.Range)).ToList();
        }

        /// <summary>
        /// The server answers with timeline content events for the new range.
        /// </summary>
        public Task SetTimelineRangeAsync(IDateTimeRange range)
        {
            // Set before the request, so _info keeps the new range even when the update throws.
            _info.Timeline = range;
            return UpdateStreamPropertyAsync(stream => stream.Timeline = new SerializableDateTimeSpan { Start = range.StartTime, End = range.EndTime });
        }

        #endregion

        public async Task<bool> IsVideoFormatSupportedAsync(Guid cameraGuid, SupportedVideoFormat format, StreamUsage? requestedStreamUsage, DateTime? startSeekTime)
        {
            // Needs no stream set up. A null usage or time leaves that query value empty, and the
            // time is written in round-trip "o" format.
            var uri = $"{CamerasUri}/{cameraGuid}/formats?usage={requestedStreamUsage}&startSeekTime={startSeekTime?.ToString("o")}";
            var response = await TransportClient.ExecuteRequestAsync(uri, "GET", null).ConfigureAwait(false);
            EnsureSuccess(response, "Formats");
            var formats = JsonConvert.DeserializeObject<List<SupportedVideoFormat>>(response.Body);
            // A body that deserializes to null counts as unsupported.
            return formats?.Contains(format) ?? false;
        }

        #region Ptz Commands

        public Task ControlPtzPanTiltAsync(IPanTiltPtzCommand panTilt) => SendPtzCommandAsync(panTilt);
        public Task ControlPtzZoomAsync(IZoomPtzCommand zoom) => SendPtzCommandAsync(zoom);
        public Task ControlPtzGoToPositionAsync(IGoToPositionPtzCommand gotoPosition) => SendPtzCommandAsync(gotoPosition);
        /// <summary>
        /// Preset, home and pattern commands are built here; the other PTZ commands are passed in
        /// by the caller.
        /// </summary>
        public Task ControlPtzGoToPresetAsync(int number) => SendPtzCommandAsync(new GoToPresetPtzCommand(number));
        public Task ControlPtzGoHomeAsync() => SendPtzCommandAsync(new GoHomePtzCommand());
        public Task ControlPtzRunPatternAsync(int number) => SendPtzCommandAsync(new RunPatternPtzCommand(number));
        public Task ControlPtzIrisAsync(IIrisPtzCommand cmd) => SendPtzCommandAsync(cmd);
        public Task ControlPtzFocusAsync(IFocusPtzCommand cmd) => SendPtzCommandAsync(cmd);

        private async Task SendPtzCommandAsync(IPtzCommand command)
        {
            var stream = GetStreamOrThrow();
            // Every PTZ kind goes to the same path. SerializeObject writes the command's runtime
            // type, so its concrete fields are sent.
            var response = await TransportClient.ExecuteRequestAsync($"{StreamsUri}/{stream.StreamId}/ptz", "POST", JsonConvert.SerializeObject(command)).ConfigureAwait(false);
            EnsureSuccess(response, "Ptz");
        }

        #endregion

        private Stream GetStreamOrThrow()
        {
            return StreamInstance ?? throw new InvalidOperationException("The stream must be set up first");
        }

        /// <summary>
        /// The message is "{operation} failed: {status}, ..." with a one-word operation, so the
        /// status is its third word; server errors read "ServerError".
        /// </summary>
        private static void EnsureSuccess(TransportClientResponse response, string operation)
        {
            // A null response counts as a failure.
            if (response != null && response.IsSuccessStatusCode)
            {
                return;
            }

            // Examples: 403 gives "Setup failed: Forbidden, 403 <body>", 503 gives "Setup failed:
            // ServerError, 503 <body>", and no response gives "Setup failed: NoResponse, " with no
            // code or body.
            var status = response == null ? "NoResponse" : (int)response.StatusCode >= 500 ? "ServerError" : response.StatusCode.ToString();
            throw new WebException($"{operation} failed: {status}, {(int?)response?.StatusCode} {response?.Body}");
        }

        /// <summary>
        /// StateChanged is raised even when the state does not change.
        /// </summary>
        private void SetState(PlayerState state)
        {
            _info.State = state;
            StateChanged?.Invoke(this, EventArgs.Empty);
        }

        private bool IsCurrentStream(Guid streamId) => streamId != Guid.Empty && streamId == _streamId;

        /// <summary>
        /// While _generation is None, frames of any generation pass; afterwards only frames with
        /// the exact current number pass.
        /// </summary>
        private bool IsCurrentGeneration(int generation) => Generation.None.Equals(_generation) || generation == _generation.Number;

        #region Transport events

        private void OnReceivePlayerState(object sender, ReceivePlayerStateArgs e)
        {
            if (!IsCurrentStream(e.StreamId)) return;
            // The numeric state from the transport is cast straight to PlayerState.
            SetState((PlayerState)e.State.State);
        }

        private void OnReceiveStreamingConnectionStatus(object sender, ReceiveStreamingConnectionStatusArgs e)
        {
            if (!IsCurrentStream(e.StreamId)) return;
            _info.StreamingStatus = (StreamingConnectionStatus)e.Status.State;
            StreamingStatusChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnReceivePlaySpeedChange(object sender, ReceivePlaySpeedChangeArgs e)
        {
            if (!IsCurrentStream(e.StreamId)) return;
            _info.PlaySpeed = e.PlaySpeedChange.Value;
            SpeedChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnReceiveTimelineContent(object sender, ReceiveTimelineContentArgs e)
        {
            if (!IsCurrentStream(e.StreamId)) return;
            // Add returns the affected range and the events, which become the timeline content and
            // the event arguments.
            var update = _eventFest.Add(e.Content);
            _info.TimelineContent = update.Events;
            TimelineDataChanged?.Invoke(this, new TimelineUpdateEventArgs(update.Range, update.Events));
        }

        private void OnReceiveErrorDetails(object sender, ReceiveErrorDetailsArgs e)
        {
            if (!IsCurrentStream(e.StreamId)) return;
            _info.Debug = $"{e.ErrorDetails.ErrorCode}: {e.ErrorDetails.Value}";
            ErrorReceived?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A teardown not asked for by StopAsync sets the stream up again when automatic
        /// reconnection is on, going back live or to the current time.
        /// </summary>
        private void OnTeardown(object sender, TeardownArgs e)
        {
            if (!IsCurrentStream(e.StreamId)) return;
            // Raised for every teardown of the current stream, including one that StopAsync asked
            // for.
            TeardownReceived?.Invoke(this, EventArgs.Empty);

            // No reconnection while stopping, after Dispose, when it is turned off, or when no
            // stream remains.
            if (!EnableAutomaticReconnection || _isStopping || _isDisposed || StreamInstance == null) return;
            var stream = StreamInstance;
            var wasLive = IsLive;
            var time = CurrentTime;
            // Clearing the id drops events from the old stream until SetupAsync stores the new
            // one.
            _streamId = Guid.Empty;
            // Runs without being awaited. Failures are reported through Debug and ErrorReceived
            // rather than thrown to the transport.
            Task.Run(async () =>
            {
                try
                {
                    // Sends the same Stream object again; SetupAsync refreshes its connection id.
                    await SetupAsync(stream).ConfigureAwait(false);
                    // A default time means no frame had arrived, so live is the only position to
                    // return to.
                    if (wasLive || time == default)
                        await PlayLiveAsync().ConfigureAwait(false);
                    else
                        await SeekAsync(time).ConfigureAwait(false);
                }
                catch (Exception exception)
                {
                    _info.Debug = exception.Message;
                    ErrorReceived?.Invoke(this, EventArgs.Empty);
                }
            });
        }

        private void OnReceiveJpeg(object sender, ReceiveJpegArgs e)
        {
            // Raw H.264 below is filtered by stream only, but JPEG and segments are also filtered
            // by generation.
            if (!IsCurrentStream(e.StreamId) || !IsCurrentGeneration(e.Generation)) return;
            CurrentFrame = e.Data;
            _info.CurrentVideoFormat = SupportedVideoFormat.MJpeg;
            OnFrame(e.Timestamp, e.Data.Length);
            FrameReceived?.Invoke(this, new FrameEventArgs(e.Data, e.Timestamp));
            CurrentTimeChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnReceiveRawH264(object sender, ReceiveRawH264Args e)
        {
            if (!IsCurrentStream(e.StreamId)) return;
            _info.CurrentVideoFormat = SupportedVideoFormat.RawH264;
            // When the frame carries no info, the current UTC time is used as its timestamp.
            OnFrame(e.FrameInfo?.Timestamp ?? DateTime.UtcNow, e.Data.Length);
            RawH264Received?.Invoke(this, e);
            CurrentTimeChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnReceiveSegmentH264(object sender, ReceiveSegmentH264Args e)
        {
            if (!IsCurrentStream(e.StreamId) || !IsCurrentGeneration(e.Generation)) return;
            _info.CurrentVideoFormat = SupportedVideoFormat.H264;
            OnFrame(e.FrameTime, e.Buffer.Length);
            H264SegmentReceived?.Invoke(this, e);
            CurrentTimeChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Moves the current time to the frame and refreshes the frame and bit rates.
        /// </summary>
        private void OnFrame(DateTime frameTime, int byteCount)
        {
            // The frame time becomes the player's position even when it goes backwards, as after a
            // seek.
            CurrentTime = frameTime;
            _info.LastFrameTime = frameTime;
            _frameRateComputation.AddFrame();
            // FrameRate only changes when Compute reports a result, rounded to one decimal, e.g.
            // 24.96 becomes 25.0.
            if (_frameRateComputation.Compute())
            {
                _info.FrameRate = Math.Round(_frameRateComputation.FrameRate, 1);
            }
            // Runs without being awaited, so the bit rate may update after the frame events have
            // fired.
            _ = UpdateBitRateAsync(byteCount);
        }

        private async Task UpdateBitRateAsync(int byteCount)
        {
            await _bitRateComputation.AddBytesAsync((uint)byteCount).ConfigureAwait(false);
            await _bitRateComputation.ComputeAsync().ConfigureAwait(false);
            // Read after both awaits, so it reflects the bytes just added.
            _info.BitRate = _bitRateComputation.BitRate.BitsPerSecond;
        }

        #endregion
    }
}
