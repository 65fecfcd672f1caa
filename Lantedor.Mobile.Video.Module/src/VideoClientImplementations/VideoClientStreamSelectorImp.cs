/*
 * Chooses which camera stream a video player should request, H.264 or MJPEG and which stream
 * usage, and asks for video clients by publishing build and kill requests through the event
 * aggregator. SetVideoSource records the camera and clears cached streams. LoadVideoSourceAsync
 * then fetches the camera entity and its compressions, selects a stream through UpdateStreamToUse
 * and GetFirstAvailableStreamUsage, and publishes the first build request. The base class
 * callbacks attach data handlers to each built client. An H.264 reception delay above the
 * threshold starts a fallback to a lower-bitrate stream, then to MJPEG, and otherwise stops the
 * stream for good. The _playerId parameters and a set of flags are shared by all these paths, and
 * the flags decide in RequestVideoClientBuild whether a request is actually published.
 */
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using Lantedor.Mobile.Client.Video;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Helpers;
using Lantedor.Mobile.Core.Medias;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Video.BroadcastEvents;
using Lantedor.Mobile.Video.Data;
using Lantedor.Mobile.Video.Extensions;
using Lantedor.Mobile.Video.Helpers;
using Lantedor.Mobile.Video.Interfaces;
using Lantedor.Media.Gateway.Client;
using Lantedor.Media.Gateway.Client.Args;
using Lantedor.Media.Gateway.Client.Common;
using Lantedor.Media.Gateway.Client.Interfaces;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.UI.Video;
using Lantedor.Sdk.Rest.Client;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Video.VideoClientImplementations;

internal class VideoClientStreamSelectorImp : VideoClientImpBase, IVideoClientStreamSelectorImp
{
    /// <summary>
    /// Limits the camera entity fetch to the identifier and the two federation properties that
    /// stream selection reads.
    /// </summary>
    private readonly string[] _cameraFields =
    {
        nameof(ICameraEntity.Id),
        nameof(ICameraEntity.IsFederated),
        nameof(ICameraEntity.FederationStreamUsage)
    };

    /// <summary>
    /// Compared with the transport's ReceptionDelay in OnH264DataReceived: a delay of 5001 ms
    /// starts the lower-bitrate fallback, while exactly 5000 ms does not.
    /// </summary>
    private const int H264ReceptionDelayThresholdInMs = 5000;

    /// <summary>
    /// Filled by GetAvailableCameraStreamUsagesAsync. When both this list and the MJPEG list are
    /// empty, LoadVideoSourceAsync treats the streams as not fetched yet.
    /// </summary>
    private readonly IList<VideoMetadata> _availableH264Streams = new List<VideoMetadata>();
    private readonly IList<VideoMetadata> _availableMjpegStreams = new List<VideoMetadata>();
    /// <summary>
    /// Keys are VideoMetadata values, so two compressions with equal values share one key; the
    /// later TryAdd fails and the first stream's usages are kept.
    /// </summary>
    private readonly ConcurrentDictionary<VideoMetadata, IList<VideoStreamUsage>> _videoMetadataToStreamUsageMapping = new();

    private readonly ILogger _logger;
    private readonly IWorkspaceSecurityCenterClient _scClient;
    private readonly IConnectivityService _connectivityService;
    private readonly ISupportedVideoStreamService _supportedVideoStreamService;
    private readonly IExecutionScopeService _executionScopeService;

    /// <summary>
    /// Carries camera, quality, stream usage and frame rate; it is published as BuildParameters
    /// with every build request.
    /// </summary>
    private PlayerId _playerId;
    private ICameraEntity? _cameraEntity;

    /// <summary>
    /// Starts true so a build is not refused before the first load has computed the real value.
    /// </summary>
    private bool _hasValidStreamFormat = true;
    /// <summary>
    /// Set only by StopStreamBecauseOfTimeDrift and never cleared here, so once set it refuses
    /// every later RequestVideoClientBuild.
    /// </summary>
    private bool _isTimeDriftingAndCantFindLowerBitrateStream;

