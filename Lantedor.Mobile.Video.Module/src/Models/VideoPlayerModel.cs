/*
 * Backs a video view: it holds the frame to display in VideoData, a sorted list of labelled stream
 * information entries, and whether a watermark should be drawn. Sources are attached through the
 * Set methods: a video stream supplies frames, a stream-info source and a stream selector supply
 * labelled values, and a time control drives the loading state and the watermark decision.
 * Attaching a stream or resuming starts a thumbnail fetch to show before real frames arrive, and
 * the first received frame cancels that fetch. OnPause detaches every handler and cancels a
 * pending fetch; OnResume attaches them again.
 */
using System.Collections.Concurrent;
using System.Reactive.Linq;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.UI.Video;
using Lantedor.Mobile.UI.Video.MJPEG;
using Lantedor.Mobile.Video.Interfaces;
using Lantedor.Mobile.Video.Interfaces.Models;
using Lantedor.Mobile.Video.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Interfaces;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Sdk.Rest.Client.Helpers;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.Video.Models;

public sealed class VideoPlayerModel : ModelBase, IVideoPlayerModel
{
    public IVideoData? VideoData
    {
        get => _videoData;
        private set => SetProperty(ref _videoData, value);
    }

    public bool IsLoading
    {
        // Reads true while no time control is attached.
        get => _videoTime?.IsLoading ?? true;
    }

    public bool ShowTripleWatermarkOnZoom
    {
        get => _videoWatermarkService.ShowTripleWatermarkOnZoom;
    }

    public bool ShowWatermark
    {
        get => _showWatermark;
        private set => SetProperty(ref _showWatermark, value);
    }

    public Guid? ThumbnailId
    {
        get => _thumbnailId;
        set => SetProperty(ref _thumbnailId, value);
    }

    public Guid? ThumbnailSourceId
    {
        get => _thumbnailSourceId;
        set => SetProperty(ref _thumbnailSourceId, value);
    }

    public ImageSource? WatermarkImage
    {
        get => _watermarkImage;
        private set => SetProperty(ref _watermarkImage, value);
    }

    public IList<IInformationItem> StreamInformations
    {
        get
        {
            // Built fresh on each read from the dictionary values ordered by display name; after
            // Dispose the dictionary is null and an empty list is returned.
            IEnumerable<IInformationItem> infoItems = _streamInfoDict?.Values!
                                                           .OrderBy(value => value.DisplayName) ??
                                                      Enumerable.Empty<IInformationItem>();

            return infoItems.ToList();
        }
    }

    public VideoPlayerModel(IThumbnailManager thumbnailManager,
                            IVideoWatermarkService videoWatermarkService,
                            IVideoSnapshotService videoSnapshotService,
                            ILogger<VideoPlayerModel> logger)
    {
        _thumbnailManager = thumbnailManager;
        _videoWatermarkService = videoWatermarkService;
        _videoSnapshotService = videoSnapshotService;
        _logger = logger;
    }

    public async Task ProcessSnapshot(byte[] snapshot)
    {
        // Null or empty input is logged and ignored; the watermark is applied only when the
        // service's ShowInSnapshot is set.
        if (snapshot == null || !snapshot.Any())
        {
            _logger.LogDebug("Invalid snapshot given to process");
            return;
        }

        try
        {
            var snapToSave = _videoWatermarkService.ShowInSnapshot ? _videoWatermarkService.ApplyWatermark(snapshot) : snapshot;
            await _videoSnapshotService.ProcessSnapshot(snapToSave);
        }
        catch (ArgumentException e)
        {
            _logger.LogError(e, "Unable to apply watermark or save to the phone");
        }
    }

    public void SetRenderedSize(Size size)
    {
        // Stored under its own label as width x height, for example 1280x720, and the watermark
        // image is rebuilt for the new size.
        AddOrUpdateStreamInformation(Resources.Resources.Resources.STE_LABEL_VIDEOINFO_RENDERRESOLUTION, $"{size.Width}x{size.Height}");
        WatermarkImage = _videoWatermarkService.CreateWatermark(size);
    }

    /// <summary>
    /// The old stream's handler is removed before replacing it; subscribing to the new one also
    /// starts a thumbnail fetch.
    /// </summary>
    public void SetStreamSource(IVideoStream videoStream)
    {
        UnsubscribeFromVideoStream();

        _videoStream = videoStream;

        SubscribeToVideoStream();
    }

