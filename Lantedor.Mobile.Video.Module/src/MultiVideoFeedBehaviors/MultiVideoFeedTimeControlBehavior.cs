/*
 * Combines the time controls of the video feeds on the current page into one control, so it
 * reports merged live, playing, loading and time state and sends play, pause, resume and seek to
 * every current feed in parallel. Each feed's events are re-raised with the merged value, not the
 * feed's own value. A saved VideoPlaybackState carries the position across page changes and sleep.
 * It is saved from the awake feeds before a page switch or a new set of pages, and replaced when a
 * feed reports it fell asleep. It is then pushed into the new page's feeds before they are
 * activated and loaded.
 */
using Lantedor.Mobile.Video.Data;
using Lantedor.Mobile.Video.Interfaces;
using Lantedor.Mobile.Video.VideoFeedBehaviors;
using Lantedor.Sdk.Rest.Client.Helpers;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Mobile.Video.MultiVideoFeedBehaviors;

public class MultiVideoFeedTimeControlBehavior : MultiVideoFeedBehaviorBase, IVideoTimeControl
{
    #region Public Events

    /// <summary>
    /// Declared with new, so these hide the base class events: handlers attached through a
    /// base-class reference are not raised by the setters below.
    /// </summary>
    public new event EventHandler<bool> CanPlayLiveSet;
    public new event EventHandler<bool> CanPlaybackSet;

    public event EventHandler<IsAsleepChangedEventArgs> IsAsleepChanged;

    public event EventHandler<bool> IsLiveChanged;
    public event EventHandler<bool> IsLoadingChanged;

    public event EventHandler<bool> IsPlayingChanged;

    public event EventHandler<VideoStreamingError> PlaybackErrorReceived;

    public event EventHandler<DateTime> TimeChanged;

    #endregion Public Events

    #region Private Fields

    private CancellationTokenSource _tokenSource;
    private bool _canPlayback;
    private bool _canPlayLive;
    /// <summary>
    /// Fallback state used when no current feed is awake, and the state each feed is given before
    /// it starts.
    /// </summary>
    private VideoPlaybackState _videoPlaybackState = new();

    #endregion Private Fields

    #region Public Properties

    /// <summary>
    /// The setter raises CanPlaybackSet on every assignment, even when the value is unchanged.
    /// </summary>
    public new bool CanPlayback
    {
        get
        {
            return _canPlayback;
        }
        private set
        {
            _canPlayback = value;
            CanPlaybackSet?.Invoke(this, value);
        }
    }

    public new bool CanPlayLive
    {
        get
        {
            return _canPlayLive;
        }
        private set
        {
            _canPlayLive = value;
            CanPlayLiveSet?.Invoke(this, value);
        }
    }

    public bool HasPlaybackError
    {
        get
        {
            // The Any check is needed because All on an empty list returns true; with it, an empty
            // or null list reports no error.
            return (CurrentVideoFeeds?.Any() ?? false) && CurrentVideoFeeds.All(videoFeed => videoFeed.HasPlaybackError);
        }
    }

    public bool IsAsleep
    {
        get
        {
            // A null list counts as asleep, and an empty list does too, because All is true on no
            // elements.
            return CurrentVideoFeeds?.All(videoFeed => videoFeed.IsAsleep) ?? true;
        }
    }

    public bool IsLive
    {
        get
        {
            // While every feed sleeps, the saved state answers; otherwise only awake feeds count,
            // so a live but sleeping feed next to an awake non-live one gives false.
            if (IsAsleep)
            {
                return _videoPlaybackState.IsLive;
            }

            return CurrentVideoFeeds?.Any(videoFeed => videoFeed.IsLive && !videoFeed.IsAsleep) ?? _videoPlaybackState.IsLive;
        }
    }

    public bool IsLoading
    {
        get
        {
            return CurrentVideoFeeds?.Any(videoFeed => videoFeed.IsLoading) ?? false;
        }
    }

    public bool IsPlaying
    {
        get
        {
            // The saved state is used only when the list is null; an empty list gives false.
            return CurrentVideoFeeds?.Any(videoFeed => videoFeed.IsPlaying) ?? _videoPlaybackState.IsPlaying;
        }
    }

    public DateTime Time
    {
        get
        {
            // Takes the latest time among awake feeds: feeds at T+5s and T+3s give T+5s. When no
            // feed is awake, LastOrDefault yields null and the saved time is used.
            var time = CurrentVideoFeeds?.Where(videoFeed => !videoFeed.IsAsleep).OrderBy(videoFeed => videoFeed.Time).LastOrDefault()?.Time;
            return time ?? _videoPlaybackState.Time;
        }
    }

