/*
 * Builds a report page that lists camera events, either bookmarks or analytics, for the chosen
 * cameras and time range, and fetches thumbnails for the rows. Filters are loaded from the session
 * on first arrival and edited on a separate filter page. Each change to the filter's properties is
 * copied into one reused CameraEventReport by OnFiltersChanged. RefreshCommand opens an execution
 * scope and runs RefreshAsync, which queries results, drops duplicates, fills Results, then loads
 * thumbnails in the background. Thumbnails arrive both from that fetch and from the
 * ThumbnailsReceived event. Event handlers are attached in OnNavigatedTo and detached in Cleanup,
 * and IsRefreshing also marks a refresh that is still pending.
 */
using System.Collections;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Lantedor.Mobile.Core.Services.Commands;

namespace Lantedor.Mobile.Video.Pages.ViewModels;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Converters;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Core.Helpers;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Mobile.Video.Controls.ViewModels;
using Lantedor.Mobile.Video.Data;
using Lantedor.Mobile.Video.Extensions;
using Lantedor.Mobile.Windows.Controls;
using Lantedor.Mobile.Windows.Controls.Converters;
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Reports;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace;
using Lantedor.Workspace.SecurityCenterClient;
using Lantedor.Workspace.Attributes;
using Lantedor.Workspace.Data;
using Lantedor.Workspace.Reports;
using Lantedor.Workspace.Services;

/// <summary>
/// View Model for the <see cref="Pages.CamerasReport"/> page.
/// </summary>
[PrivilegeUsage("{8507bc2c-eee9-45f1-a4c6-ad57ce96aa28}", "{7c2d3803-46b0-4e75-ae9c-9f1b0d4525ac}")]
public sealed class CameraEventsReportPageViewModel : PageViewModelBase
{
    /// <summary>
    /// The single query object that every refresh reuses: OnFiltersChanged sets its Cameras, Events
    /// and DescriptionFilter, and RefreshAsync sets the time range, cap and sort before each query.
    /// </summary>
    private readonly CameraEventReport _cameraEventReport;
    /// <summary>
    /// Computed once in the constructor, so the event types offered and the defaults stay fixed for
    /// this view model's lifetime.
    /// </summary>
    private readonly IList<CameraEventTypeFilter> _availableCameraEventTypeFiltersForUser;
    private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;
    private readonly IThumbnailManager _thumbnailManager;
    private readonly IToastMessageService _toastService;
    private readonly ITimeFormatService _timeFormatService;
    private readonly ISessionData _sessionData;
    private readonly IRoleAdvancedSettingsService _roleAdvancedSettingsService;
    private readonly ILogger _logger;
    private readonly ICommandBuilder _commandBuilder;
    private readonly IReportResultsService _reportResultsService;
    private readonly IExecutionScopeService _executionScopeService;

    /// <summary>
    /// This instance is never replaced; new values are copied in with Copy, so the PropertyChanged
    /// handler attached in OnNavigatedTo stays attached to the live filter.
    /// </summary>
    private readonly CameraEventsFilter _cameraEventsFilter = new CameraEventsFilter();
    /// <summary>
    /// Backing store for Results; each successful refresh replaces its contents in one ReplaceRange
    /// call instead of adding items one by one.
    /// </summary>
    private readonly ObservableRangeCollection<CameraEventResultItem> _results = new ObservableRangeCollection<CameraEventResultItem>();
    /// <summary>
    /// Like the camera filter, this is filled through Copy and never reassigned.
    /// </summary>
    private readonly TimeFilter _timeFilter = new TimeFilter();

    private int _resultsCount;
    private bool _tooManyResults;
    private EventInfoControlViewModel _eventInfoCtl;
    private bool _isListMode = true;
    /// <summary>
    /// Also serves as a pending-refresh flag: RefreshAsync leaves it true when its token is
    /// cancelled, and OnNavigatedTo reruns the refresh if it is still true on return.
    /// </summary>
    private bool _isRefreshing;

    /// <summary>
    /// ID for the Camera and Event filter stored in the session
    /// </summary>
    public Guid CameraEventsFilterId => Guid.Parse("daafbe2e-2aee-48c4-9029-d18898f8e354");

    /// <summary>
    /// ID for the time filter stored in the session
    /// </summary>
    public Guid TimeFilterId => Guid.Parse("ee27006a-1ef4-4660-acf1-89a27359e203");

