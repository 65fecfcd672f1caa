/*
 * Drives VideoClient against a fake transport that records each request as uri, verb and body and
 * raises gateway events on demand. SetUpAsync creates the stream first, and the fake's answer to
 * that POST supplies the stream id. Later commands, PTZ and stop requests are therefore expected
 * under api/v1/streams/{id}. The tests check playback commands and their generation numbers, the
 * dropping of frames from stale generations or other streams, how server state and timeline
 * content reach the client, and what a teardown does with and without automatic reconnection.
 */
using System.Net;
using Lantedor.Media.Gateway.Client;
using Lantedor.Media.Gateway.Client.Args;
using Lantedor.Media.Gateway.Client.Common;
using Lantedor.Media.Gateway.Client.Transport;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lantedor.Tests.Media;

public class VideoClientTests
{
    /// <summary>
    /// Fixed for the test run. The fake transport answers stream setup with this StreamId while its
    /// own id is unset.
    /// </summary>
    private static readonly Guid Camera = Guid.NewGuid();
    private static readonly Guid StreamId = Guid.NewGuid();

    private static async Task<(VideoClient client, FakeTransport transport)> SetUpAsync()
    {
        var transport = new FakeTransport();
        // MJpeg is the only format offered, and the fake also reports it as selected.
        var client = new VideoClient(transport, new List<SupportedVideoFormat> { SupportedVideoFormat.MJpeg });
        // Setup must come first, because every later call targets the stream it creates.
        await client.SetupAsync(client.BuildStreamRequest(Camera));
        return (client, transport);
    }

    [Fact]
    public async Task Setup_posts_stream_and_binds_transport_to_returned_id()
    {
        var (client, transport) = await SetUpAsync();

        // Only the setup request has been sent at this point.
        var (uri, verb, body) = transport.Requests.Single();
        Assert.Equal(("api/v1/streams", "POST"), (uri, verb));
        var sent = JObject.Parse(body);
        Assert.Equal(Camera, sent["Camera"]!.ToObject<Guid>());
        Assert.Equal("conn-1", (string)sent["SignalRConnectionId"]!);
        // Formats are sent as their integer values.
        Assert.Equal(new[] { (int)SupportedVideoFormat.MJpeg }, sent["SupportedVideoFormats"]!.ToObject<int[]>());
        // The client is expected to copy the returned stream id onto the transport, which starts
        // with an empty id.
        Assert.Equal(StreamId, transport.StreamId);
        Assert.Equal(Camera, client.CameraId);
    }

    [Fact]
    public async Task Setup_refusal_throws_with_status_as_third_word()
    {
        // Every request, including the setup, is answered Forbidden.
        var transport = new FakeTransport { Answer = (_, _) => new TransportClientResponse(HttpStatusCode.Forbidden, false) };
        var client = new VideoClient(transport, null);

        var error = await Assert.ThrowsAsync<WebException>(() => client.SetupAsync(client.BuildStreamRequest(Camera)));
        // The third word of the message, upper-cased and stripped of a trailing comma, is expected
        // to be the status name.
        Assert.Equal("FORBIDDEN", error.Message.Split()[2].ToUpper().TrimEnd(','));
    }

    [Fact]
    public async Task Live_seek_pause_resume_send_playback_commands_with_generations()
    {
        var (client, transport) = await SetUpAsync();
        var seekTime = DateTime.UtcNow.AddHours(-1);

        await client.PlayLiveAsync();
        Assert.True(client.IsLive);
        Assert.True(transport.IsLive);
        await client.SeekAsync(seekTime);
        Assert.False(client.IsLive);
        await client.PauseAsync();
        await client.ResumeAsync();

        // The first request is the setup POST, and the rest are playback commands.
        var commands = transport.Requests.Skip(1).ToList();
        Assert.All(commands, c => Assert.Equal(($"api/v1/streams/{StreamId}/commands", "POST"), (c.uri, c.verb)));
        var sent = commands.Select(c => JsonConvert.DeserializeObject<PlaybackCommand>(c.body)!).ToList();
        Assert.Equal(new[] { PlaybackCommandType.Play, PlaybackCommandType.Play, PlaybackCommandType.Pause, PlaybackCommandType.Resume },
            sent.Select(c => c.CommandType));
        Assert.Null(sent[0].SeekTime);
        // Live play carries no seek time and the reserved live generation number.
        Assert.Equal(Generation.Live.Number, sent[0].Generation);
        // The 1 ms tolerance allows for precision lost when the time passes through JSON.
        Assert.Equal(seekTime, sent[1].SeekTime!.Value, TimeSpan.FromMilliseconds(1));
        // A seek gets a generation no lower than First and different from Live, and the pause and
        // resume that follow keep it.
        Assert.True(sent[1].Generation > Generation.First.Number - 1 && sent[1].Generation != Generation.Live.Number);
        Assert.Equal(sent[1].Generation, sent[2].Generation);
        Assert.Equal(sent[1].Generation, sent[3].Generation);
    }