    #endregion Public Properties

    #region Public Constructors

    public MultiVideoFeedTimeControlBehavior(ILogger<MultiVideoFeedTimeControlBehavior> logger)
        : base(logger)
    {
    }

    #endregion Public Constructors
    #region Public Methods

    public async Task Pause()
    {
        // WhenAll waits for every feed even if one fails, so the other feeds still pause. Awaiting
        // it rethrows only the first failure, which is logged and not passed on to the caller.
        var pauseTasks = CurrentVideoFeeds.ToList().Select(videoFeed => videoFeed.Pause());

        try
        {
            await Task.WhenAll(pauseTasks);
        }
        catch (Exception exc)
        {
            Logger.LogWarning(exc, "Exception while pausing videoFeeds in multi video");
        }
    }

    public async Task PlayLive()
    {
        // Same fan-out and logging as Pause.
        var playTasks = CurrentVideoFeeds.ToList().Select(videoFeed => videoFeed.PlayLive());

        try
        {
            await Task.WhenAll(playTasks);
        }
        catch (Exception exc)
        {
            Logger.LogWarning(exc, "Exception while playing videoFeeds in multi video");
        }
    }

    public async Task Resume()
    {
        var resumeTasks = CurrentVideoFeeds.ToList().Select(videoFeed => videoFeed.Resume());

        try
        {
            await Task.WhenAll(resumeTasks);
        }
        catch (Exception exc)
        {
            Logger.LogWarning(exc, "Exception while resuming videoFeeds in multi video");
        }
    }

    public async Task Seek(DateTime seekTime)
    {
        var seekTasks = CurrentVideoFeeds.ToList().Select(videoFeed => videoFeed.Seek(seekTime));

        try
        {
            await Task.WhenAll(seekTasks);
        }
        catch (Exception exc)
        {
            Logger.LogWarning(exc, "Exception while seeking videoFeeds in multi video");
        }
    }

    public void SetInitialPlaybackState(VideoPlaybackState state)
    {
        // Idle feeds are deactivated even when state is null and the method returns early.
        IdleVideoFeeds?.ForEach(idleFeed =>
        {
            idleFeed.ActivateBehavior<VideoFeedPlaybackControllerBehavior>(false);
        });

        if (state is null)
        {
            return;
        }

        _videoPlaybackState = state;

        CurrentVideoFeeds?.ForEach(videoFeed =>
        {
            videoFeed.SetInitialPlaybackState(state);
        });
    }

    /// <summary>
    /// Calls the base directly, so it skips this class's override and does not save playback state
    /// from feeds that are not yet set.
    /// </summary>
    public void SetInitialVideoFeedPages(IList<IList<IVideoFeed>> videoFeedPages)
    {
        base.SetVideoFeedPages(videoFeedPages);
    }

    /// <summary>
    /// The values stay only until a feed raises a capability event, which recomputes them from the
    /// current feeds.
    /// </summary>
    public void SetPlayingCapabilities(bool canPlayLive, bool canPlayback, bool awakenIfVideoCanBePlayed = true)
    {
        CanPlayback = canPlayback;
        CanPlayLive = canPlayLive;
    }

    public override void SetVideoFeedPages(IList<IList<IVideoFeed>> videoFeedPages)
    {
        // Saves from the outgoing feeds while they are still current, because the base call
        // replaces them.
        if (!IsAsleep)
        {
            _videoPlaybackState.SaveFrom(this);
        }

        base.SetVideoFeedPages(videoFeedPages);
    }

    #endregion Public Methods

    #region Protected Methods

    protected override async Task OnCurrentPageChanged(int previousPage)
    {
        await base.OnCurrentPageChanged(previousPage);

        // The previous page's feeds are deactivated only after the base has finished switching
        // pages.
        VideoFeedPages?[previousPage].ForEach(videoFeed =>
        {
            videoFeed.ActivateBehavior<VideoFeedPlaybackControllerBehavior>(false);
        });

        // Readying comes before loading, so each feed has the saved state and an active controller
        // when its source loads.
        ReadyCurrentFeedsToStart();

        LoadCurrentFeeds();
    }

    protected override async Task OnWillChangeCurrentPage(int previousPage)
    {
        await base.OnWillChangeCurrentPage(previousPage);

        // Runs before the switch, while the old page's feeds are still the current ones.
        if (!IsAsleep)
        {
            _videoPlaybackState.SaveFrom(this);
        }
    }