    /// <summary>
    /// Gets if list of cameras is displayed or the filters
    /// </summary>
    public bool IsListMode
    {
        get => _isListMode;
        set => this.SetProperty(ref _isListMode, value);
    }

    /// <summary>
    /// Gets the refresh command executed when view requires a refresh
    /// </summary>
    public IAsyncCommand RefreshCommand { get; }

    /// <summary>
    /// Gets the filter command.
    /// </summary>
    public IAsyncCommand FilterCommand { get; }

    /// <summary>
    /// Gets the switch-mode command.
    /// </summary>
    public IActionCommand SwitchModeCommand { get; }

    /// <summary>
    /// Gets the command that navigates to video camera.
    /// </summary>
    public IAsyncCommand<CameraEventResultItem> GoToVideoCommand { get; }

    /// <summary>
    /// Gets the command to see an event more precisely.
    /// </summary>
    public IActionCommand<CameraEventResultItem> EventInfoCommand { get; }

    /// <summary>
    /// Gets the results.
    /// </summary>
    public IList Results => _results;

    /// <summary>
    /// Gets the results count after applying the filter
    /// </summary>
    public int ResultsCount
    {
        get => _resultsCount;
        private set => this.SetProperty(ref _resultsCount, value);
    }

    /// <summary>
    /// Gets if the result count is greater than the cap (MaxNumberReportResults role advanced setting)
    /// </summary>
    public bool TooManyResults
    {
        get => _tooManyResults;
        set => this.SetProperty(ref _tooManyResults, value);
    }

    /// <summary>
    /// Assigned from outside; while it is null, EventInfoCommand does nothing.
    /// </summary>
    public EventInfoControlViewModel EventInfoCtl
    {
        get => _eventInfoCtl;
        set => SetProperty(ref _eventInfoCtl, value);
    }

    /// <summary>
    /// Gets if we are currently refreshing
    /// </summary>
    public bool IsRefreshing
    {
        get => _isRefreshing;
        set => this.SetProperty(ref _isRefreshing, value);
    }

    /// <summary>
    /// Get if no camera is selected
    /// </summary>
    public bool NoCameraSelected => _cameraEventsFilter.SelectedCameras == null || !_cameraEventsFilter.SelectedCameras.Any();

    /// <summary>
    /// Initializes a new instance of the <see cref="CameraEventsReportPageViewModel"/> class.
    /// </summary>
    /// <param name="navigationService">The navigation service.</param>
    /// <param name="scClient">the securityCenterApi</param>
    /// <param name="thumbnailManager">the thumbnail service.</param>
    /// <param name="toastService">The toast message service.</param>
    /// <param name="timeFormatService">The time format service.</param>
    /// <param name="sessionData">The sessionData.</param>
    /// <param name="roleAdvancedSettingsService">The role advanced settings service</param>
    /// <param name="logger">the logger</param>
    /// <param name="commandBuilder">the command builder</param>
    /// <param name="reportResultsService">the report result service</param>
    /// <param name="executionScopeService">the execution scope service</param>
    public CameraEventsReportPageViewModel(INavigationService navigationService,
        IWorkspaceSecurityCenterClient scClient,
        IThumbnailManager thumbnailManager,
        IToastMessageService toastService,
        ITimeFormatService timeFormatService,
        ISessionData sessionData,
        IRoleAdvancedSettingsService roleAdvancedSettingsService,
        ILogger<CameraEventsReportPageViewModel> logger,
        ICommandBuilder commandBuilder,
        IReportResultsService reportResultsService,
        IExecutionScopeService executionScopeService)
        : base(navigationService, commandBuilder)
    {
        _workspaceSecurityCenterClient = scClient;
        _thumbnailManager = thumbnailManager;
        _toastService = toastService;
        _timeFormatService = timeFormatService;
        _sessionData = sessionData;
        _roleAdvancedSettingsService = roleAdvancedSettingsService;
        _logger = logger;
        _commandBuilder = commandBuilder;
        _reportResultsService = reportResultsService;
        _executionScopeService = executionScopeService;

        // Read once here; the result limits the event-type filters offered and the filter's
        // default types.
        _availableCameraEventTypeFiltersForUser = PrivilegeHelper.GetAvailableEnumValuesForCurrentUser<CameraEventTypeFilter>();

        RefreshCommand = commandBuilder.Build(OnRefreshCommandExecute);
        // FilterCommand comes from the base class's CreateCommand, while the other commands are
        // built directly with the command builder.
        FilterCommand = CreateCommand(OnFilterCommandExecuteAsync);
        SwitchModeCommand = commandBuilder.Build(OnSwitchModeCommandExecute);
        GoToVideoCommand = commandBuilder.Build<CameraEventResultItem>(OnGoToVideoCommandExecute);
        EventInfoCommand = commandBuilder.Build<CameraEventResultItem>(OnEventInfoCommandExecute);
        _cameraEventReport = new CameraEventReport { Timeout = 30000 };
    }