    [Fact]
    public async Task Seek_near_now_plays_live_instead()
    {
        var (client, transport) = await SetUpAsync();

        // A seek one second in the past is treated as live: the command has no seek time and
        // IsLive turns true.
        await client.SeekAsync(DateTime.UtcNow.AddSeconds(-1));

        var command = JsonConvert.DeserializeObject<PlaybackCommand>(transport.Requests.Last().body)!;
        Assert.Null(command.SeekTime);
        Assert.True(client.IsLive);
    }

    [Fact]
    public async Task Frames_of_an_earlier_generation_or_other_stream_are_dropped()
    {
        var (client, transport) = await SetUpAsync();
        var frames = new List<byte[]>();
        client.FrameReceived += (_, e) => frames.Add(e.Data);
        await client.SeekAsync(DateTime.UtcNow.AddHours(-1));
        // The generation the seek used is read back from the body of its command.
        var generation = JsonConvert.DeserializeObject<PlaybackCommand>(transport.Requests.Last().body)!.Generation;
        var frameTime = DateTime.UtcNow.AddHours(-1);

        // The first frame carries the live generation after a seek, and the second carries the
        // right generation on another stream. Only the third, matching both, should reach
        // FrameReceived.
        transport.RaiseJpeg(new ReceiveJpegArgs(StreamId, [1], frameTime, Generation.Live.Number));
        transport.RaiseJpeg(new ReceiveJpegArgs(Guid.NewGuid(), [2], frameTime, generation));
        transport.RaiseJpeg(new ReceiveJpegArgs(StreamId, [3], frameTime, generation));

        Assert.Equal(new[] { (byte)3 }, frames.Single());
        // CurrentTime follows the timestamp of the accepted frame.
        Assert.Equal(frameTime, client.CurrentTime);
    }

    [Fact]
    public async Task Server_states_and_timeline_content_reach_the_client()
    {
        var (client, transport) = await SetUpAsync();
        var start = new DateTime(2024, 1, 1, 10, 0, 0, DateTimeKind.Utc);
        TimelineUpdateEventArgs update = null;
        client.TimelineDataChanged += (_, e) => update = e;

        // A Playing state for this stream is expected to set IsPlaying.
        transport.RaisePlayerState(new ReceivePlayerStateArgs(StreamId, new SignalREvent.PlayerState(PlayerState.Playing)));
        // One recording sequence starts at the coverage start with Duration 600, which the range
        // checks below treat as ten minutes.
        transport.RaiseTimeline(new ReceiveTimelineContentArgs(StreamId, new SignalREvent.TimelineContentUpdate
        {
            Coverage = new SerializableDateTimeSpan { Start = start, End = start.AddHours(1) },
            Events = [new SignalREvent.TimelineEvent(SignalREvent.TimelineEventKind.RecordingSequence, start) { Duration = 600 }]
        }));

        Assert.True(client.IsPlaying);
        Assert.IsType<SequenceEvent>(Assert.Single(update!.Events));
        // A range from minute 5 to 20 overlaps the sequence's first ten minutes, while one from
        // minute 11 does not. The cache therefore returns events that overlap the range.
        Assert.Single(client.GetTimelineEventsFromCache(new DateTimeRange(start.AddMinutes(5), start.AddMinutes(20))));
        Assert.Empty(client.GetTimelineEventsFromCache(new DateTimeRange(start.AddMinutes(11), start.AddMinutes(20))));
    }

    [Fact]
    public async Task Ptz_and_stop_go_to_the_stream()
    {
        var (client, transport) = await SetUpAsync();

        // After the setup, the requests are GoToPreset 4, the pan-tilt command, then the DELETE of
        // the stream.
        await client.ControlPtzGoToPresetAsync(4);
        await client.ControlPtzPanTiltAsync(new PanTiltPtzCommand());
        await client.StopAsync();

        var ptz = JObject.Parse(transport.Requests[1].body);
        Assert.Equal(($"api/v1/streams/{StreamId}/ptz", (int)PtzCommandType.GoToPreset, 4), (transport.Requests[1].uri, (int)ptz["Type"]!, (int)ptz["Preset"]!));
        // A default PanTiltPtzCommand is sent as StopPanTilt.
        Assert.Equal((int)PtzCommandType.StopPanTilt, (int)JObject.Parse(transport.Requests[2].body)["Type"]!);
        Assert.Equal(($"api/v1/streams/{StreamId}", "DELETE"), (transport.Requests[3].uri, transport.Requests[3].verb));
        // After stop the client holds no stream instance, and playback commands throw.
        Assert.Null(client.StreamInstance);
        await Assert.ThrowsAsync<InvalidOperationException>(() => client.PauseAsync());
    }