    protected override void OnSetVideoFeedPages()
    {
        base.OnSetVideoFeedPages();

        ReadyCurrentFeedsToStart();

        LoadCurrentFeeds();
    }
    protected override void SubscribeToVideoFeed(IVideoFeed videoFeed)
    {
        base.SubscribeToVideoFeed(videoFeed);

        // Each handler added here must be removed in UnsubscribeFromVideoFeed, or a reused feed
        // would raise duplicate events.
        videoFeed.IsLiveChanged += OnVideoFeedIsLiveChanged;
        videoFeed.IsPlayingChanged += OnVideoFeedIsPlayingChanged;
        videoFeed.TimeChanged += OnVideoFeedTimeChanged;
        videoFeed.CanPlaybackSet += OnVideoFeedCanPlaybackSet;
        videoFeed.CanPlayLiveSet += OnVideoFeedCanPlayLiveSet;
        videoFeed.IsAsleepChanged += OnVideoFeedIsAsleepChanged;
    }

    protected override void UnsubscribeFromVideoFeed(IVideoFeed videoFeed)
    {
        base.UnsubscribeFromVideoFeed(videoFeed);

        videoFeed.IsLiveChanged -= OnVideoFeedIsLiveChanged;
        videoFeed.IsPlayingChanged -= OnVideoFeedIsPlayingChanged;
        videoFeed.TimeChanged -= OnVideoFeedTimeChanged;
        videoFeed.CanPlaybackSet -= OnVideoFeedCanPlaybackSet;
        videoFeed.CanPlayLiveSet -= OnVideoFeedCanPlayLiveSet;
        videoFeed.IsAsleepChanged -= OnVideoFeedIsAsleepChanged;
    }
    #endregion Protected Methods

    #region Private Methods

    private void OnVideoFeedTimeChanged(object sender, DateTime time)
    {
        // Forwards the merged Time, not the sender's own time.
        TimeChanged?.Invoke(this, Time);
    }

    private void OnVideoFeedIsPlayingChanged(object sender, bool isPlaying)
    {
        IsPlayingChanged?.Invoke(this, IsPlaying);
    }

    private void OnVideoFeedIsLiveChanged(object sender, bool isLive)
    {
        IsLiveChanged?.Invoke(this, IsLive);
    }

    private void OnVideoFeedCanPlayLiveSet(object sender, bool e)
    {
        // The argument is ignored; the value is recomputed from all current feeds.
        UpdateCanPlayLive();
    }

    private void OnVideoFeedCanPlaybackSet(object sender, bool e)
    {
        UpdateCanPlayback();
    }

    private void OnVideoFeedIsAsleepChanged(object sender, IsAsleepChangedEventArgs isAsleepEventArgs)
    {
        // Only falling asleep replaces the saved state; waking leaves it unchanged.
        if (isAsleepEventArgs.IsAsleep)
        {
            _videoPlaybackState = isAsleepEventArgs.PlaybackStateOnChange;
        }
    }

    private void LoadCurrentFeeds()
    {
        // Cancels the previous page's loads before a new token is created. WhenAll enumerates the
        // Select right away, so each load gets the new token.
        _tokenSource?.Cancel();
        _tokenSource?.Dispose();
        _tokenSource = new CancellationTokenSource();
        var feedLoadTasks = CurrentVideoFeeds?.ToList().Select(videoFeed => videoFeed.LoadVideoSourceAsync(_tokenSource.Token));
        if (feedLoadTasks is not null)
        {
            // Not awaited: failures are only logged, with the page number.
            Task.WhenAll(feedLoadTasks)
                .OnException(exc => Logger.LogError(exc, "Exception while loading the videos for page : {CurrentPage}", CurrentPage))
                .FireAndForget();
        }
    }

    private void ReadyCurrentFeedsToStart()
    {
        CurrentVideoFeeds?.ForEach(videoFeed =>
        {
            videoFeed.SetInitialPlaybackState(_videoPlaybackState);
            videoFeed.ActivateBehavior<VideoFeedPlaybackControllerBehavior>(true);
        });
    }

    private void UpdateCanPlayback()
    {
        // True when at least one current feed can play back; a null or empty list gives false.
        CanPlayback = CurrentVideoFeeds?.Any(videoFeed => videoFeed.CanPlayback) ?? false;
    }

    private void UpdateCanPlayLive()
    {
        CanPlayLive = CurrentVideoFeeds?.Any(videoFeed => videoFeed.CanPlayLive) ?? false;
    }
    #endregion Private Methods
}