    /// <summary>
    /// Runs as async void, so every failure must be caught here. It loads the item's message,
    /// origin, time and camera name into the info control and only then shows the control. Errors
    /// are logged and not shown to the user.
    /// </summary>
    private async void OnEventInfoCommandExecute(CameraEventResultItem item)
    {
        if (EventInfoCtl == null)
            return;

        try
        {
            await EventInfoCtl.SetEventInfo(_workspaceSecurityCenterClient, item.Message, item.Origin, item.TimestampString, item.CameraName);
            EventInfoCtl.IsVisible = true;
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Failed to see event info");
        }
    }

    /// <summary>
    /// Builds the query from the filters, runs it, turns each result into a row, and starts
    /// thumbnail loading. The cancellation checks between steps let a stale run stop without
    /// overwriting Results.
    /// </summary>
    private async Task RefreshAsync(CancellationToken token)
    {
        // When not logged on, it clears the refresh flag and leaves the current results untouched.
        if (!_workspaceSecurityCenterClient.IsLoggedOn)
        {
            IsRefreshing = false;
            return;
        }

        try
        {
            // The counters are reset first, so an early return for an empty camera list still
            // shows zero. Existing rows stay in the list.
            ResultsCount = 0;
            TooManyResults = false;

            // The built-in default applies unless the role defines its own MaxNumberReportResults
            // value.
            int maxReportResultsCount = AdvancedSettingDefinitions.MaxNumberReportResults.DefaultValue;
            if (_roleAdvancedSettingsService.TryGetValue(AdvancedSettingDefinitions.MaxNumberReportResults.Name, out int maxReportResultsCountSetting))
            {
                maxReportResultsCount = maxReportResultsCountSetting;
            }

            if (_cameraEventReport.Cameras.Count == 0)
            {
                return;
            }

            _cameraEventReport.TimeStart = _timeFilter.ComputeStartDate();
            _cameraEventReport.TimeEnd = _timeFilter.ComputeEndDate();
            _cameraEventReport.EntityLookup = true;
            // One more than the cap is requested so that overflow can be detected. For example,
            // with a cap of 100 the query asks for 101; if 101 distinct rows come back,
            // TooManyResults becomes true and 100 are shown.
            _cameraEventReport.MaxResultsCount = maxReportResultsCount + 1;
            _cameraEventReport.SortOrder = "Descending";

            // With no event type selected, bookmarks and analytics are queried. These defaults
            // stay in the report's Events until the next CameraEventTypeFilters change clears
            // them.
            if (_cameraEventReport.Events.Count == 0)
            {
                CameraEventTypeToEventTypeListConverter cameraEventTypeConverter = new();
                List<string> events = new();
                events.AddRange(cameraEventTypeConverter.Convert(CameraEventTypeFilter.Bookmarks));
                events.AddRange(cameraEventTypeConverter.Convert(CameraEventTypeFilter.Analytics));
                _cameraEventReport.Events.AddRange(events);
            }

            // Returning on cancellation skips the finally block's reset, so IsRefreshing stays
            // true and the refresh can be rerun later.
            if (token.IsCancellationRequested)
                return;

            var result = await _reportResultsService.GetReportResults<MobileBookmarkReportResult>(_cameraEventReport, token);

            // A null result ends the run and keeps the previous rows on screen.
            if (result is null)
            {
                return;
            }

            if (token.IsCancellationRequested)
                return;

            List<CameraEventResultItem> items = new(result.Events.Count);

            foreach (ICameraEventResult res in result.Events)
            {
                // Rows with the same camera, time and event type are skipped. Each check scans
                // every row built so far, so the work grows with the square of the result count.
                if (items.Any(x => x.CameraId == res.CameraGuid && x.Timestamp == res.EventTime && x.EventType == res.EventType))
                {
                    continue;
                }

                // If the camera is missing from the lookup, cameraName stays null.
                result.EntityLookup.TryGetValue(res.CameraGuid, out string cameraName);

                string message = res.Notes;
                string source = res.OriginGuid.ToString();

                // For non-bookmark events, the friendly name of the event type becomes the message
                // and the origin GUID becomes the source. For bookmarks, the notes are kept, and
                // text before the first colon becomes the source: "Lobby:door open" gives source
                // "Lobby".
                if (res.EventType != "CameraLiveBookmarkAdded" &&
                    res.EventType != "CameraPlaybackBookmarkAdded")
                {
                    message = EventToFriendlyNameConverter.Convert(res.EventType);
                }
                else
                {
                    string[] parts = res.Notes.Split(':');
                    if (parts.Length >= 2)
                        source = parts[0];
                }

                CameraEventResultItem item = new CameraEventResultItem(res.CameraGuid, cameraName, res.EventTime, res.TimeZone, message, res.EventType, source, EventInfoCommand, _timeFormatService, _commandBuilder);
                items.Add(item);
            }
            // Counted after duplicates are removed, so it can be one above the cap.
            ResultsCount = items.Count;
            TooManyResults = items.Count > maxReportResultsCount;
            if (token.IsCancellationRequested)
                return;
            // Filter in the view model the number of item (from the most recent)
            var orderedItems = items.Take(maxReportResultsCount).OrderByDescending(item => item.Timestamp).ToList();
            _results.ReplaceRange(orderedItems);
            if (token.IsCancellationRequested)
                return;

            // Thumbnail loading is not awaited: the refresh finishes first, and thumbnail errors
            // are only logged.
            RefreshView(token).OnException(ex =>
            {
                _logger.LogError(ex, "Error occured while refreshing thumbnails");
            }).FireAndForget();
        }
        catch (Exception ex)
        {
            // Failures after cancellation are ignored and keep the old rows; any other failure
            // empties the list.
            if (token.IsCancellationRequested)
                return;

            _results.Clear();
            _logger.LogError(ex, "Error occured while refreshing");
        }
        finally
        {
            // IsRefreshing is cleared only when the run was not cancelled, so a cancelled refresh
            // still looks pending.
            if (!token.IsCancellationRequested)
            {
                IsRefreshing = false;
            }
        }
    }

