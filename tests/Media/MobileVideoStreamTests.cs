/*
 * Drives the mobile video path end to end against a loopback HTTP server. Each test builds a
 * TestMobileClient pointed at a MobileServer and wraps it in a mobile transport; the first test
 * also puts a VideoClient on top. The tests then call the REST connection's non-public
 * player-state handler by reflection to start the pull of video records. MobileServer logs every
 * request and answers stream creation, video quality info and the pull stream. The pull body is a
 * run of 16-byte headers, each followed by its payload and ended by a header with zero size. In
 * the second test HoldPull keeps the pull open until the server is disposed.
 */
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using Lantedor.Media.Gateway.Client;
using Lantedor.Media.Gateway.Client.Args;
using Lantedor.Media.Gateway.Client.Common;
using Lantedor.Media.Gateway.Client.Transport;
using Lantedor.Mobile.Client;
using Lantedor.Mobile.Client.Video;
using Lantedor.Sdk.Rest.Client.Client.Args;
using Lantedor.Sdk.Rest.Client.Connection;
using Newtonsoft.Json;

namespace Lantedor.Tests.Media;

/// <summary>
/// Live video over the mobile transport: the video client sets the stream up through the mobile
/// server, and the frames pulled from it (16-byte header records) reach the video client.
/// </summary>
public class MobileVideoStreamTests
{
    /// <summary>
    /// Header generation value the server writes for the raw H.264 record. That record's payload
    /// carries length-prefixed NAL bytes and frame info JSON rather than a single image.
    /// </summary>
    private const int RawH264Marker = 56026;

    [Fact]
    public async Task Live_stream_frames_pulled_from_the_mobile_server_reach_the_video_client()
    {
        // The server gives every created stream this id and also answers the quality and pull
        // paths only for it, so the player-state event has to carry the same id.
        var streamId = Guid.NewGuid();
        var frameTime = new DateTime(2024, 5, 1, 12, 0, 0, DateTimeKind.Utc);
        // The constructor picks a free port and starts listening, so the Url is ready before the
        // client is built from it.
        using var server = new MobileServer(streamId, frameTime);
        using var client = new TestMobileClient(server.Url);
        var transport = new MobileTransportClient(client, null);
        using var video = new VideoClient(transport, [SupportedVideoFormat.MJpeg, SupportedVideoFormat.RawH264]) { EnableAutomaticReconnection = false };
        // Continuations run asynchronously, so setting a result from a video client event does not
        // run the awaiting test code inline on that event's thread.
        var jpeg = new TaskCompletionSource<FrameEventArgs>(TaskCreationOptions.RunContinuationsAsynchronously);
        var h264 = new TaskCompletionSource<ReceiveRawH264Args>(TaskCreationOptions.RunContinuationsAsynchronously);
        var teardown = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        // TrySetResult keeps only the first event. Three JPEG records arrive, and the assertions
        // expect the first one: bytes FF D8 01 at frameTime.
        video.FrameReceived += (_, e) => jpeg.TrySetResult(e);
        video.RawH264Received += (_, e) => h264.TrySetResult(e);
        video.TeardownReceived += (_, _) => teardown.TrySetResult();

        // Setup posts to /media/api/v1/streams, and the server echoes the posted Stream back with
        // its own streamId.
        await video.SetupAsync(video.BuildStreamRequest(Guid.NewGuid()));
        await video.PlayLiveAsync();
        // The mobile server's first player state for the stream starts the pull.
        typeof(MobileRestConnection).GetMethod("OnReceivePlayerState", BindingFlags.NonPublic | BindingFlags.Instance)!
            .Invoke(client.Rest, [streamId, new SignalREvent.PlayerState(PlayerState.Playing)]);

        // The waits run in arrival order: JPEG, then H.264, then the teardown expected once the
        // pull body ends. Each wait is capped at ten seconds, so a stalled pull fails the test
        // instead of hanging it.
        var frame = await jpeg.Task.WaitAsync(TimeSpan.FromSeconds(10));
        var raw = await h264.Task.WaitAsync(TimeSpan.FromSeconds(10));
        await teardown.Task.WaitAsync(TimeSpan.FromSeconds(10));

        Assert.Contains(("POST", "/media/api/v1/streams"), server.Requests);
        Assert.Contains(("POST", $"/media/api/v1/streams/{streamId}/commands"), server.Requests);
        Assert.True(video.IsPlaying);
        // The first JPEG record (i = 0) has payload [0xFF, 0xD8, 1] and time frameTime + 0 ms.
        Assert.Equal(new byte[] { 0xFF, 0xD8, 1 }, frame.Data);
        Assert.Equal(frameTime, frame.Timestamp);
        // The NAL bytes come back as written, and Sps (0, 5) covers all five of them, as set in
        // the frame info JSON.
        Assert.Equal(new byte[] { 0, 0, 0, 1, 0x67 }, raw.Data);
        Assert.Equal((0, 5), (raw.FrameInfo.Sps.Offset, raw.FrameInfo.Sps.Size));
        // CurrentTime ends at the raw record's time, frameTime + 1 s, which is later than the JPEG
        // times at +0, +100 and +200 ms.
        Assert.Equal(frameTime.AddSeconds(1), video.CurrentTime);
    }

