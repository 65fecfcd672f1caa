/*
 * Caches video stream clients for camera players and shares them, and it is driven by
 * event-aggregator requests. A build request reuses a cached client whose player id matches and
 * whose format set is the same, or it sets up a new streamer. It then publishes a response
 * carrying the client or the exception. A kill request either destroys the client at once or
 * queues it. While logged off, a queued client keeps a release time, and a timer destroys those
 * idle past the keep-alive threshold. Every access to the client set happens under one single-slot
 * semaphore, and destruction runs after it is released, fire-and-forget.
 */
using Microsoft.Extensions.Logging;
using Lantedor.Media.Gateway.Client.Common;
using Lantedor.Media.Gateway.Client.Transport;
using Lantedor.Mobile.Client;
using Lantedor.Mobile.Client.Video;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Medias;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Environments;
using Lantedor.Mobile.Core.Services.FeatureFlags;
using Lantedor.Mobile.Interface;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.UI.Video;
using Lantedor.Mobile.Video.BroadcastEvents;
using Lantedor.Mobile.Video.Data;
using Lantedor.Mobile.Video.Extensions;
using Lantedor.Mobile.Video.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using Lantedor.Workspace;
using Lantedor.Media.Gateway.Client;
using Lantedor.Client;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using System.Threading;
using System.Timers;
using System.Threading.Tasks;
using Lantedor.Media.Gateway.Client.Interfaces;

namespace Lantedor.Mobile.Video.Services;