    /// <summary>
    /// Asks only for rows that still lack a thumbnail, keyed by camera and event time, and stops
    /// early if there is nothing to ask for or the token is cancelled.
    /// </summary>
    private async Task RefreshView(CancellationToken token)
    {
        var requests = _results
            .Where(item => item.Thumbnail == null)
            .Select(item => new ThumbnailRequest(item.CameraId, item.Timestamp))
            .ToList();

        if (token.IsCancellationRequested)
            return;

        if (requests.Count == 0)
            return;

        var thumbnailResponses = await _thumbnailManager.FetchThumbnailsAsync(requests, token);

        AssignThumbnailsFromResponses(thumbnailResponses);
    }

    /// <summary>
    /// Each response goes to the first row with the same camera and timestamp. Rows that share both
    /// but differ in event type get no thumbnail from that response. Null responses and null
    /// thumbnails are skipped.
    /// </summary>
    private void AssignThumbnailsFromResponses(List<ThumbnailResponse> thumbnailResponses)
    {
        if (thumbnailResponses == null || thumbnailResponses.Count <= 0)
            return;

        foreach (ThumbnailResponse thumbnailResponse in thumbnailResponses)
        {
            if (thumbnailResponse.Thumbnail == null)
                continue;

            var item = _results
                .FirstOrDefault(x => x.CameraId == thumbnailResponse.Request.CameraId
                    && x.Timestamp == thumbnailResponse.Request.Timestamp);
            if (item != null)
            {
                item.Thumbnail = thumbnailResponse.Thumbnail.ToImageSource();
            }
        }
    }

    /// <summary>
    /// Receives thumbnails that the manager delivers through its event rather than as the return
    /// value of FetchThumbnailsAsync.
    /// </summary>
    private void OnThumbnailsReceived(object sender, List<ThumbnailResponse> thumbnailResponses)
    {
        AssignThumbnailsFromResponses(thumbnailResponses);
    }

