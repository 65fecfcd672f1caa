/*
 * Drives a video player's control overlay. It turns the state of an IVideoPlayerControlsModel into
 * bindable values and turns user commands into model calls for play, pause, seeking and going
 * live. It also keeps a timeline child view model and a PTZ child view model in step with that
 * state. Model property changes enter through OnModelPropertyChanged, which raises derived
 * properties and pushes the current time to the timeline, except while the user is dragging the
 * timeline. During a drag the timeline's time overrides the displayed time, and a selected time is
 * sent back to the model as a seek. A one-second timer refreshes RelativeTime. It starts in the
 * constructor, pauses when the page is left or the app sleeps, resumes on return, and is disposed
 * in Destroy together with the child view models.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Helpers;
using Microsoft.Extensions.Logging;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Video.Converters;
using Lantedor.Mobile.Video.Interfaces;
using Lantedor.Mobile.Video.Interfaces.Models;
using Lantedor.Mobile.Video.Interfaces.ViewModels;
using Lantedor.Mobile.Windows.Controls.Pages;
using Lantedor.Mobile.Windows.Controls.Services;

namespace Lantedor.Mobile.Video.Controls.ViewModels;

public class VideoPlayerControlsViewModel : ViewModelBase<IVideoPlayerControlsModel>, IVideoPlayerControlsViewModel
{
    private readonly INavigationService _navigationService;
    private readonly IPageDialogService _pageDialogService;
    private readonly ITimeFormatService _timeFormatService;
    private readonly IResourcesProviderService _resourcesProviderService;
    private readonly ILogger _logger;

    #region Variables

    /// <summary>
    /// One converter instance is reused by every RelativeTime read.
    /// </summary>
    private readonly RelativeTimeConverter _relativeTimeConverter = new();
    /// <summary>
    /// Created once by StartRelativeTimeUpdates; pausing only reschedules it, and only Destroy
    /// disposes it and sets it back to null.
    /// </summary>
    private Timer _relativeTimeTimer;
    /// <summary>
    /// DateTime.MinValue marks that no timeline drag is in progress. OnTimelinePropertyChanged sets
    /// it during a drag, and it is reset when the drag ends.
    /// </summary>
    private DateTime _timeFromTimelineManipulation = DateTime.MinValue;

    // Observable property backers

    private bool _areControlsVisible;
    private IList<IVideoPlayerExtraOptions> _extraOptions;
    private bool _isExtraBarVisible;
    private bool _isRecording;
    private bool _isTimelineManipulating;

    private ITimelineViewModel _timelineCtl;
    private IPtzControlViewModel _ptzControlViewModel;

    #endregion

    #region Properties

    private string LiveString => ResourcesProvider.GetString("STR_LIVE");

    private string SpecificTimeOption => ResourcesProvider.GetString("STR_GO_TO_SPECIFIC_TIME");

    /// <summary>
    /// A drag value takes priority. Otherwise live mode uses the current UTC clock and playback
    /// uses Model.Time. For example, dragging to 09:00 while live makes Time 09:00 instead of now.
    /// </summary>
    private DateTime Time => _timeFromTimelineManipulation == DateTime.MinValue
        ? IsLive ? DateTime.UtcNow : Model.Time
        : _timeFromTimelineManipulation;

    /// <summary>
    /// Controls are offered when either live viewing or playback is available.
    /// </summary>
    private bool CanShowControls => CanUseGoLive || CanPlayback;

    public bool AreControlsVisible
    {
        get => _areControlsVisible;
        // The assigned value is ANDed with CanShowControls and !IsInPtzMode, so assigning true
        // still stores false while PTZ mode is shown or neither mode is available.
        set => SetProperty(ref _areControlsVisible, value && CanShowControls && !IsInPtzMode);
    }

    public IList<IVideoPlayerExtraOptions> ExtraOptions
    {
        get => _extraOptions;
        set => SetProperty(ref _extraOptions, value);
    }
    public bool IsExtraBarVisible
    {
        get => _isExtraBarVisible;
        set => SetProperty(ref _isExtraBarVisible, value);
    }
    public bool IsRecording
    {
        get => _isRecording;
        set => SetProperty(ref _isRecording, value);
    }
    public bool IsTimelineManipulating
    {
        get => _isTimelineManipulating;
        set => SetProperty(ref _isTimelineManipulating, value);
    }
    public ITimelineViewModel TimelineCtl
    {
        get => _timelineCtl;
        set => SetProperty(ref _timelineCtl, value, OnTimelineControlChanged);
    }
    public IPtzControlViewModel PtzControlViewModel
    {
        get => _ptzControlViewModel;
        set => SetProperty(ref _ptzControlViewModel, value, OnPtzControlChanged);
    }
    /// <summary>
    /// Without a Model, CanUseGoLive and CanPlayback are false, while IsLive is true.
    /// </summary>
    public bool CanUseGoLive => Model?.CanPlayLive ?? false;
    public bool CanPlayback => Model?.CanPlayback ?? false;
    public bool IsLive => Model?.IsLive ?? true;
    /// <summary>
    /// Computed on each read from Time; the timer raises its change notification every second in
    /// playback.
    /// </summary>
    public string RelativeTime => _relativeTimeConverter?.Convert(Time);
    public bool ShowPlayControl => Model != null && !Model.IsPlaying;
    public bool ShowPlaybackControls => !IsLive;
    /// <summary>
    /// Shows the live label only when live and not dragging. During a drag in live mode it shows
    /// the formatted drag time instead.
    /// </summary>
    public string TimeText => IsLive && !IsTimelineManipulating
        ? LiveString
        : _timeFormatService?.ToSmartDateTimeString(Time);
    public bool CanUsePtzControls => PtzControlViewModel?.CanUsePtz ?? false;
    /// <summary>
    /// PTZ mode counts as active when the child's Show flag is set; without a child it is inactive.
    /// </summary>
    public bool IsInPtzMode => PtzControlViewModel?.Show ?? false;
    public ICommand GoToSpecificTimeCommand { get; }
    public ICommand ShowPtzCommand { get; }
    public ICommand ToggleExtraBarVisibilityCommand { get; }
    public ICommand VideoControlCommand { get; }
   
    #endregion

    public VideoPlayerControlsViewModel(INavigationService navigationService,
        IPageDialogService pageDialogService,
        ITimeFormatService timeFormatService,
        IResourcesProviderService resourcesProviderService,
        AppLifeCycleEvent appLifeCycleEvent,
        ILogger<VideoPlayerControlsViewModel> logger,
        Mobile.Core.Services.Commands.ICommandBuilder commandBuilder)
        : base(appLifeCycleEvent, commandBuilder)
    {
        _navigationService = navigationService;
        _pageDialogService = pageDialogService;
        _timeFormatService = timeFormatService;
        _resourcesProviderService = resourcesProviderService;
        _logger = logger;

        // The parameter is a nullable VideoCommand, and CanExecuteVideoCommand gates execution on
        // IsBusy.
        VideoControlCommand = commandBuilder.Build<VideoCommand?>(ExecuteVideoControlCommand, CanExecuteVideoCommand);
        GoToSpecificTimeCommand = commandBuilder.Build(ExecuteGoToSpecificTimeCommand);
        ShowPtzCommand = commandBuilder.Build(ExecuteShowPtzCommand);
        ToggleExtraBarVisibilityCommand = commandBuilder.Build(ExecuteToggleExtraBarVisibilityCommand);

        // The timer starts at construction, before any navigation, so RelativeTime notifications
        // can begin immediately.
        StartRelativeTimeUpdates();
    }

    public void SetExtraOptions(IList<IVideoPlayerExtraOptions> extraOptions)
    {
        ExtraOptions = extraOptions;
    }

    /// <summary>
    /// Forwarded to the PTZ child; this does nothing until PtzControlViewModel has been assigned.
    /// </summary>
    public void SetPtzControllable(IPTZControl ptzControl)
    {
        PtzControlViewModel?.SetPTZControllable(ptzControl);
    }

    public void SetPtzSupport(IPTZSupport ptzSupport)
    {
        PtzControlViewModel?.SetPTZSupport(ptzSupport);
    }

    public void SetTimelineEventsSource(ITimelineEventsSource timelineEventsSource)
    {
        // Does nothing until TimelineCtl has been assigned, so the timeline child must be set
        // before the events source.
        TimelineCtl?.SetTimelineEventsSource(timelineEventsSource);
    }

    public void SetVideoTimeControl(IVideoTimeControl videoTimeControl)
    {
        Model?.SetVideoTimeControl(videoTimeControl);
        // Once the model has a time control, its CanPlayLive and CanPlayback may have changed, so
        // visibility is evaluated again.
        AreControlsVisible = CanShowControls;
    }

    #region Event Handlers

    protected override void OnModelPropertyChanged(string propertyName)
    {
        base.OnModelPropertyChanged(propertyName);

        // While the user drags, playback time updates must not move TimelineCtl.Time under the
        // user's finger or replace the drag time in TimeText.
        if (IsTimelineManipulating)
        {
            return; // Ignore model changes while manipulating the timeline.
        }

        if (propertyName == nameof(IVideoPlayerControlsModel.Time))
        {
            // In live mode TimeText is the fixed live label, so only playback time changes need to
            // refresh it.
            if (!IsLive)
            {
                RaisePropertyChanged(nameof(TimeText));
            }

            AdjustTimelineTime();
        }

        if (propertyName == nameof(IVideoPlayerControlsModel.IsPlaying))
        {
            RaisePropertyChanged(nameof(ShowPlayControl));
        }
        
        if (propertyName == nameof(IVideoPlayerControlsModel.IsLive))
        {
            RaisePropertyChanged(nameof(IsLive));
            RaisePropertyChanged(nameof(TimeText));
            RaisePropertyChanged(nameof(ShowPlaybackControls));
            RaisePropertyChanged(nameof(Time));

            // Switching modes changes Time's source between the UTC clock and Model.Time, so the
            // timeline is moved to the new value.
            AdjustTimelineTime();
        }

        if (propertyName == nameof(IVideoPlayerControlsModel.CanPlayLive))
        {
            RaisePropertyChanged(nameof(CanUseGoLive));

            // A CanPlayLive change keeps controls visible while playback is still possible; the
            // setter still applies CanShowControls on top.
            AreControlsVisible = CanShowControls;
        }

        if (propertyName == nameof(IVideoPlayerControlsModel.CanPlayback))
        {
            RaisePropertyChanged(nameof(CanPlayback));

            // Same visibility rule as for CanPlayLive: losing playback hides the controls only
            // when live viewing is also unavailable.
            AreControlsVisible = CanShowControls;
        }
    }

    private void AdjustTimelineTime()
    {
        // The timeline is only positioned when playback is available.
        if (TimelineCtl != null && CanPlayback)
        {
            TimelineCtl.Time = Time;
        }
    }

    #region Video Command Execution

    private bool CanExecuteVideoCommand(VideoCommand? videoControlCommand)
    {
        // A single IsBusy flag blocks further video commands while one is running.
        return !IsBusy;
    }

    /// <summary>
    /// An async void handler, so every exception is caught and logged here. IsBusy is reset in the
    /// finally block even when the model call fails.
    /// </summary>
    private async void ExecuteVideoControlCommand(VideoCommand? videoControlCommand)
    {
        if (videoControlCommand is null)
        {
            return;
        }

        IsBusy = true;

        try
        {
            switch (videoControlCommand.Value)
            {
                case VideoCommand.GoLive:
                    await Model.PlayLiveAsync();
                    break;

                case VideoCommand.JumpBack:
                    // Seeks to an absolute UTC time 15 seconds before the current clock, not
                    // relative to the playback position. At 12:00:30 UTC it seeks to 12:00:15.
                    await Model.SeekAsync(DateTime.UtcNow - TimeSpan.FromSeconds(15));
                    break;

                case VideoCommand.NextSegment:
                    // Passes the timeline span as whole seconds, positive here and negated for
                    // PreviousSegment. A 5-minute span gives 300 here and -300 below.
                    await Model.SeekAsync((int)TimelineCtl?.TimeSpan.TotalSeconds);
                    break;

                case VideoCommand.PreviousSegment:
                    await Model.SeekAsync(-(int)TimelineCtl?.TimeSpan.TotalSeconds);
                    break;

                case VideoCommand.Pause:
                    await Model.PauseAsync();
                    break;

                case VideoCommand.Play:
                    await Model.ResumeAsync();
                    break;
            }
        }
        catch (Exception exc)
        {
            _logger.LogError(exc, "Exception while handling video command");
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Only acts when playback is available. It opens the time selector seeded with the current
    /// Time and waits for its result. A null result leaves playback unchanged.
    /// </summary>
    private async void ExecuteGoToSpecificTimeCommand()
    {
        try
        {
        if (CanPlayback)
        {
            var pageParameters = new TimeSelectorParameters
            {
                InitialTime = Time,
                MaximumTime = DateTime.Now,
                Title = _resourcesProviderService.GetString("STR_GO_TO_SPECIFIC_TIME")
            };

            var pageResult = await _navigationService.NavigateAsyncWithResult<DateTime?>(Lantedor.Mobile.Windows.Controls.Pages.Pages.TimeSelector.Id, pageParameters);

            DateTime? newTime = pageResult.Result;

            if (newTime.HasValue)
            {
                await Model.SeekAsync(newTime.Value);
            }
        }
        }
        catch (Exception exc)
        {
            _logger.LogError(exc, "Exception while going to a specific time");
        }
    }

    /// <summary>
    /// Only sets the child's flag. If the child raises PropertyChanged for Show,
    /// OnPtzControlPropertyChanged then hides the overlay controls.
    /// </summary>
    private void ExecuteShowPtzCommand()
    {
        PtzControlViewModel.Show = true;
    }

    /// <summary>
    /// Builds an action sheet with the specific-time entry first (playback only), followed by the
    /// names of extra options that are usable and not shown as controls. The chosen text is then
    /// matched back to an action.
    /// </summary>
    private async void ExecuteToggleExtraBarVisibilityCommand()
    {
        try
        {
            var options = new List<string>();

            if (ShowPlaybackControls)
                options.Add(SpecificTimeOption);

            var optionsToAdd = ExtraOptions?.Where(option => !option.ShowAsControl && option.CanUse).ToList();
            if (optionsToAdd != null)
            {
                options.AddRange(optionsToAdd.Select(option => option.Name));
            }

            string result = await _pageDialogService.DisplayActionSheetAsync(ResourcesProvider.GetString("STR_OTHER_ACTIONS"), 
                ResourcesProvider.GetString("STR_CANCEL"),
                null, options.ToArray());

            // Text equal to the specific-time string always takes this branch, before the extra
            // options are searched.
            if (result == SpecificTimeOption)
            {
                GoToSpecificTimeCommand.Execute(null);
            }
            else
            {
                // A result that matches no option name leaves selectedOption null, so nothing
                // executes.
                var selectedOption = optionsToAdd.FirstOrDefault(option => option.Name == result);
                selectedOption?.Command.Execute(null);
            }
        }
        catch (Exception e)
        {
            _logger.LogError(e, "An error has occurred");
        }
    }

    #endregion

    private void StartRelativeTimeUpdates()
    {
        if (_relativeTimeTimer == null)
        {
            // The first callback fires immediately, then every 1000 ms on a timer thread.
            _relativeTimeTimer = new Timer(OnRelativeTimeTimerCallback, null, dueTime: 0, period: 1000);
        }
        else
        {
            // Reschedules the existing paused timer instead of creating a second one.
            _relativeTimeTimer.Change(dueTime: 0, period: 1000);
        }
    }

    private void StopRelativeTimeUpdates()
    {
        if (_relativeTimeTimer != null)
        {
            // A value of -1 (Timeout.Infinite) stops further callbacks while keeping the timer for
            // a later restart.
            _relativeTimeTimer.Change(dueTime: -1, period: -1);
        }
    }

    private void SubscribeToPtzControl()
    {
        if (PtzControlViewModel != null)
        {
            // After subscribing, both derived properties are raised so bindings reflect the new
            // child's state.
            PtzControlViewModel.PropertyChanged += OnPtzControlPropertyChanged;

            RaisePropertyChanged(nameof(CanUsePtzControls));
            RaisePropertyChanged(nameof(IsInPtzMode));
        }
    }

    private void OnPtzControlPropertyChanged(object sender, PropertyChangedEventArgs ptzArgs)
    {
        if (ptzArgs.PropertyName == nameof(IPtzControlViewModel.CanUsePtz))
        {
            RaisePropertyChanged(nameof(CanUsePtzControls));
        }
        
        if (ptzArgs.PropertyName == nameof(IPtzControlViewModel.Show))
        {
            // Entering PTZ mode hides the controls. Leaving it asks for them to show again, which
            // the setter still limits by CanShowControls.
            AreControlsVisible = !IsInPtzMode;
            RaisePropertyChanged(nameof(IsInPtzMode));
        }
    }

    private void UnsubscribeFromPtzControl()
    {
        if (PtzControlViewModel != null)
        {
            PtzControlViewModel.PropertyChanged -= OnPtzControlPropertyChanged;
        }
    }
    
    private void SubscribeToTimelineControl()
    {
        if (TimelineCtl != null)
        {
            TimelineCtl.IsUserInteracting += OnIsUserInteractingWithTimelineChanged;
            TimelineCtl.TimeSelected += OnTimelineTimeSelected;
            TimelineCtl.PropertyChanged += OnTimelinePropertyChanged;
        }
    }
    
    private void OnTimelinePropertyChanged(object sender, PropertyChangedEventArgs timelineArgs)
    {
        if (timelineArgs.PropertyName == nameof(ITimelineViewModel.Time))
        {
            // Timeline time changes that happen outside a drag come from AdjustTimelineTime and
            // are not copied back.
            if (IsTimelineManipulating)
            {
                _timeFromTimelineManipulation = TimelineCtl.Time;

                RaisePropertyChanged(nameof(TimeText));
            }
        }

        RaisePropertyChanged(nameof(timelineArgs.PropertyName));
    }

    private void UnsubscribeFromTimelineControl()
    {
        if (TimelineCtl != null)
        {
            TimelineCtl.IsUserInteracting -= OnIsUserInteractingWithTimelineChanged;
            TimelineCtl.TimeSelected -= OnTimelineTimeSelected;
            TimelineCtl.PropertyChanged -= OnTimelinePropertyChanged;
        }
    }
    
    #endregion

    #region Override

    public override Task OnNavigatedFrom()
    {
        // Pausing the timer while the page is not shown stops per-second notifications.
        // OnNavigatedTo and OnResume restart it.
        StopRelativeTimeUpdates();

        return base.OnNavigatedFrom();
    }

    public override Task OnNavigatedTo(NavigationParameters parameters)
    {
        StartRelativeTimeUpdates();

        return base.OnNavigatedTo(parameters);
    }

    protected override void OnResume()
    {
        StartRelativeTimeUpdates();

        base.OnResume();
    }

    protected override void OnSleep()
    {
        StopRelativeTimeUpdates();

        base.OnSleep();
    }

    #endregion

    #region Observers

    private void OnPtzControlChanged()
    {
        SubscribeToPtzControl();
    }

    private void OnRelativeTimeTimerCallback(object state)
    {
        // In live mode RelativeTime is not refreshed by the timer.
        if (IsLive)
            return;

        RaisePropertyChanged(nameof(RelativeTime));
    }

    private void OnTimelineControlChanged()
    {
        SubscribeToTimelineControl();
    }

    private void OnIsUserInteractingWithTimelineChanged(object sender, bool isUserInteracting)
    {
        // When a drag ends, clearing the marker makes Time fall back to the clock or the model
        // time.
        IsTimelineManipulating = isUserInteracting;
        if (!IsTimelineManipulating)
        {
            _timeFromTimelineManipulation = DateTime.MinValue;
        }

        // Both values depend on the drag state, so their bindings are refreshed on every start and
        // end of interaction.
        RaisePropertyChanged(nameof(IsLive));
        RaisePropertyChanged(nameof(TimeText));
    }

    private void OnTimelineTimeSelected(object sender, DateTime time)
    {
        // Timeline selections are dropped while a video command is running.
        if (IsBusy)
            return;

        // The seek is not awaited; any failure is only logged.
        Model.SeekAsync(time).OnException(exc => _logger.LogError(exc, "Error while trying to Seek after manipulating Timeline")).FireAndForget();
    }

    #endregion

    /// <summary>
    /// Teardown stops and disposes the timer, then unsubscribes each child before destroying it and
    /// clearing the reference. base.Destroy runs in the finally block even if teardown throws.
    /// </summary>
    protected override void Destroy(bool destroying)
    {
        try
        {
            if (destroying)
            {
                StopRelativeTimeUpdates();
                if (_relativeTimeTimer != null)
                {
                    _relativeTimeTimer.Dispose();
                    _relativeTimeTimer = null;
                }

                UnsubscribeFromPtzControl();
                PtzControlViewModel?.Destroy();
                // If SetProperty invokes OnPtzControlChanged for this change, the null check in
                // SubscribeToPtzControl makes it do nothing.
                PtzControlViewModel = null;
                
                UnsubscribeFromTimelineControl();
                TimelineCtl?.Destroy();
                // Same rule as for the PTZ child: SubscribeToTimelineControl skips a null
                // timeline.
                TimelineCtl = null;
            }
        }
        finally
        {
            base.Destroy(destroying);
        }
    }
}