    /// <summary>
    /// A non-null source only adds or updates entries, so entries it does not report stay; only a
    /// null source clears the whole list.
    /// </summary>
    public void SetStreamInfoSource(IVideoStreamInfo videoStreamInfo)
    {
        if (_videoStreamInfo != null)
        {
            _videoStreamInfo.InfoChanged -= OnVideoStreamInfoChanged;
        }

        _videoStreamInfo = videoStreamInfo;

        if (_videoStreamInfo != null)
        {
            _videoStreamInfo.InfoChanged += OnVideoStreamInfoChanged;

            foreach (var keyValuePair in _videoStreamInfo.GetAllInformations())
            {
                AddOrUpdateStreamInformation(keyValuePair.Key, keyValuePair.Value);
            }
        }
        else
        {
            ClearStreamInformation();
        }
    }

    /// <summary>
    /// Disposing the old subscriptions also ends the watermark pipeline bound to the previous
    /// control; IsLoading is raised because it reads from the new one.
    /// </summary>
    public void SetVideoTimeSource(IVideoTimeControl videoTime)
    {
        UnsubscribeFromVideoTimeControl();

        _videoTime = videoTime;

        SubscribeToVideoTimeControl();

        RaisePropertyChanged(nameof(IsLoading));
    }

    /// <summary>
    /// Subscribing applies the selector's current metadata at once, so the stream resolution entry
    /// appears without waiting for a change.
    /// </summary>
    public void SetStreamSelector(IVideoStreamSelector streamSelector)
    {
        UnsubscribeFromStreamSelector();

        _videoStreamSelector = streamSelector;

        SubscribeToStreamSelector();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // After this the dictionary is null, so later updates are logged and skipped and
            // StreamInformations returns an empty list.
            _videoStream = null;
            _videoTime = null;

            _streamInfoDict?.Clear();
            _streamInfoDict = null;
        }