    /// <inheritdoc/>
    public override async Task OnNavigatedTo(NavigationParameters parameters)
    {
        await base.OnNavigatedTo(parameters);
        // Handlers are attached on every arrival and detached in Cleanup on leaving, so they are
        // never attached twice. They are attached before the session filters are copied in, so
        // change notifications raised by Copy reach OnFiltersChanged and fill the report.
        _cameraEventsFilter.PropertyChanged += OnFiltersChanged;
        _thumbnailManager.ThumbnailsReceived += OnThumbnailsReceived;

        if (!parameters.IsNavigatingBack)
        {
            // Load last filter and time range saved in the local session state
            CameraEventsFilter defaultCameraEventsFilter = new CameraEventsFilter().FilterOnlyAvailableCameraEventTypeForUser(_availableCameraEventTypeFiltersForUser);
            _cameraEventsFilter.Copy(_sessionData.Load(CameraEventsFilterId, defaultCameraEventsFilter));
            _timeFilter.Copy(_sessionData.Load(TimeFilterId, new TimeFilter()));

            // With no saved cameras, the filter page opens first; otherwise setting IsRefreshing
            // marks a refresh as pending.
            if (_cameraEventsFilter.SelectedCameras == null || _cameraEventsFilter.SelectedCameras.Count == 0)
            {
                await FilterCommand.ExecuteAsync();
            }
            else
            {
                IsRefreshing = true;
            }
        }
        else if (IsRefreshing)
        {
            // A refresh cancelled when leaving the page is run again on return.
            _ = RefreshCommand.ExecuteAsync();
        }
    }

    /// <inheritdoc/>
    public override async Task OnNavigatedFrom()
    {
        await base.OnNavigatedFrom();
        // Ends the current execution scope, whose token RefreshAsync checks, and detaches the
        // handlers attached on arrival.
        Cleanup();
    }

    /// <inheritdoc/>
    protected override void Destroy(bool destroying)
    {
        // Only when the page is being destroyed does it also clean up and dispose the execution
        // scope service.
        base.Destroy(destroying);
        if (destroying)
        {
            Cleanup();
            _executionScopeService.Dispose();
        }
    }

    private void Cleanup()
    {
        _executionScopeService.EndScope();
        _cameraEventsFilter.PropertyChanged -= OnFiltersChanged;
        _thumbnailManager.ThumbnailsReceived -= OnThumbnailsReceived;
    }

    private async Task OnRefreshCommandExecute()
    {
        try
        {
            // Each refresh opens a new scope and runs under that scope's cancellation token.
            IExecutionScope scope = _executionScopeService.BeginScope();

            await RefreshAsync(scope.CancellationToken);
        }
        catch (Exception e)
        {
            // RefreshAsync catches its own errors, so this mostly handles failures in BeginScope;
            // they are only written to the console.
            Console.WriteLine(e);
        }
    }

    private void OnSwitchModeCommandExecute()
    {
        IsListMode = !IsListMode;
    }

    private void OnFiltersChanged(object sender, PropertyChangedEventArgs e)
    {
        // Copies the chosen cameras into the report and raises change notice for NoCameraSelected,
        // which is computed from the filter.
        if (e.PropertyName == nameof(CameraEventsFilter.SelectedCameras))
        {
            _cameraEventReport.Cameras.Clear();
            _cameraEventReport.Cameras.AddRange(_cameraEventsFilter.SelectedCameras);
            RaisePropertyChanged(nameof(NoCameraSelected));
        }
        else if (e.PropertyName == nameof(CameraEventsFilter.Message))
        {
            _cameraEventReport.DescriptionFilter = _cameraEventsFilter.Message;
        }
        else if (e.PropertyName == nameof(CameraEventsFilter.CameraEventTypeFilters))
        {
            // Each selected type expands into its list of report event types. A null selection
            // leaves Events empty, and RefreshAsync then fills in the bookmark and analytics
            // defaults.
            _cameraEventReport.Events.Clear();

            if (_cameraEventsFilter.CameraEventTypeFilters != null)
            {
                CameraEventTypeToEventTypeListConverter cameraEventTypeConverter = new();
                _cameraEventReport.Events.AddRange(_cameraEventsFilter.CameraEventTypeFilters.Select(filters => cameraEventTypeConverter.Convert(filters)).SelectMany(i => i));
            }
        }
    }