    /// <summary>
    /// Set by LoadVideoSourceAsync and consumed in SubscribeToVideoClient, so VideoSourceLoaded is
    /// raised once per load.
    /// </summary>
    private bool _isRequestingForANewVideoSource;
    /// <summary>
    /// Allows one rebuild per task exception until a newly built client subscribes and resets it.
    /// </summary>
    private bool _videoClientBuildRequestedForTaskException;
    /// <summary>
    /// True from SetVideoSource until LoadVideoSourceAsync completes; RequestVideoClientBuild
    /// refuses to publish while it is set.
    /// </summary>
    private bool _shouldLoadVideo;
    private bool _isVideoSourceReleased;
    /// <summary>
    /// Set when a build request is published and cleared only in VideoBuildCompleted, so at most
    /// one request is in flight.
    /// </summary>
    private bool _isRequestingForAVideoClient;
    private VideoMetadata? _currentStream;
    private Guid _videoSourceId;

    public VideoStreamSelectionStrategy VideoStreamSelectionStrategy { get; set; }

    public bool HasValidStreamFormat
    {
        get => _hasValidStreamFormat;
        private set
        {
            // Raises HasValidStreamFormatChanged only when the value actually changes.
            if (_hasValidStreamFormat == value) return;
            _hasValidStreamFormat = value;
            HasValidStreamFormatChanged?.Invoke(this, _hasValidStreamFormat);
        }
    }

    public VideoMetadata? CurrentStreamMetadata
    {
        get => _currentStream;
        private set
        {
            // Unlike HasValidStreamFormat, this raises the event on every assignment, even with
            // the same value.
            _currentStream = value;
            CurrentStreamMetadataChanged?.Invoke(this, _currentStream);
        }
    }

    public Guid VideoSourceId
    {
        get => _videoSourceId;
        private set => _videoSourceId = value;
    }

    public event EventHandler<bool>? HasValidStreamFormatChanged;
    public event EventHandler<VideoMetadata?>? CurrentStreamMetadataChanged;

    public event EventHandler? AutomaticStreamSelectionUnavailable;
    public event EventHandler<VideoFeedStartSourceError>? StartSourceExceptionThrown;
    public event EventHandler<Guid>? VideoSourceLoaded;

    public VideoClientStreamSelectorImp(IWorkspaceSecurityCenterClient scClient,
        IConnectivityService connectivityService, IEventAggregator eventAggregator,
        ISupportedVideoStreamService supportedVideoStreamService, IExecutionScopeService executionScopeService, ILogger<VideoClientStreamSelectorImp> logger) : base(eventAggregator)
    {
        _scClient = scClient;
        _connectivityService = connectivityService;
        _supportedVideoStreamService = supportedVideoStreamService;
        _executionScopeService = executionScopeService;
        _logger = logger;
    }

    #region Dispose