internal sealed class VideoClientService : IVideoClientService, IDisposable
{
    /// <summary>
    /// Ticks every 5000 ms. It starts disabled and is enabled only when a client is queued while
    /// logged off. The tick handler disables it again once the set is empty. Elapsed runs on a
    /// thread-pool thread, so the handler takes the semaphore like every other caller.
    /// </summary>
    private readonly System.Timers.Timer _clientReleaseTimer = new System.Timers.Timer(5000);
    private readonly IConnectivityService _connectivityService;
    private readonly IEventAggregator _eventAggregator;
    private readonly ILogger _logger;
    /// <summary>
    /// Every read and write of this set, including in Dispose, happens while _semaphore is held.
    /// </summary>
    private readonly HashSet<VideoClientInfo> _videoClients = new HashSet<VideoClientInfo>();
    private readonly VideoClientBuildRequestEvent _videoClientBuildRequestEvent;
    private readonly VideoClientKillRequestEvent _videoClientKillRequestEvent;
    /// <summary>
    /// Used as an async lock. SemaphoreSlim is not reentrant, so nothing that holds it may call
    /// ReleaseClientAsync or QueueClientForReleaseAsync, which take it again.
    /// </summary>
    private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);
    private readonly IPushStreamService _pushStreamService;

    private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;
    /// <summary>
    /// Applies only to clients released while logged off. With 5-second ticks, such a client is
    /// destroyed between roughly 30 and 35 seconds after its release.
    /// </summary>
    private readonly TimeSpan _videoKeepAliveThreshold = TimeSpan.FromSeconds(30);
    /// <summary>
    /// Decided once, here. It is true when the Horizon environment is active or the UseNewClient
    /// flag is enabled, and it picks the transport for every streamer built afterwards.
    /// </summary>
    private bool _shouldUseNewMobileClientTransport;

    public VideoClientService(
        IWorkspaceSecurityCenterClient client,
        IConnectivityService connectivityService,
        IEventAggregator eventAggregator,
        ILogger<VideoClientService> logger,
        IFeatureFlagService featureFlagService,
        IEnvironmentService environmentService,
        IPushStreamService pushStreamService)
    {
        _connectivityService = connectivityService;
        _logger = logger;
        _pushStreamService = pushStreamService;
        _clientReleaseTimer.Enabled = false;
        _clientReleaseTimer.Elapsed += OnClientReleaseTimerElapsed;
        _workspaceSecurityCenterClient = client;
        _shouldUseNewMobileClientTransport = environmentService.IsHorizonEnvironmentActive() || featureFlagService.IsFlagEnabled(FeatureFlags.UseNewClient);
        _eventAggregator = eventAggregator;
        _videoClientBuildRequestEvent = _eventAggregator.GetEvent<VideoClientBuildRequestEvent>();
        // The handlers read the fields assigned above, so the subscriptions come after them.
        _videoClientBuildRequestEvent.Subscribe(OnVideoClientBuildRequest);
        _videoClientKillRequestEvent = _eventAggregator.GetEvent<VideoClientKillRequestEvent>();
        _videoClientKillRequestEvent.Subscribe(OnVideoClientKillRequest);
    }

    /// <summary>
    /// Returns null, not an exception, when not logged on, and throws when the camera Guid is
    /// empty. For example, two requests with the same PlayerId and formats [A] get the same
    /// streamer. A second request with the same id but formats [A, B] fails the format check and
    /// gets a new streamer.
    /// </summary>
    private async Task<IVideoClient> GetClientAsync(PlayerId videoClientId, IList<VideoCompression> supportedFormats)
    {
        if (!_workspaceSecurityCenterClient.IsLoggedOn)
        {
            return null;
        }

        if (videoClientId.Camera == Guid.Empty)
        {
            throw new Exception($"cannot get video client for empty camera Guid");
        }

        var supportedFormatsString = string.Join(", ", supportedFormats);
        _logger.LogDebug("Getting Video Client with ID : {videoClientId} Supporting Formats : {supportedFormatsString}",
            videoClientId, supportedFormatsString);

        VideoStreamer client;
        try
        {
            await _semaphore.WaitAsync();

            var clientInfo =
                _videoClients.FirstOrDefault(x =>
                    x.Id.Equals(videoClientId) && x.HasEquivalentSupportedVideoFormats(supportedFormats));
            if (clientInfo == null)
            {
                // A request without a usage is built as Live.
                var usage = videoClientId.StreamUsage ?? StreamUsage.Live;
                var camera = videoClientId.Camera;
                var quality = videoClientId.Quality;
                var frameRate = videoClientId.FrameRate;

                // The `as` casts yield null when the security center client is not a MobileClient.
                ITransportClient transport = _shouldUseNewMobileClientTransport
                    ? new MobileTransportClient(_workspaceSecurityCenterClient as MobileClient, _pushStreamService)
                    : new WebRequestMobileTransportClient(_workspaceSecurityCenterClient as MobileClient);

                client = new VideoStreamer(transport, supportedFormats?.ToVideoFormats()?.ToList(), usage, quality);
                _logger.LogDebug("Building Video stream request Camera : {camera}, Usage : {usage}, Framerate : {frameRate}",
                    camera, usage, frameRate);
                // Only camera, usage and frame rate are given explicitly. The other arguments are
                // null or UseServerDefault.
                Lantedor.Media.Gateway.Client.Common.Stream stream = client.BuildStreamRequest(camera, usage, null, null, null, null,
                    ConfigurationSource.UseServerDefault, frameRate, ConfigurationSource.UseServerDefault);
                _logger.LogDebug("Video stream request built successfully");

                // ExtraInfo values are strings: Wifi is bool.ToString ("True"/"False"), Quality is
                // the enum name, and Sharable is always "False".
                stream.ExtraInfo.Add("Wifi", _connectivityService.IsWifi.ToString());
                _logger.LogDebug("Set VideoWifiSupport to {isWifi}", _connectivityService.IsWifi);
                stream.ExtraInfo.Add("Quality", quality.ToString());
                _logger.LogDebug("Set VideoQuality to {quality}", quality);
                stream.ExtraInfo.Add("Sharable", false.ToString());

                // Setup is awaited before the entry is created and cached. If it fails, nothing is
                // added to the set, and the exception reaches OnVideoClientBuildRequest, which
                // reports it.
                await client.SetupAsync(stream);

                // The callback goes through ReleaseClientAsync, which takes the semaphore itself.
                // It runs later, from the streamer's teardown event, not inside this locked block.
                clientInfo = new VideoClientInfo(client, camera, usage, quality, frameRate)
                {
                    TeardownCallback = async () => await ReleaseClientAsync(client)
                };

                _logger.LogDebug("Client successfully setup with video stream");

                _videoClients.Add(clientInfo);
                client.EnableAutomaticReconnection = false;
                _logger.LogDebug("New Video Client Session with Id : {videoClientId}", videoClientId);
            }
            else
            {
                client = clientInfo.Client;
                _logger.LogDebug("Old Video Client reused for Id : {videoClientId}", videoClientId);
            }

            // Clearing the release time here means a reused client that was queued while logged
            // off is no longer picked by the timer.
            clientInfo.Activate();
            return client;
        }
        finally
        {
            _semaphore.Release();
        }
    }

    /// <summary>
    /// Clients not found in the set are ignored. A client queued while logged off can be revived by
    /// a later build request with the same id, since the lookup does not check ReleaseTime.
    /// </summary>
    private async Task QueueClientForReleaseAsync(IVideoClient client)
    {
        bool destroyClient = false;
        VideoClientInfo clientInfo = null;

        await _semaphore.WaitAsync();
        try
        {
            clientInfo = _videoClients.FirstOrDefault(x => x.Client.Equals(client));
            if (clientInfo != null)
            {
                _logger.LogDebug("Queue Video Client for release with Id : {videoClientId}", clientInfo.Id);
                // When logged off, the client stays cached with a release time and the
                // timer decides its fate. In any other state, it is removed now and destroyed
                // below.
                if (_workspaceSecurityCenterClient.CurrentLogonState == Lantedor.Sdk.Rest.Client.Client.Args.LogonState.LoggedOff)
                {
                    clientInfo.Release();
                    _clientReleaseTimer.Enabled = true;
                }
                else
                {
                    destroyClient = true;
                    _videoClients.Remove(clientInfo);
                }
            }
        }
        finally
        {
            _semaphore.Release();
        }

        if (destroyClient)
        {
            // Runs after the semaphore is released and is not awaited. Failures are only logged,
            // so the kill handler returns before the stream has stopped.
            DestroyClientAsync(clientInfo)
                .OnException((exc) => _logger.LogWarning(exc, "Exception while destroying video clients on QueueClientForRelease"))
                .FireAndForget();
            return;            
        }
    }

    /// <summary>
    /// Serves immediate kills and server teardowns. The client is removed before it is destroyed,
    /// and a second call for the same client finds nothing and does nothing.
    /// </summary>
    private async Task ReleaseClientAsync(IVideoClient client)
    {
        VideoClientInfo clientInfo = null;

        await _semaphore.WaitAsync();
        try
        {
            clientInfo = _videoClients.FirstOrDefault(x => x.Client.Equals(client));
            if (clientInfo != null)
            {
                _videoClients.Remove(clientInfo);
            }
        }
        finally
        {
            _semaphore.Release();
        }
        
        if (clientInfo != null)
        {
            DestroyClientAsync(clientInfo)
                .OnException((exc) => _logger.LogWarning(exc, "Exception while destroying video clients on ReleaseClient"))
                .FireAndForget();
            return;            
        }
    }

    /// <summary>
    /// Does not touch _videoClients, so callers remove the entry first. Release stamps ReleaseTime
    /// before stopping; the entry is already out of the set by then.
    /// </summary>
    private async Task DestroyClientAsync(VideoClientInfo clientInfo)
    {
        _logger.LogDebug("Destroying Video Client with Id : {videoClientId}", clientInfo?.Id);

        clientInfo.Release();

        await clientInfo.Client.StopAsync().OnException((e) =>
        {
            _logger.LogWarning(e, "An exception occurred while stopping the player");
        });

        clientInfo.Client.Dispose();
    }

    /// <summary>
    /// Example: a client released at 10:00:00 and checked at 10:00:30 differs by exactly 30 s,
    /// which is not greater than the threshold, so it stays. The tick at 10:00:35 removes it. The
    /// timer keeps running while any client is cached, active ones included.
    /// </summary>
    private async void OnClientReleaseTimerElapsed(object sender, ElapsedEventArgs e)
    {
        var clientsToRemove = new List<VideoClientInfo>();
        try
        {
            await _semaphore.WaitAsync();

            clientsToRemove = _videoClients.Where(clientInfo =>
                clientInfo.ReleaseTime.HasValue &&
                DateTime.Now - clientInfo.ReleaseTime > _videoKeepAliveThreshold)
                .ToList();

            foreach (var clientInfo in clientsToRemove)
            {
                _videoClients.Remove(clientInfo);
            }

            if (!_videoClients.Any())
            {
                // Active clients keep the timer alive too. It stops only when no cached client
                // remains.
                _clientReleaseTimer.Enabled = false;
            }
        }
        finally
        {
            _semaphore.Release();
        }

        // The clients are destroyed concurrently after the lock is released. An empty list gives a
        // WhenAll that completes at once.
        IEnumerable<Task> destroyVideoClientTasks = clientsToRemove?.ToList().Select(DestroyClientAsync);
        Task.WhenAll(destroyVideoClientTasks)
            .OnException((exc) => _logger.LogWarning(exc, "Exception while destroying video clients on timer elapsed"))
            .FireAndForget();
    }

    /// <summary>
    /// Handled as async void, so completion is not reported to the publisher.
    /// </summary>
    private async void OnVideoClientKillRequest(VideoClientKillRequestPayload killRequestPayload)
    {
        // KillImmediately skips the keep-alive window. Otherwise the client goes through the queued
        // path.
        if (killRequestPayload.KillImmediately)
        {
            await ReleaseClientAsync(killRequestPayload.VideoClient);
        }
        else
        {
            await QueueClientForReleaseAsync(killRequestPayload.VideoClient);
        }
    }

    /// <summary>
    /// A response is always published. It holds the client on success, a null client with the
    /// exception on failure, or both null when not logged on. ContextId lets the requester match
    /// the response to its request.
    /// </summary>
    private async void OnVideoClientBuildRequest(VideoClientBuildRequestPayload buildRequestPayload)
    {
        IVideoClient client = null;
        Exception exception = null;

        try
        {
            client = await GetClientAsync(buildRequestPayload.BuildParameters, buildRequestPayload.SupportedFormats);
        }
        catch (Exception e)
        {
            exception = e;
            _logger.LogError(exception, "Error occured getting video client with Id : {videoClientId}", buildRequestPayload?.BuildParameters.Camera);
        }

        _eventAggregator.GetEvent<VideoClientBuiltResponseEvent>().Publish(new VideoClientBuiltResponsePayload()
        {
            VideoClient = client,
            ContextId = buildRequestPayload.ContextId,
            BuildException = exception
        });
    }

    /// <summary>
    /// The timer is detached and disposed first, so no new tick starts destroying clients during
    /// shutdown. Each cached client is then destroyed synchronously under the lock before the
    /// semaphore is disposed.
    /// </summary>
    public void Dispose()
    {
        if (_clientReleaseTimer != null)
        {
            _clientReleaseTimer.Elapsed -= OnClientReleaseTimerElapsed;
            _clientReleaseTimer.Dispose();
        }

        _videoClientBuildRequestEvent.Unsubscribe();
        _videoClientKillRequestEvent.Unsubscribe();
        ((IDisposable)_connectivityService).Dispose();

        try
        {
            _semaphore.Wait();
            foreach (var clientInfo in _videoClients)
            {
                // Blocks on each destruction in turn, so Dispose returns only after every cached
                // streamer has been stopped and disposed.
                DestroyClientAsync(clientInfo).GetAwaiter().GetResult();
            }
        }
        finally
        {
            _semaphore.Release();
        }

        _semaphore?.Dispose();
    }

    /// <summary>
    /// Pairs a cached streamer with its PlayerId and release state. A null ReleaseTime means active
    /// or torn down, and a value means released at that local time. Equality compares only Id.
    /// </summary>
    private sealed class VideoClientInfo : IEquatable<VideoClientInfo>
    {
        private readonly ILogger _logger;
        public Guid Camera { get; }
        public VideoStreamer Client { get; }
        public PlayerId Id { get; }
        public DateTime? ReleaseTime { get; private set; }
        public StreamUsage Usage { get; }

        /// <summary>
        /// Set in the object initializer right after construction, so a teardown before that point
        /// finds it null.
        /// </summary>
        internal Func<Task> TeardownCallback { get; init; }
        public VideoClientInfo(VideoStreamer client, Guid camera, StreamUsage usage, VideoQuality quality, double? frameRate = null)
        {
            // The logger comes from the static container, not from the constructor.
            _logger = InstanceResolver.Resolve<ILogger<VideoClientInfo>>();
            Client = client;
            Camera = camera;
            Usage = usage;
            Id = new PlayerId(camera, usage, quality, frameRate);

            // The handler unsubscribes itself, so only the first teardown runs the callback.
            client.TeardownReceived += OnClientTeardownReceived;
        }

        public void Activate()
        {
            ReleaseTime = null;
            _logger.LogDebug("VideoClient info activated with Id : {videoClientInfoId}", Id);
        }

        public bool Equals(VideoClientInfo other)
        {
            return other is not null && Id.Equals(other.Id);
        }

        /// <summary>
        /// Compares the formats as sets in both directions, ignoring order and duplicates. For
        /// example, requested [A, A] against the client's [A] leaves nothing over either way, so
        /// the result is true. Requested [A] against [A, B] leaves B over, so the result is false.
        /// </summary>
        public bool HasEquivalentSupportedVideoFormats(IEnumerable<VideoCompression> supportedVideoCompressions)
        {
            var supportedFormats = supportedVideoCompressions.ToVideoFormats();
            var clientSupportedFormats = Client.GetSupportedFormats();

            var areFormatsDifferent = clientSupportedFormats.Except(supportedFormats).Any() ||
                                      supportedFormats.Except(clientSupportedFormats).Any();
            return !areFormatsDifferent;
        }

        public void Release()
        {
            ReleaseTime = DateTime.Now;
            _logger.LogDebug("VideoClient info deactivated from release with Id : {videoClientInfoId}", Id);
        }

        private void OnClientTeardownReceived(object sender, EventArgs e)
        {
            Client.TeardownReceived -= OnClientTeardownReceived;
            // Clearing ReleaseTime keeps the timer from also picking this entry while the callback
            // removes and destroys it.
            ReleaseTime = null;
            _logger.LogDebug("VideoClient info deactivated from teardown with Id : {videoClientInfoId}", Id);
            TeardownCallback?.Invoke()
                .OnException((exc) => _logger.LogWarning(exc, "Error on video client teardown"))
                .FireAndForget();
        }
    }

    /// <summary>
    /// A VideoClient that records the quality and the converted usage, and exposes the base format
    /// list for the equivalence check.
    /// </summary>
    private sealed class VideoStreamer : VideoClient
    {
        public VideoStreamUsage StreamUsage { get; }
        public VideoQuality VideoQuality { get; }

        public VideoStreamer(ITransportClient client, List<SupportedVideoFormat> formats, StreamUsage usage, VideoQuality quality)
            : base(client, formats)
        {
            VideoQuality = quality;
            StreamUsage = usage.ToVideoStreamUsage();
        }
        public IEnumerable<SupportedVideoFormat> GetSupportedFormats() { return base.GetSupportedVideoFormats(); }
    }
}