    private async Task OnFilterCommandExecuteAsync()
    {
        // The filter page receives the current filter limited to the types this user may see.
        CameraEventsFilter cameraEventsFilter = _cameraEventsFilter.FilterOnlyAvailableCameraEventTypeForUser(_availableCameraEventTypeFiltersForUser);
        // Entering a message filter is allowed only when this user has access to bookmarks.
        bool canEnterFilterMessage = _availableCameraEventTypeFiltersForUser.Contains(CameraEventTypeFilter.Bookmarks);
        CameraEventsReportFilterParameters filterSelectionParameters =
            new CameraEventsReportFilterParameters(cameraEventsFilter, _availableCameraEventTypeFiltersForUser, _timeFilter, canEnterFilterMessage);
        bool needsRefresh = false;

        try
        {
            var result = await NavigationService.NavigateAsyncWithResult<CameraEventsReportFiltersResult>(Pages.CameraEventsReportFilter.Id, filterSelectionParameters);
            CameraEventsReportFiltersResult filterResult = result.Result;

            // A null result means nothing was chosen, and the filters stay as they were.
            if (filterResult != null)
            {
                // Only the part that changed is copied, saved to the session, and marked as
                // needing a refresh.
                if (!_cameraEventsFilter.Equals(filterResult.CameraEventsFilter))
                {
                    _cameraEventsFilter.Copy(filterResult.CameraEventsFilter);
                    _sessionData.Save(CameraEventsFilterId, _cameraEventsFilter);
                    needsRefresh = true;
                }

                if (!_timeFilter.Equals(filterResult.TimeFilter))
                {
                    _timeFilter.Copy(filterResult.TimeFilter);
                    _sessionData.Save(TimeFilterId, _timeFilter);
                    needsRefresh = true;
                }
            }
        }
        catch (Exception e)
        {
            _logger.LogError(e, "An error has occurred while opening filter");
            _toastService.DisplayShortToast(ResourcesProvider.GetString("STR_ERROR_OPEN_PAGE"));
        }
        finally
        {
            if (needsRefresh)
            {
                // A refresh restarted on return to this page used the old filters, so it runs again.
                if (IsRefreshing)
                    _ = RefreshCommand.ExecuteAsync();
                // Setting IsRefreshing marks a refresh as needed because the filters changed. This
                // runs in finally, so it still happens if an error follows a change that was
                // already saved.
                IsRefreshing = true;
            }
        }
    }

    /// <summary>
    /// A null item is ignored. The item stays selected while the camera check and navigation run,
    /// and finally clears it on every path, including a denied privilege.
    /// </summary>
    private async Task OnGoToVideoCommandExecute(CameraEventResultItem item)
    {
        if (item == null)
        {
            return;
        }

        item.IsSelected = true;

        try
        {
            // Only the Id field of the camera is fetched; the privilege check that follows decides
            // whether playback is allowed.
            var camera = await _workspaceSecurityCenterClient.GetEntityAsync<ICameraEntity>(item.CameraId, new[] { "Id" });
            bool hasAccess = await camera.HasPrivilegesAsync(new List<Guid>(1) { new Guid("{6ab50ae5-c1b0-4c68-b95d-f5d31b1f6911}") });

            if (!hasAccess)
            {
                _toastService.DisplayShortToast(ResourcesProvider.GetString("STR_INSUFFICIENT_PRIVILEGE_TO_VIEW_CAMERA"));
                return;
            }

            // Opens recorded video playing from the event's timestamp rather than live video.
            VideoPlaybackState videoPlaybackState = new VideoPlaybackState() { IsLive = false, IsPlaying = true, Time = item.Timestamp };
            VideoPlayerParameters videoPlayerPageParameters = new VideoPlayerParameters(item.CameraId)
            {
                VideoPlaybackState = videoPlaybackState
            };

            await NavigationService.NavigateAsync(Pages.VideoPlayer.Id, videoPlayerPageParameters);
        }
        catch (Exception e)
        {
            _logger.LogError(e, "An error has occurred while opening video player");
            _toastService.DisplayShortToast(ResourcesProvider.GetString("STR_ERROR_OPEN_PAGE"));
        }
        finally
        {
            item.IsSelected = false;
        }
    }
}
