/*
 * Connects a video player model, a video feed and a renderer. RenderVideoFeed detaches any
 * previous feed and hands the new one to the model as its time, stream, selector and stream-info
 * source. It also subscribes to the feed's error-handling behavior so error text reaches the
 * bindable error properties. OnModelPropertyChanged sends model changes on: video data goes to the
 * renderer, stream information goes to the overlay on the main thread, and watermark settings
 * decide which watermark shows. The renderer reports resolution changes and snapshots back into
 * the model, and Destroy removes the feed and renderer handlers before the base teardown runs.
 */
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.UI.Video;
using Lantedor.Mobile.Video.Interfaces;
using Lantedor.Mobile.Video.Interfaces.Models;
using Lantedor.Mobile.Video.Interfaces.Services;
using Lantedor.Mobile.Video.Interfaces.ViewModels;
using Lantedor.Mobile.Video.VideoFeedBehaviors;
using Lantedor.Mobile.Windows.Controls.Interfaces;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.Video.Controls.ViewModels;

public class VideoPlayerViewModel : ViewModelBase<IVideoPlayerModel>, IVideoPlayerViewModel
{
    private readonly IThreadService _threadService;
    private IVideoFeed _videoFeed;
    private bool _showStreamInfo;
    private IVideoRenderer _videoRenderer;
    private string _errorMessage;
    private string _errorMessageDetails;
    private bool _isZoomable;
    private IOverlayInformationViewModel _streamInfoViewModel;
    private bool _showSingleWatermark;
    private bool _showTripleWatermark;
    private double _videoZoomScale;
    private ImageSource _watermarkImage;

    /// <summary>
    /// Handlers are removed from the old renderer before they are attached to the new one, so a
    /// replaced renderer no longer pushes sizes or snapshots into the model. Assigning the same
    /// instance returns early, so handlers are never attached twice.
    /// </summary>
    internal IVideoRenderer VideoRenderer
    {
        get => _videoRenderer;
        set
        {
            if (_videoRenderer == value)
            {
                return;
            }

            if(_videoRenderer is not null)
            {
                _videoRenderer.ResolutionChanged -= OnResolutionChanged;
                _videoRenderer.SnapshotReceived -= OnSnapshotReceived;
            }

            _videoRenderer = value;

            if(_videoRenderer is not null)
            {
                _videoRenderer.ResolutionChanged += OnResolutionChanged;
                _videoRenderer.SnapshotReceived += OnSnapshotReceived;
            }
        }
    }
    public string ErrorMessage
    {
        get => _errorMessage;
        set => SetProperty(ref _errorMessage, value);
    }

    public string ErrorMessageDetails
    {
        get => _errorMessageDetails;
        set => SetProperty(ref _errorMessageDetails, value);
    }

    /// <summary>
    /// Reads through to the model and gives false while no model is set.
    /// </summary>
    public bool IsLoading => Model?.IsLoading ?? false;

    public bool IsZoomable
    {
        get => _isZoomable;
        set => SetProperty(ref _isZoomable, value);
    }

    public IOverlayInformationViewModel StreamInfoViewModel
    {
        get => _streamInfoViewModel;
        // After a new overlay is assigned, the stored visibility flag is applied again so the
        // overlay matches the current show or hide state.
        set => SetProperty(ref _streamInfoViewModel, value, () => SetStreamInfoVisibility(_showStreamInfo));
    }

    public bool ShowSingleWatermark
    {
        get => _showSingleWatermark;
        set => SetProperty(ref _showSingleWatermark, value);
    }

    public bool ShowTripleWatermark
    {
        get => _showTripleWatermark;
        set => SetProperty(ref _showTripleWatermark, value);
    }

    public double VideoZoomScale
    {
        get => _videoZoomScale;
        // A zoom change recomputes the watermark mode, because the triple watermark depends on the
        // scale being above 1.0.
        set => SetProperty(ref _videoZoomScale, value, UpdateShowWatermark);
    }

    public ImageSource WatermarkImage
    {
        get => _watermarkImage;
        set => SetProperty(ref _watermarkImage, value);
    }

    /// <summary>
    /// Gives null without a model, and the setter quietly drops the value in that case.
    /// </summary>
    public Guid? ThumbnailId
    {
        get => Model?.ThumbnailId;
        set
        {
            if(Model is not null)
            {
                Model.ThumbnailId = value;
            }
        }
    }

    public Guid? ThumbnailSourceId
    {
        get => Model?.ThumbnailSourceId;
        set
        {
            if(Model is not null)
            {
                Model.ThumbnailSourceId = value;
            }
        }
    }

    public VideoPlayerViewModel(
        AppLifeCycleEvent appLifeCycleEvent,
        IThreadService threadService,
        ICommandBuilder commandBuilder) : base(appLifeCycleEvent, commandBuilder)
    {
        _threadService = threadService;
    }

    /// <summary>
    /// Passing null clears the current feed and stops there. The old feed's error handler is
    /// removed and the renderer is flushed before the swap. The overlay is cleared even when there
    /// was no previous feed. If the model is null, the model wiring is skipped but error
    /// subscription still happens.
    /// </summary>
    public void RenderVideoFeed(IVideoFeed videoFeed)
    {
        if(_videoFeed is not null)
        {
            UnsubscribeFromVideoFeed(_videoFeed);
            VideoRenderer?.Flush();
        }

        _streamInfoViewModel?.Clear();

        _videoFeed = videoFeed;

        if(_videoFeed is null)
        {
            return;
        }

        if(Model is not null)
        {
            Model.SetVideoTimeSource(_videoFeed);
            Model.SetStreamSource(_videoFeed);
            Model.SetStreamSelector(_videoFeed);
            Model.SetStreamInfoSource(_videoFeed.StreamInfo);
        }

        SubscribeToVideoFeed(_videoFeed);
    }