    /// <summary>
    /// Runs once per transport: false uses MobileTransportClient and true uses
    /// WebRequestMobileTransportClient.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public async Task Setting_the_connection_up_again_ends_the_running_pull_so_a_new_one_starts(bool webRequest)
    {
        var streamId = Guid.NewGuid();
        // HoldPull makes the server send only the raw H.264 record and keep the response open, so
        // the first pull is still running when the connection is set up again.
        using var server = new MobileServer(streamId, DateTime.UtcNow) { HoldPull = true };
        using var client = new TestMobileClient(server.Url);
        using ITransportClient transport = webRequest ? new WebRequestMobileTransportClient(client) : new MobileTransportClient(client, null);
        // Semaphores count events instead of holding one result, because a frame has to arrive
        // once per pull, twice in all.
        var frames = new SemaphoreSlim(0);
        var teardowns = new SemaphoreSlim(0);
        ((IH264TransportClient)transport).VideoReceiveRawH264 += (_, _) => frames.Release();
        transport.VideoTeardown += (_, _) => teardowns.Release();
        void StartPull() => typeof(MobileRestConnection).GetMethod("OnReceivePlayerState", BindingFlags.NonPublic | BindingFlags.Instance)!
            .Invoke(client.Rest, [streamId, new SignalREvent.PlayerState(PlayerState.Playing)]);

        await transport.SetupConnectionAsync();
        // No SetupAsync runs here, so StreamId is set by hand. It has to match the server's id for
        // the pull path to be answered.
        transport.StreamId = streamId;
        StartPull();
        Assert.True(await frames.WaitAsync(TimeSpan.FromSeconds(10)));

        // A second SetupConnectionAsync while the held pull is open has to end that pull, which
        // shows up as a VideoTeardown event.
        await transport.SetupConnectionAsync();
        Assert.True(await teardowns.WaitAsync(TimeSpan.FromSeconds(5)));
        // A second frame can only come from a fresh pull request, because the held one never sends
        // more than its single record.
        StartPull();
        Assert.True(await frames.WaitAsync(TimeSpan.FromSeconds(10)));
    }

    /// <summary>
    /// MobileClient that skips logon: it sets the rest connection (SSE streamer, the loopback url
    /// and a fixed token), marks itself logged on and sets a version.
    /// </summary>
    private sealed class TestMobileClient : MobileClient
    {
        public TestMobileClient(string url)
        {
            // Built against the loopback url, so every request the transport makes reaches
            // MobileServer.
            _rest = new MobileRestConnection(this, RestConnection.StreamerType.SSE, url, "Token test");
            CurrentLogonState = LogonState.LoggedOn;
            SecurityCenterVersion = new Version(5, 12);
        }
    }

    /// <summary>
    /// Loopback mobile server: answers the stream requests and serves the pull stream as three
    /// JPEG records (live generation), one raw H.264 record and the end record.
    /// </summary>
    private sealed class MobileServer : IDisposable
    {
        private readonly HttpListener _listener = new();
        private readonly Guid _streamId;
        private readonly DateTime _frameTime;
        /// <summary>
        /// Set by Dispose to release held pull handlers that are blocked in Answer.
        /// </summary>
        private readonly ManualResetEventSlim _stopped = new();

        public string Url { get; }

        /// <summary>
        /// The pull stream sends only the raw H.264 record and then stays open, as a live pull
        /// waiting for its next frame.
        /// </summary>
        public bool HoldPull { get; init; }

        /// <summary>
        /// Handler threads append to this under a lock on the list itself; the test reads it after
        /// its awaited events.
        /// </summary>
        public List<(string verb, string path)> Requests { get; } = [];

        public MobileServer(Guid streamId, DateTime frameTime)
        {
            _streamId = streamId;
            _frameTime = frameTime;
            // Binding to port 0 lets the OS choose a free port. The port is read and released
            // before HttpListener takes it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = $"http://127.0.0.1:{port}/";
            _listener.Prefixes.Add(Url);
            _listener.Start();
            // The accept loop runs in the background, so the constructor returns as soon as
            // listening has started.
            _ = Task.Run(ServeAsync);
        }