        base.Dispose(disposing);
    }

    protected override void OnPause()
    {
        base.OnPause();

        UnsubscribeFromVideoStream();
        UnsubscribeFromStreamSelector();
        UnsubscribeFromVideoTimeControl();

        if (_videoStreamInfo != null)
        {
            _videoStreamInfo.InfoChanged -= OnVideoStreamInfoChanged;
        }

        _videoWatermarkService.ShowConditionsChanged -= OnVideoWatermarkShowConditionsChanged;

        // Cancels a thumbnail fetch still running when the view pauses.
        _tokenSource?.Cancel();
        _tokenSource?.Dispose();
        _tokenSource = null;
    }

    protected override void OnResume()
    {
        base.OnResume();

        SubscribeToVideoStream();
        SubscribeToStreamSelector();
        SubscribeToVideoTimeControl();

        // The watermark service handler is attached only here, so its condition changes reach the
        // model only after OnResume has run.
        _videoWatermarkService.ShowConditionsChanged += OnVideoWatermarkShowConditionsChanged;

        if (_videoStreamInfo != null)
        {
            _videoStreamInfo.InfoChanged += OnVideoStreamInfoChanged;
        }
    }

    public override void RaiseAllProperties()
    {
        base.RaiseAllProperties();
        RaisePropertyChanged(nameof(IsLoading));
        RaisePropertyChanged(nameof(ShowWatermark));
        RaisePropertyChanged(nameof(StreamInformations));
    }

    /// <summary>
    /// One labelled row of stream information; two items are equal when their display names match,
    /// and Value changes in place through Bindable so bound rows update.
    /// </summary>
    private class StreamInformationItem : Bindable, IInformationItem, IEquatable<IInformationItem>
    {
        public string DisplayName
        {
            get => _displayName;
            init => SetProperty(ref _displayName, value);
        }

        public string Value
        {
            get => this._value;
            set => SetProperty(ref _value, value);
        }

        public bool Equals(IInformationItem? other)
        {
            if (other is StreamInformationItem streamInformationItem)
            {
                return streamInformationItem.DisplayName == DisplayName;
            }

            return false;
        }

        private readonly string _displayName = string.Empty;
        private string _value = string.Empty;
    }

    private void AddOrUpdateStreamInformation(StreamInfoKey streamInfoKey, string value)
    {
        AddOrUpdateStreamInformation(ConvertStreamInfoKeyToDisplayName(streamInfoKey), value);
    }

    /// <summary>
    /// Entries are keyed by display name, so every StreamInfoKey missing from the switch maps to
    /// the empty string and shares one entry.
    /// </summary>
    private void AddOrUpdateStreamInformation(string displayName, string value)
    {
        if (_streamInfoDict == null)
        {
            _logger.LogDebug("Unable to AddOrUpdateStreamInformation stream information dictionary is null");
            return;
        }

        if (!_streamInfoDict.TryGetValue(displayName, out var streamInfoItem))
        {
            streamInfoItem = new StreamInformationItem
            {
                DisplayName = displayName,
                Value = value
            };

            _streamInfoDict.TryAdd(displayName, streamInfoItem);
        }
        else
        {
            streamInfoItem.Value = value;
        }

        // Raised even when only Value changed, so bindings rebuild the sorted list.
        RaisePropertyChanged(nameof(StreamInformations));
    }

    private void ClearStreamInformation()
    {
        _streamInfoDict?.Clear();

        RaisePropertyChanged(nameof(StreamInformations));
    }

    /// <summary>
    /// No time control means no watermark; while loading the current value is kept; otherwise the
    /// service's live or playback setting applies, for example isLoading false and isLive false
    /// gives ShowWhenVideoIsInPlayback.
    /// </summary>
    private bool EvaluateShowWatermark(bool isLoading, bool isLive)
    {
        if (_videoTime == null)
        {
            return false;
        }

        if (isLoading)
        {
            return ShowWatermark;
        }

        if (isLive)
        {
            return _videoWatermarkService.ShowWhenVideoIsLive;
        }

        return _videoWatermarkService.ShowWhenVideoIsInPlayback;
    }

    private void OnDataReceived(object? sender, IVideoData videoData)
    {
        // A real frame now supplies VideoData, so the pending thumbnail fetch is cancelled.
        _tokenSource?.Cancel();
        _tokenSource?.Dispose();
        _tokenSource = null;

        VideoData = videoData;
    }

    private void OnIsLoadingChanged(object? sender, bool isLoading)
    {
        RaisePropertyChanged(nameof(IsLoading));
    }

    private void SubscribeToVideoStream()
    {
        // Runs whether or not a stream is set, and its failures are only logged; the returned task
        // is not awaited.
        ShowThumbnail().OnException(exc => _logger.LogInformation(exc, "Exception while fetching video thumbnail")).FireAndForget();

        if (_videoStream != null)
        {
            _videoStream.DataReceived += OnDataReceived;
        }
    }

    private void UnsubscribeFromVideoStream()
    {
        if (_videoStream != null)
        {
            _videoStream.DataReceived -= OnDataReceived;
        }
    }

    private void SubscribeToStreamSelector()
    {
        if (_videoStreamSelector != null)
        {
            _videoStreamSelector.CurrentStreamMetadataChanged += OnMetaDataChanged;

            // Pushes the current metadata immediately, since the changed event only reports later
            // changes.
            OnMetaDataChanged(null, _videoStreamSelector.CurrentStreamMetadata);
        }
    }

    private void UnsubscribeFromStreamSelector()
    {
        if (_videoStreamSelector != null)
        {
            _videoStreamSelector.CurrentStreamMetadataChanged -= OnMetaDataChanged;
        }
    }

    private void SubscribeToVideoTimeControl()
    {
        // The subscription check keeps a second call without an unsubscribe from attaching the
        // pipeline and OnIsLoadingChanged twice.
        if (_videoTime != null && _showWatermarkObservableSubscription == null)
        {
            // CombineLatest emits only after both IsLoadingChanged and IsLiveChanged have fired
            // once; Throttle waits until events stay quiet for 150 ms and passes the latest
            // result; DistinctUntilChanged drops repeats; StartWith sets ShowWatermark from the
            // current state at once.
            _showWatermarkObservableSubscription = Observable.FromEventPattern<bool>(x => _videoTime.IsLoadingChanged += x, x => _videoTime.IsLoadingChanged -= x)
                                                   .CombineLatest(Observable.FromEventPattern<bool>(x => _videoTime.IsLiveChanged += x, x => _videoTime.IsLiveChanged -= x),
                                                                  (isLoading, isLive) => EvaluateShowWatermark(isLoading.EventArgs, isLive.EventArgs))
                                                   .Throttle(TimeSpan.FromMilliseconds(UpdateShowWatermarkThrottleTimeMs))
                                                   .DistinctUntilChanged()
                                                   .StartWith(EvaluateShowWatermark(_videoTime!.IsLoading, _videoTime!.IsLive))
                                                   .Subscribe(showWatermark => ShowWatermark = showWatermark);

            _videoTime.IsLoadingChanged += OnIsLoadingChanged;
        }
    }

    private void UnsubscribeFromVideoTimeControl()
    {
        // Disposing the subscription also removes the Rx handlers from the time control.
        _showWatermarkObservableSubscription?.Dispose();
        _showWatermarkObservableSubscription = null;
        if (_videoTime != null)
        {
            _videoTime.IsLoadingChanged -= OnIsLoadingChanged;
        }
    }

    private void OnVideoStreamInfoChanged(object? sender, StreamInfoKey streamInfoKey)
    {
        // Events arriving after the source was set to null are ignored.
        if (_videoStreamInfo == null)
        {
            return;
        }

        var value = _videoStreamInfo.GetInfo(streamInfoKey);

        AddOrUpdateStreamInformation(streamInfoKey, value);
    }

    private void OnVideoWatermarkShowConditionsChanged(object? sender, EventArgs e)
    {
        if (_videoTime != null)
        {
            // Re-evaluated directly, bypassing the throttle, so a settings change shows without
            // delay.
            ShowWatermark = EvaluateShowWatermark(_videoTime.IsLoading, _videoTime.IsLive);
        }

        RaisePropertyChanged(nameof(ShowTripleWatermarkOnZoom));
    }

    private void OnMetaDataChanged(object? sender, VideoMetadata? metaData)
    {
        // Null metadata leaves the last resolution entry unchanged.
        if (metaData.HasValue)
        {
            var displayName = Resources.Resources.Resources.STE_LABEL_VIDEOINFO_STREAMRESOLUTION;
            AddOrUpdateStreamInformation(displayName, $"{metaData.Value.ResolutionWidth}x{metaData.Value.ResolutionHeight}");
        }
    }

    private string ConvertStreamInfoKeyToDisplayName(StreamInfoKey streamInfoKey)
    {
        // Keys not listed map to the empty string.
        return streamInfoKey switch
        {
            StreamInfoKey.BitRate => Resources.Resources.Resources.STR_BITRATE,
            StreamInfoKey.FrameRate => Resources.Resources.Resources.STR_FAMERATE,
            StreamInfoKey.Speed => Resources.Resources.Resources.STR_SPEED,
            StreamInfoKey.State => Resources.Resources.Resources.STR_STATE,
            StreamInfoKey.StreamingStatus => Resources.Resources.Resources.STR_STATUS,
            StreamInfoKey.VideoFormat => Resources.Resources.Resources.STE_VIDEO_FORMAT,
            StreamInfoKey.StreamUsage => Resources.Resources.Resources.STE_LABEL_H264_STREAM_USAGE,
            StreamInfoKey.ReceptionDelay => Resources.Resources.Resources.STE_LABEL_VIDEOINFO_LATENCY,
            _ => string.Empty,
        };
    }

    private async Task ShowThumbnail()
    {
        // Cancels any earlier fetch first; nothing more happens unless both ids are set and
        // neither is Guid.Empty.
        _tokenSource?.Cancel();
        _tokenSource?.Dispose();
        _tokenSource = null;

        if (!ThumbnailId.HasValue || !ThumbnailSourceId.HasValue)
        {
            return;
        }

        if (ThumbnailId.Value == Guid.Empty || ThumbnailSourceId.Value == Guid.Empty)
        {
            _logger.LogDebug("Unable to show thumbnail, no ThumbnailId {ThumbnailId} or ThumbnailSourceId {ThumbnailSourceId}", ThumbnailId, ThumbnailSourceId);

            return;
        }

        // Live or with no time control, the thumbnail is requested by id; in playback it is
        // requested by source and the current playback time.
        var thumbnailRequest = _videoTime == null || _videoTime.IsLive
                                   ? new ThumbnailRequest(ThumbnailSourceId.Value, ThumbnailId.Value)
                                   : new ThumbnailRequest(ThumbnailSourceId.Value, _videoTime.Time);

        _tokenSource = new CancellationTokenSource();

        try
        {
            var thumbnailData = await _thumbnailManager.FetchThumbnailAsync(thumbnailRequest, _tokenSource.Token);

            // An empty result is thrown so it is logged like any other failed fetch; on success
            // the bytes are wrapped as an MJPEG frame.
            if (thumbnailData == null || !thumbnailData.Any())
            {
                throw new Exception("No thumbnail data found");
            }

            VideoData = new MJPEGVideoData(thumbnailData);
        }
        catch (Exception exc)
        {
            _logger.LogError(exc, "Exception while fetching video thumbnail with source Id {ThumbnailSourceId} and Id {ThumbnailId}", ThumbnailSourceId, ThumbnailId);
        }
    }

    private const int UpdateShowWatermarkThrottleTimeMs = 150;

    private readonly IThumbnailManager _thumbnailManager;
    private readonly IVideoWatermarkService _videoWatermarkService;
    private readonly IVideoSnapshotService _videoSnapshotService;
    private readonly ILogger _logger;
    private IVideoStream? _videoStream;
    private IVideoStreamInfo? _videoStreamInfo;
    private IVideoTimeControl? _videoTime;
    private IVideoStreamSelector? _videoStreamSelector;
    private IDisposable? _showWatermarkObservableSubscription;
    private CancellationTokenSource? _tokenSource;
    private IVideoData? _videoData;
    private bool _showWatermark;
    private Guid? _thumbnailId;
    private Guid? _thumbnailSourceId;
    private ImageSource? _watermarkImage;
    /// <summary>
    /// Created eagerly so entries can be added before any source is attached; Dispose sets it to
    /// null.
    /// </summary>
    private ConcurrentDictionary<string, StreamInformationItem>? _streamInfoDict = new();
}