    /// <summary>
    /// Detaches OnConnectivityModified before the connectivity service is disposed, then lets the
    /// base class dispose.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            _executionScopeService.Dispose();
            _connectivityService.ConnectivityModified -= OnConnectivityModified;
            _connectivityService.Dispose();
            _supportedVideoStreamService?.Dispose();
        }

        base.Dispose(disposing);
    }
    #endregion

    public void SetVideoSource(Guid videoSourceId)
    {
        // An empty id, or the camera already set, changes nothing, so cached streams survive
        // repeated calls with the same camera.
        if (videoSourceId == Guid.Empty || _playerId.Camera == videoSourceId) return;

        _shouldLoadVideo = true;
        _playerId.Camera = videoSourceId;
        // Emptying both lists makes LoadVideoSourceAsync fetch the new camera's streams.
        _availableH264Streams.Clear();
        _availableMjpegStreams.Clear();
        _videoMetadataToStreamUsageMapping.Clear();
    }

    public void SetPrivacy(bool isPrivacyProtected)
    {
        VideoClient?.SetIsPrivacyProtected(isPrivacyProtected);
    }
    /// <summary>
    /// Each cancellation check returns with _shouldLoadVideo still true, so a later call repeats
    /// the whole load.
    /// </summary>
    public async Task LoadVideoSourceAsync(CancellationToken cancellationToken = default)
    {
        if (!_shouldLoadVideo) return;

        // Supported formats are initialized lazily, on the first load that finds the list empty.
        if (_supportedVideoStreamService.SupportedVideoFormats.Count == 0)
        {
            await _supportedVideoStreamService.InitializeAsync();
        }

        if (cancellationToken.IsCancellationRequested) return;

        // The cached entity is reused while its id matches the selected camera.
        if (_cameraEntity?.Id != _playerId.Camera)
        {
            _cameraEntity = await _scClient.GetEntityAsync<ICameraEntity>(_playerId.Camera, cancellationToken, _cameraFields);
        }

        if (cancellationToken.IsCancellationRequested) return;

        // Stream lists are fetched only when both are empty. A camera change made through
        // SetVideoSource clears the previous camera's lists.
        if (_availableH264Streams.Count == 0 && _availableMjpegStreams.Count == 0)
        {
            await GetAvailableCameraStreamUsagesAsync(_cameraEntity, cancellationToken);
        }

        if (cancellationToken.IsCancellationRequested) return;

        // Cleared before RequestVideoClientBuild, which refuses to publish while this flag is
        // true.
        _shouldLoadVideo = false;

        // A found stream, a federated camera or MJPEG support keeps the format valid even when
        // UpdateStreamToUse reports no change. Its result is only "usage changed", not "stream found".
        HasValidStreamFormat = UpdateStreamToUse() || CurrentStreamMetadata != null || _cameraEntity!.IsFederated
                               || _supportedVideoStreamService.IsFormatSupported(VideoCompression.MJPEG);

        if (HasValidStreamFormat)
        {
            // Connectivity changes recompute the stream only when a usable format was found.
            _connectivityService.ConnectivityModified += OnConnectivityModified;
        }

        // Marks the coming build as one for a new source, so the subscribing client raises
        // VideoSourceLoaded.
        _isRequestingForANewVideoSource = true;
        RequestVideoClientBuild();
    }

    public void RequestAccessToVideoSource()
    {
        // RequestAccessToVideoSource and ReleaseVideoSource toggle _isVideoSourceReleased; a
        // repeated call in the same direction does nothing.
        if (!_isVideoSourceReleased) return;

        _isVideoSourceReleased = false;
        RequestVideoClientBuild();
    }

    public void ReleaseVideoSource()
    {
        if (_isVideoSourceReleased) return;

        _isVideoSourceReleased = true;
        // Publishes a non-immediate kill request for the current client. Builds stay refused until
        // access is requested again.
        InternalVideoSourceRelease();
    }

    public void SelectStreamBasedOn(VideoStreamSelectionStrategy? videoStreamSelectionStrategy = null,
        double? maxFrameRate = null)
    {
        var needUpdate = false;
        // Before LoadVideoSourceAsync has set the camera entity, the strategy and frame rate are
        // only stored and no rebuild is requested.
        var withDataInfo = _cameraEntity != null;

        if (videoStreamSelectionStrategy != null)
        {
            VideoStreamSelectionStrategy = videoStreamSelectionStrategy.Value;
            if (withDataInfo)
            {
                // needUpdate is still false here, so UpdateStreamToUse always runs when a strategy
                // is given.
                needUpdate = needUpdate || UpdateStreamToUse();
            }
        }

        if (maxFrameRate != null)
        {
            if (withDataInfo)
            {
                // A frame rate change forces a rebuild only for an MJPEG stream: for example, 15
                // changed to 10 rebuilds when the current stream is MJPEG, but is only stored when
                // it is H264.
                needUpdate = needUpdate ||
                             _playerId.FrameRate != maxFrameRate.Value &&
                             _currentStream?.VideoCompression == VideoCompression.MJPEG;
            }

            _playerId.FrameRate = maxFrameRate.Value;
        }

        if (needUpdate)
        {
            RequestVideoClientBuild();
        }
    }

    /// <summary>
    /// Based on the network mode (Wifi/Cellular), update the wanted stream and streamUsage in order to comply
    /// to the high quality settings established for each modes by the user
    /// </summary>
    private bool UpdateStreamToUse()
    {
        // Wi-Fi uses the service's Wi-Fi quality limit and any other network uses the cellular
        // one.
        var videoQuality = _connectivityService.IsWifi
            ? _supportedVideoStreamService.WifiHighestVideoQuality
            : _supportedVideoStreamService.CellularHighestVideoQuality;

        _playerId.Quality = videoQuality;

        // This call also sets CurrentStreamMetadata, except for federated cameras.
        var defaultVideoStreamUsage = GetFirstAvailableStreamUsage();

        var needUpdate = false;

        // With no usage found, the previous StreamUsage is kept and false is returned.
        if (defaultVideoStreamUsage != null)
        {
            needUpdate = _playerId.StreamUsage != defaultVideoStreamUsage.Value.ToMediaStreamUsage();
            _playerId.StreamUsage = defaultVideoStreamUsage.Value.ToMediaStreamUsage();
        }

        return needUpdate;
    }

    private async Task GetAvailableCameraStreamUsagesAsync(ICameraEntity cameraEntity, CancellationToken cancellationToken)
    {
        // Federated cameras fetch nothing; their lists stay empty and selection uses the camera's
        // FederationStreamUsage.
        if (cameraEntity.IsFederated)
        {
            return;
        }

        var streams = await cameraEntity.GetStreamsAsync();
        var streamIds = streams.Select(item => item.Id);

        // The lists are emptied before the cancellation checks, so a cancelled refetch leaves them
        // empty or partly filled.
        _availableH264Streams.Clear();
        _availableMjpegStreams.Clear();
        _videoMetadataToStreamUsageMapping.Clear();

        if (cancellationToken.IsCancellationRequested) return;

        var streamEntities = await _scClient.GetEntitiesAsync<IStreamEntity>(ids: streamIds.ToList(), token: cancellationToken, nameof(IEntity.Id));

        if (cancellationToken.IsCancellationRequested) return;

        foreach (var streamEntity in streamEntities)
        {
            try
            {
                var compressionConfigs = await streamEntity.GetCompressionsAsync();
                // Cancellation stops the loop and keeps the streams added so far.
                if (cancellationToken.IsCancellationRequested) break;

                var streamUsageInfo = streams.FirstOrDefault(stream => stream.Id == streamEntity.Id);

                IList<VideoStreamUsage> videoStreamUsages = new List<VideoStreamUsage>();
                if (streamUsageInfo != null)
                {
                    // StreamUsage is a comma-separated string. Empty entries are skipped and
                    // duplicates dropped, so "A,,A,B" yields two usages.
                    var usages = streamUsageInfo.StreamUsage.Split(',');

                    foreach (var streamUsage in usages.Where(streamUsage => !string.IsNullOrEmpty(streamUsage)))
                    {
                        var usageToAdd = VideoStreamUsageConvert.From(streamUsage);
                        if (!videoStreamUsages.Contains(usageToAdd))
                        {
                            videoStreamUsages.Add(usageToAdd);
                        }
                    }
                }

                // A stream without usages adds no candidates, because selection maps every
                // candidate back to a usage.
                if (videoStreamUsages.Count == 0)
                {
                    continue;
                }

                // A compression is labelled H264 only if the device supports H264 and the
                // algorithm string equals the enum name; every other case is labelled MJPEG.
                // Missing resolution or frame rate values fall back to the fixed numbers below.
                var compressionsToAdd = compressionConfigs.Select(compression =>
                {
                    var videoCompression = VideoCompression.MJPEG;

                    if (_supportedVideoStreamService.IsFormatSupported(VideoCompression.H264))
                    {
                        videoCompression = compression.VideoCompressionAlgorithm == VideoCompression.H264.ToString()
                            ? VideoCompression.H264
                            : VideoCompression.MJPEG;
                    }

                    return new VideoMetadata()
                    {
                        VideoCompression = videoCompression,
                        ResolutionHeight = compression.ResolutionY != null ? compression.ResolutionY.Value : 1920,
                        ResolutionWidth = compression.ResolutionX != null ? compression.ResolutionX.Value : 1080,
                        FrameRate = compression.FrameRate != null ? compression.FrameRate.Value : 30
                    };
                }).ToList();

                // An MJPEG entry enters its list only if MJPEG is supported, but the mapping is
                // added in every case; GetFirstAvailableStreamUsage checks format support again
                // when it scans the mapping.
                compressionsToAdd.ForEach(compression =>
                {
                    if (compression.VideoCompression == VideoCompression.H264 && _supportedVideoStreamService.IsFormatSupported(VideoCompression.H264))
                    {
                        _availableH264Streams.Add(compression);
                    }
                    else if (compression.VideoCompression == VideoCompression.MJPEG && _supportedVideoStreamService.IsFormatSupported(VideoCompression.MJPEG))
                    {
                        _availableMjpegStreams.Add(compression);
                    }

                    if (!_videoMetadataToStreamUsageMapping.TryAdd(compression, videoStreamUsages))
                    {
                        _logger.LogDebug("Fail to map video stream usage to H264 or MJPEG. Video:{playerId}",
                            _playerId);
                    }
                });
            }
            catch (Exception exc)
            {
                // A failure on one stream is logged and the loop continues with the next stream.
                _logger.LogWarning(exc, "Exception while getting the available stream usage for Video : {playerId}", _playerId);
            }
        }
    }

    private VideoStreamUsage? GetFirstAvailableStreamUsage()
    {
        // Federated cameras return their configured usage and leave CurrentStreamMetadata
        // untouched.
        if (_cameraEntity!.IsFederated)
        {
            return VideoStreamUsageConvert.From(_cameraEntity.FederationStreamUsage);
        }

        var defaultVideoStreamUsage = _connectivityService.IsWifi
            ? _supportedVideoStreamService.DefaultWiFiVideoStreamUsage
            : _supportedVideoStreamService.DefaultCellularVideoStreamUsage;

        VideoMetadata? firstVideoMetadataWithDefaultStreamUsage = default;
        Func<IList<VideoMetadata>, VideoMetadata, bool>? filterFunc = default;

        // For a default usage other than Performance or Quality, and no Lowest strategy, the first
        // mapped stream with that usage and a supported compression wins. ConcurrentDictionary
        // enumeration order is unspecified, so "first" is whichever entry it yields.
        if (defaultVideoStreamUsage is not (VideoStreamUsage.Performance or VideoStreamUsage.Quality) &&
            VideoStreamSelectionStrategy != VideoStreamSelectionStrategy.Lowest)
        {
            var foundVideoMetadataWithDefaultStreamUsage = false;

            foreach (var (metadata, videoStreamUsages) in _videoMetadataToStreamUsageMapping)
            {
                if (videoStreamUsages.Contains(defaultVideoStreamUsage) &&
                    _supportedVideoStreamService.IsFormatSupported(metadata.VideoCompression))
                {
                    firstVideoMetadataWithDefaultStreamUsage = metadata;
                    foundVideoMetadataWithDefaultStreamUsage = true;
                    break;
                }
            }

            if (foundVideoMetadataWithDefaultStreamUsage)
            {
                CurrentStreamMetadata = firstVideoMetadataWithDefaultStreamUsage;
                return defaultVideoStreamUsage;
            }
        }

        // Otherwise selection goes by bitrate: the lowest for Performance or Lowest, the highest
        // otherwise. For bitrates 500, 2000 and 1200, Lowest picks 500 and otherwise 2000; ties
        // keep list order.
        if (defaultVideoStreamUsage == VideoStreamUsage.Performance ||
            VideoStreamSelectionStrategy == VideoStreamSelectionStrategy.Lowest)
        {
            filterFunc = (metaDataList, metaData) =>
                metaData.BitRate == metaDataList.Min(stream => stream.BitRate);
        }
        else
        {
            filterFunc = (metaDataList, metaData) =>
                metaData.BitRate == metaDataList.Max(stream => stream.BitRate);
        }

        if (_availableH264Streams.Count > 0)
        {
            firstVideoMetadataWithDefaultStreamUsage = _availableH264Streams
                .FirstOrDefault(stream => filterFunc(_availableH264Streams, stream));
        }

        // MJPEG is considered only when no H264 candidate was chosen.
        if (firstVideoMetadataWithDefaultStreamUsage == null && _availableMjpegStreams.Count > 0)
        {
            firstVideoMetadataWithDefaultStreamUsage = _availableMjpegStreams.DefaultIfEmpty(_availableMjpegStreams.First())
                .FirstOrDefault(stream => filterFunc(_availableMjpegStreams, stream));
        }

        CurrentStreamMetadata = firstVideoMetadataWithDefaultStreamUsage;

        // Returns the first usage mapped to the selected stream, or null when nothing was selected
        // or the stream has no mapping.
        return CurrentStreamMetadata == null ? null :
            _videoMetadataToStreamUsageMapping.TryGetValue(CurrentStreamMetadata.Value, out var streamUsages) ?
            streamUsages.First() : null;
    }

    private async Task GetLowerBitrateStream()
    {
        // The refetch runs inside an execution scope. If the scope has ended, the method returns
        // without acting and without logging errors.
        using var scope = _executionScopeService.BeginScope();

        try
        {
            await GetAvailableCameraStreamUsagesAsync(_cameraEntity, scope.CancellationToken);

            if (scope.HasEnded)
            {
                return;
            }
        }
        catch (Exception e)
        {
            if (!scope.HasEnded)
            {
                _logger.LogError(e, "Exception while getting the available camera stream usages");
                StopStreamBecauseOfTimeDrift();
            }

            return;
        }

        // With a descending order, the first stream below the current bitrate is the highest lower
        // one: for a current 2000 and H264 bitrates 3000, 1500 and 800, it picks 1500.
        var orderedH264 = _availableH264Streams.OrderByDescending(stream => stream.BitRate);
        var orderedMJPEG = _availableMjpegStreams.OrderByDescending(stream => stream.BitRate);

        VideoMetadata? lowerBitRateStream = default;

        // Only an H264 stream has a lower-bitrate search; for MJPEG or no stream,
        // lowerBitRateStream stays null.
        if (_currentStream != null && _currentStream.Value.VideoCompression == VideoCompression.H264)
        {
            var lowerH264Stream =
                orderedH264.FirstOrDefault(stream => stream.BitRate < _currentStream.Value.BitRate);
            // VideoMetadata is a value type, so FirstOrDefault yields a default instance when no
            // lower stream exists. A compression of Unknown marks that "not found" case.
            if (lowerH264Stream.VideoCompression != VideoCompression.Unknown)
            {
                lowerBitRateStream = lowerH264Stream;
            }

            if (lowerBitRateStream == null && _currentStream != null && _availableMjpegStreams.Count > 0 ||
                lowerBitRateStream != null && lowerBitRateStream.Value.BitRate >= _currentStream.Value.BitRate)
            {
                // LastOrDefault on the descending MJPEG order yields the lowest-bitrate MJPEG
                // stream.
                var mjpegStream = orderedMJPEG.LastOrDefault();
                if (mjpegStream.VideoCompression != VideoCompression.Unknown)
                {
                    lowerBitRateStream = mjpegStream;
                }
            }
        }

        if (lowerBitRateStream != null)
        {
            CurrentStreamMetadata = lowerBitRateStream;

            // _currentStream already holds the newly chosen stream here, so its own usages are
            // looked up. A stream with no mapping falls through to StopStreamBecauseOfTimeDrift.
            if (_videoMetadataToStreamUsageMapping.TryGetValue(_currentStream!.Value, out var currentStreamUsages))
            {
                var streamUsage = currentStreamUsages.First();
                _playerId.StreamUsage = streamUsage.ToMediaStreamUsage();
                RequestVideoClientBuild();
                return;
            }
        }
        else if (_supportedVideoStreamService.IsFormatSupported(VideoCompression.MJPEG))
        {
            // With no lower stream, the client is rebuilt with MJPEG as the only offered format,
            // and only if MJPEG is supported.
            RequestVideoClientBuild(true);
            return;
        }

        StopStreamBecauseOfTimeDrift();
    }

    private void StopStreamBecauseOfTimeDrift()
    {
        // This flag refuses every later build, so the kill below ends the stream for this
        // instance.
        _isTimeDriftingAndCantFindLowerBitrateStream = true;
        AutomaticStreamSelectionUnavailable?.Invoke(this, EventArgs.Empty);
        InternalVideoSourceRelease(true);
    }

    private void InternalVideoSourceRelease(bool releaseImmediately = false, [CallerMemberName] string? callerName = null)
    {
        _logger.LogDebug("VideoClient Release from {callerName}, Video : {playerId}", callerName, _playerId);

        // Publishes a kill request for the current VideoClient; callerName records in the log
        // which path asked for it.
        EventAggregator.GetEvent<VideoClientKillRequestEvent>().Publish(
            new VideoClientKillRequestPayload()
                { VideoClient = VideoClient, KillImmediately = releaseImmediately }, false);
    }

    private void RequestVideoClientBuild(bool forceMJPEG = false, [CallerMemberName] string? callerName = null)
    {
        // Each guard silently drops the request: disposal, a request in flight, a pending load, a
        // released source, no camera, time drift, or forced MJPEG without MJPEG support.
        if (IsDisposed || _isRequestingForAVideoClient || _shouldLoadVideo || _isVideoSourceReleased
            || _playerId.Camera == Guid.Empty || _isTimeDriftingAndCantFindLowerBitrateStream
            || (forceMJPEG && !_supportedVideoStreamService.IsFormatSupported(VideoCompression.MJPEG))) return;

        _logger.LogDebug("VideoClient build request from {callerName}, Video : {playerId}", callerName, _playerId);

        // This check comes after the debug log, so refused requests for an invalid format are
        // still logged as build requests.
        if (!HasValidStreamFormat)
        {
            _logger.LogDebug("No video compression is supported for the camera with the current Role Configuration. Video : {playerId}", _playerId);
            return;
        }

        // Set before publishing, so further requests are dropped until VideoBuildCompleted clears
        // it.
        _isRequestingForAVideoClient = true;
        // Forcing MJPEG narrows the formats offered to the builder to MJPEG only.
        var supportedFormats = forceMJPEG
            ? new List<VideoCompression>() { VideoCompression.MJPEG }
            : _supportedVideoStreamService.SupportedVideoFormats;

        EventAggregator.GetEvent<VideoClientBuildRequestEvent>().Publish(new VideoClientBuildRequestPayload()
        {
            ContextId = VideoFeedContextId,
            BuildParameters = _playerId,
            SupportedFormats = supportedFormats
        }, false);
    }

    protected override void UnsubscribeFromVideoClient(IVideoClient? videoClient)
    {
        // Detaches both data handlers, then publishes a non-immediate kill for the current client.
        base.UnsubscribeFromVideoClient(videoClient);

        videoClient!.RawH264Received -= OnH264DataReceived;
        videoClient.FrameReceived -= OnMJPEGDataReceived;
        InternalVideoSourceRelease();
    }

    protected override void OnVideoClientBuildError(Exception? buildException)
    {
        base.OnVideoClientBuildError(buildException);

        VideoFeedStartSourceError startSourceError;
        try
        {
            // Reads the third whitespace-separated word of the message, uppercased and without a
            // trailing comma: "Request failed Forbidden, ..." maps to FORBIDDEN. A null exception
            // or message gives NONE, and a message of fewer than three words throws, which the
            // catch maps to UNKNOWN.
            startSourceError = (buildException?.Message?.Split()[2]?.ToUpper().TrimEnd(',') ?? "NONE") switch
            {
                "NONE" => VideoFeedStartSourceError.NONE,
                "FORBIDDEN" => VideoFeedStartSourceError.FORBIDDEN,
                "NOTFOUND" => VideoFeedStartSourceError.NOT_FOUND,
                "SERVERERROR" => VideoFeedStartSourceError.SERVER_ERROR,
                _ => VideoFeedStartSourceError.UNKNOWN
            };
        }
        catch
        {
            startSourceError = VideoFeedStartSourceError.UNKNOWN;
        }
        _logger.LogError(buildException, "Error when building video client");

        StartSourceExceptionThrown?.Invoke(this, startSourceError);
    }

    protected override void SubscribeToVideoClient(IVideoClient videoClient)
    {
        base.SubscribeToVideoClient(videoClient);

        // Each new client gets both handlers. The MJPEG handler removes itself after the first
        // frame, and the H264 handler removes itself when a delay starts the fallback.
        videoClient.RawH264Received += OnH264DataReceived;
        videoClient.FrameReceived += OnMJPEGDataReceived;
        if (_isRequestingForANewVideoSource)
        {
            _isRequestingForANewVideoSource = false;
            VideoSourceId = videoClient.CameraId;
            VideoSourceLoaded?.Invoke(this, videoClient.CameraId);
        }

        // A freshly subscribed client re-arms the one-rebuild allowance in
        // OnVideoClientTaskException.
        _videoClientBuildRequestedForTaskException = false;
    }

    protected override void VideoBuildCompleted(IVideoClient videoClient)
    {
        base.VideoBuildCompleted(videoClient);
        // Clearing the flag lets the next RequestVideoClientBuild publish.
        _isRequestingForAVideoClient = false;
    }

    protected override void VideoClientTeardown(IVideoClient? videoClient)
    {
        base.VideoClientTeardown(videoClient);
        // Asks for a replacement after every teardown; the guards in RequestVideoClientBuild
        // decide, for example after a release or time drift, whether one is published.
        RequestVideoClientBuild();
    }

    protected override void OnVideoClientTaskException(object sender, Exception taskException)
    {
        base.OnVideoClientTaskException(sender, taskException);

        // Cancellations never rebuild, and only the first other exception before the next
        // subscription does.
        if (taskException is OperationCanceledException || _videoClientBuildRequestedForTaskException) return;
        _videoClientBuildRequestedForTaskException = true;
        RequestVideoClientBuild();
    }

    #region Event Callback

    private void OnConnectivityModified(object? sender, ConnectivityModifiedEventArgs connectivityModifiedArgs)
    {
        // Recomputes quality, stream and usage without requesting a build; the new parameters
        // apply to the next build.
        UpdateStreamToUse();
    }

    private void OnMJPEGDataReceived(object? sender, FrameEventArgs frameArgs)
    {
        // Support is checked on the first MJPEG frame; without support, the format is marked
        // invalid and the client is killed immediately.
        if (!_supportedVideoStreamService.IsFormatSupported(VideoCompression.MJPEG))
        {
            HasValidStreamFormat = false;
            InternalVideoSourceRelease(true);
        }

        if (VideoClient != null)
        {
            // Detaches whether or not MJPEG is supported, so the check runs once per client.
            VideoClient.FrameReceived -= OnMJPEGDataReceived;
        }
    }

    private void OnH264DataReceived(object? sender, ReceiveRawH264Args e)
    {
        // Only a VideoClient whose transport is a MobileTransportClient reports a reception delay,
        // so other clients never start the fallback.
        if (VideoClient is VideoClient videoClient && videoClient.TransportClient is MobileTransportClient mobileTransportClient)
        {
            if (mobileTransportClient.ReceptionDelay > H264ReceptionDelayThresholdInMs)
            {
                // Detaching before the fallback starts means one lagging client starts it at most
                // once.
                VideoClient.RawH264Received -= OnH264DataReceived;
                // Runs without awaiting; a failure is logged and stops the stream unless the
                // instance was disposed meanwhile.
                GetLowerBitrateStream().OnException(exception =>
                {
                    if (!IsDisposed)
                    {
                        _logger.LogError(exception, "Error when getting lower bitrate stream");
                        StopStreamBecauseOfTimeDrift();
                    }
                }).FireAndForget();
            }
        }
    }
    #endregion
}