        private async Task ServeAsync()
        {
            // The loop ends when IsListening turns false, or when GetContextAsync throws after
            // Dispose stops the listener.
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await _listener.GetContextAsync(); }
                catch { return; }
                // Each request is answered on its own task, so a held pull does not block later
                // requests such as the commands post.
                _ = Task.Run(() => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            // AbsolutePath has both end slashes trimmed and one leading slash put back, so
            // "/mobile/videopullstream/{id}/" compares as "/mobile/videopullstream/{id}".
            var path = "/" + context.Request.Url!.AbsolutePath.Trim('/');
            lock (Requests) Requests.Add((context.Request.HttpMethod, path));
            var response = context.Response;
            byte[] body;
            if (path == "/media/api/v1/streams")
            {
                // Stream creation echoes the posted Stream JSON with StreamId replaced, which is
                // how the client learns the id the later paths use.
                var stream = JsonConvert.DeserializeObject<Lantedor.Media.Gateway.Client.Common.Stream>(new StreamReader(context.Request.InputStream).ReadToEnd())!;
                stream.StreamId = _streamId;
                body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(stream));
            }
            else if (path.Equals($"/mobile/videoqualityinfo/{_streamId}", StringComparison.OrdinalIgnoreCase))
            {
                // Quality info reports a live stream at 10 fps for the known id only.
                body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new Lantedor.Media.Gateway.Client.Common.Stream { StreamId = _streamId, LiveStreamUsage = StreamUsage.Live, Fps = 10 }));
            }
            else if (path.Equals($"/mobile/videopullstream/{_streamId}", StringComparison.OrdinalIgnoreCase))
            {
                var records = new MemoryStream();
                // Without HoldPull there are three JPEG records for i = 0, 1 and 2. Each has
                // payload FF D8 (i+1), a time 0, 100 or 200 ms after frameTime, and the live
                // generation.
                for (var i = 0; i < (HoldPull ? 0 : 3); i++)
                {
                    byte[] jpeg = [0xFF, 0xD8, (byte)(i + 1)];
                    WriteHeader(records, jpeg.Length, _frameTime.AddMilliseconds(100 * i), Generation.Live.Number);
                    records.Write(jpeg);
                }
                // The raw payload is an int32 NAL length, the NAL bytes, an int32 JSON length and
                // then the UTF-8 frame info JSON. The header's size field holds only the NAL
                // length (5), not the whole payload.
                byte[] nal = [0, 0, 0, 1, 0x67];
                var info = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new SignalREvent.RawH264FrameInfo { Timestamp = _frameTime.AddSeconds(1), Sps = new SignalREvent.NalPosition(0, 5) }));
                WriteHeader(records, nal.Length, _frameTime.AddSeconds(1), RawH264Marker);
                records.Write(BitConverter.GetBytes(nal.Length));
                records.Write(nal);
                records.Write(BitConverter.GetBytes(info.Length));
                records.Write(info);
                if (HoldPull)
                {
                    // Chunked, so no length is declared. The record is flushed and the handler
                    // then blocks until Dispose, leaving the response open with no end record.
                    response.SendChunked = true;
                    response.OutputStream.Write(records.ToArray());
                    response.OutputStream.Flush();
                    _stopped.Wait();
                    return;
                }
                // End record: a header with zero size, default time and generation 0. After it the
                // body is sent whole, with its length.
                WriteHeader(records, 0, default, 0);
                body = records.ToArray();
                response.ContentType = "application/octet-stream";
            }
            else
            {
                // Any other path, such as the commands post, gets an empty 200.
                body = [];
            }
            response.StatusCode = 200;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body);
            response.Close();
        }

        /// <summary>
        /// Bytes 0-3 data size, 4-11 production time in UTC ticks, 12-15 generation.
        /// </summary>
        private static void WriteHeader(MemoryStream records, int size, DateTime time, int generation)
        {
            // BitConverter writes in machine byte order: 4 bytes of size, 8 of ticks and 4 of
            // generation, 16 in all.
            records.Write(BitConverter.GetBytes(size));
            records.Write(BitConverter.GetBytes(time.Ticks));
            records.Write(BitConverter.GetBytes(generation));
        }

        public void Dispose()
        {
            // _stopped is set first so blocked handlers return; stopping the listener then ends
            // the accept loop.
            _stopped.Set();
            _listener.Stop();
            _listener.Close();
        }
    }
}