    [Fact]
    public async Task Unrequested_teardown_sets_the_stream_up_again_and_replays_live()
    {
        var (client, transport) = await SetUpAsync();
        await client.PlayLiveAsync();
        var torn = 0;
        client.TeardownReceived += (_, _) => torn++;

        // Reconnection is on by default and live play has run, so the client is expected to post a
        // new setup and then replay live.
        transport.RaiseTeardown(new TeardownArgs(StreamId, "Stream closed"));
        // Reconnection runs asynchronously, so the test polls up to 100 times at 20 ms, about 2 s,
        // until the fourth request arrives.
        for (var i = 0; i < 100 && transport.Requests.Count < 4; i++) await Task.Delay(20);

        Assert.Equal(1, torn);
        Assert.Equal(("api/v1/streams", "POST"), (transport.Requests[2].uri, transport.Requests[2].verb));
        // Request 3 is the replayed live command, with no seek time.
        Assert.Null(JsonConvert.DeserializeObject<PlaybackCommand>(transport.Requests[3].body)!.SeekTime);
    }

    [Fact]
    public async Task Teardown_after_stop_or_without_reconnection_only_notifies()
    {
        var (client, transport) = await SetUpAsync();
        // With reconnection off, a teardown should only raise TeardownReceived.
        client.EnableAutomaticReconnection = false;
        var torn = 0;
        client.TeardownReceived += (_, _) => torn++;

        transport.RaiseTeardown(new TeardownArgs(StreamId, "Stream closed"));
        // The short wait gives a reconnection, if one started, time to show up as a request.
        await Task.Delay(100);

        Assert.Equal(1, torn);
        // Only the original setup request was sent.
        Assert.Single(transport.Requests);
    }

    /// <summary>
    /// Records requests; the stream setup answers with the stream under a fixed id.
    /// </summary>
#pragma warning disable CS0067
    private sealed class FakeTransport : ITransportClient
    {
        /// <summary>
        /// Requests are kept in order and read by index in the tests, where index 0 is the stream
        /// setup in each test.
        /// </summary>
        public List<(string uri, string verb, string body)> Requests { get; } = [];
        /// <summary>
        /// When set, this answers every request and skips the echo of the stream setup.
        /// </summary>
        public Func<string, string, TransportClientResponse> Answer { get; set; }

        public string ConnectionId => "conn-1";
        /// <summary>
        /// Starts empty, and the client is expected to set it after setup.
        /// </summary>
        public Guid StreamId { get; set; }
        public bool IsLive { get; set; }
        public string ServerAddress => "https://gateway";
        public SupportedCommunicationFormat SupportedCommunicationFormat => SupportedCommunicationFormat.SignalR;

        public event EventHandler<ReceiveTimelineContentArgs> VideoReceiveTimelineContent;
        public event EventHandler<TeardownArgs> VideoTeardown;
        public event EventHandler<ReceivePlayerStateArgs> VideoReceivePlayerState;
        public event EventHandler<ReceiveStreamingConnectionStatusArgs> VideoReceiveStreamingConnectionStatus;
        public event EventHandler<ReceiveErrorDetailsArgs> VideoReceiveErrorDetails;
        public event EventHandler<ReceivePlaySpeedChangeArgs> VideoReceivePlaySpeedChange;
        public event EventHandler<ReceiveExportProgressArgs> VideoExportProgress;
        public event EventHandler<ReceiveJpegArgs> VideoReceiveJpeg;
        public event EventHandler<ReceiveSegmentH264Args> VideoReceiveSegmentH264;
        public event EventHandler<ReceiveRawH264Args> VideoReceiveRawH264;

        /// <summary>
        /// These helpers let tests push gateway events synchronously on the calling thread.
        /// </summary>
        public void RaiseTeardown(TeardownArgs e) => VideoTeardown?.Invoke(this, e);
        public void RaiseJpeg(ReceiveJpegArgs e) => VideoReceiveJpeg?.Invoke(this, e);
        public void RaisePlayerState(ReceivePlayerStateArgs e) => VideoReceivePlayerState?.Invoke(this, e);
        public void RaiseTimeline(ReceiveTimelineContentArgs e) => VideoReceiveTimelineContent?.Invoke(this, e);

        public Task<string> LoadBalanceAsync(bool playback) => Task.FromResult(ServerAddress);
        public Task<TransportClientResponse> SetupConnectionAsync() => Task.FromResult(new TransportClientResponse(HttpStatusCode.OK, false));

        public Task<TransportClientResponse> ExecuteRequestAsync(string uri, string verb, string body, CancellationToken? cancelToken = null)
        {
            Requests.Add((uri, verb, body));
            if (Answer != null) return Task.FromResult(Answer(uri, verb));
            var answer = new TransportClientResponse(HttpStatusCode.OK, false);
            // The setup body is echoed back as the stream. It carries the fake's id, or the test's
            // StreamId while that id is empty, and MJpeg as the selected format.
            if (uri == "api/v1/streams" && verb == "POST")
            {
                var stream = JsonConvert.DeserializeObject<Lantedor.Media.Gateway.Client.Common.Stream>(body)!;
                stream.StreamId = StreamId == Guid.Empty ? VideoClientTests.StreamId : StreamId;
                stream.SelectedVideoFormat = SupportedVideoFormat.MJpeg;
                answer.Body = JsonConvert.SerializeObject(stream);
            }
            return Task.FromResult(answer);
        }

        public Task StopAsync() => Task.CompletedTask;
        public void Dispose() { }
    }
#pragma warning restore CS0067
}