    /// <summary>
    /// The flag is stored even when no overlay exists yet, and the StreamInfoViewModel setter
    /// applies it later.
    /// </summary>
    public void SetStreamInfoVisibility(bool showStreamInfo)
    {
        _showStreamInfo = showStreamInfo;
        if(StreamInfoViewModel is not null)
        {
            StreamInfoViewModel.IsVisible = showStreamInfo;
        }
    }

    public void SaveSnapshot()
    {
        // The result comes back later through SnapshotReceived, which passes the bytes to
        // Model.ProcessSnapshot. Without a renderer this does nothing.
        _videoRenderer?.RequestSnapshot();
    }

    public void ToggleStreamInfoVisibility()
    {
        SetStreamInfoVisibility(!_showStreamInfo);
    }

    protected override void OnModelPropertyChanged(string propertyName)
    {
        base.OnModelPropertyChanged(propertyName);

        switch (propertyName)
        {
            case nameof(IVideoPlayerModel.VideoData):
                VideoRenderer?.Render(Model?.VideoData);
                break;

            case nameof(IVideoPlayerModel.StreamInformations):
                // Stream information is forwarded only while the overlay is shown. Updates that
                // arrive while it is hidden are dropped, not kept for later.
                if (_showStreamInfo)
                {
                    // Do not block the calling thread because we may be calling this method in the rendering thread.
                    _threadService.QueueOnMainThread(() =>
                    {
                        // The model is checked again inside the queued action because it may have
                        // changed before the action runs.
                        if (Model is not null)
                        {
                            StreamInfoViewModel?.AddInformations(Model.StreamInformations);
                        }
                    });
                }
                break;
            case nameof(IVideoPlayerModel.ShowWatermark):
            case nameof(IVideoPlayerModel.ShowTripleWatermarkOnZoom):
                UpdateShowWatermark();
                break;
            case nameof(IVideoPlayerModel.WatermarkImage):
                WatermarkImage = Model?.WatermarkImage;
                break;
        }
    }

    private void OnVideoFeedErrorMessageChanged(object sender, VideoErrorMessageArgs videoErrorArgs)
    {
        ErrorMessage = videoErrorArgs.Message;
        ErrorMessageDetails = videoErrorArgs.Details;
    }

    private void OnResolutionChanged(object sender, Size size)
    {
        Model?.SetRenderedSize(size);
    }

    private void OnSnapshotReceived(object sender, byte[] snapshot)
    {
        Model?.ProcessSnapshot(snapshot);
    }

    private void UnsubscribeFromVideoFeed(IVideoFeed videoFeed)
    {
        // Only feeds that carry this behavior report errors, and for other feeds the error
        // properties keep their values.
        var errorHandlingBehavior = videoFeed.GetBehavior<VideoFeedErrorHandlingBehavior>();
        if(errorHandlingBehavior is not null)
        {
            errorHandlingBehavior.ErrorMessageChanged -= OnVideoFeedErrorMessageChanged;
        }
    }

    private void SubscribeToVideoFeed(IVideoFeed videoFeed)
    {
        var errorHandlingBehavior = videoFeed.GetBehavior<VideoFeedErrorHandlingBehavior>();
        if(errorHandlingBehavior is not null)
        {
            errorHandlingBehavior.ErrorMessageChanged += OnVideoFeedErrorMessageChanged;
            // The behavior's current error is copied right away, so an error raised before
            // subscription still shows.
            ErrorMessage = errorHandlingBehavior.ErrorMessage;
            ErrorMessageDetails = errorHandlingBehavior.ErrorDetails;
        }
    }

    private void UpdateShowWatermark()
    {
        var showWatermark = Model?.ShowWatermark ?? false;
        var showTripleWatermarkOnZoom = Model?.ShowTripleWatermarkOnZoom ?? false;
        // Example: with both flags true and scale 1.0, the single watermark shows; at scale 2.0,
        // only the triple one shows. If ShowWatermark is false, neither shows.
        var showTripleWatermark = showWatermark && showTripleWatermarkOnZoom && VideoZoomScale > 1.0;

        ShowSingleWatermark = showWatermark && !showTripleWatermark;
        ShowTripleWatermark = showTripleWatermark;
    }

    protected override void Destroy(bool destroying)
    {
        try
        {
            // When destroying is false, only the base teardown runs. The finally block makes
            // base.Destroy run even if unsubscribing throws.
            if (!destroying) return;
            if (_videoFeed is not null)
            {
                UnsubscribeFromVideoFeed(_videoFeed);
                _videoFeed = null;
            }

            // The renderer field is kept, but its handlers are removed so it stops calling into
            // the model.
            if(_videoRenderer is not null)
            {
                _videoRenderer.ResolutionChanged -= OnResolutionChanged;
                _videoRenderer.SnapshotReceived -= OnSnapshotReceived;
            }
        }
        finally
        {
            base.Destroy(destroying);
        }
    }
}
