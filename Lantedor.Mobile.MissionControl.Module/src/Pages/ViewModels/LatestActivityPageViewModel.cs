/*
 * Shows an incident's activity feed as one flat list in which day headers are interleaved with
 * activity items, newest first. Items arrive from paged fetches, where a refresh replaces the list
 * and scrolling appends to it, and from live incident events that match the incident id set on
 * navigation. A semaphore serialises paging so that two scroll triggers for the same offset fetch
 * only once. An execution scope supplies the cancellation token that lets an abandoned fetch
 * return without touching the list. The page also sends new comments for the incident when the
 * user holds the required privilege.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Client.Extensions;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Helpers;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.MissionControl.Enums;
using Lantedor.Mobile.MissionControl.Extension;
using Lantedor.Mobile.MissionControl.Models;
using Lantedor.Mobile.MissionControl.Models.Commands;
using Lantedor.Mobile.MissionControl.Pages.Views;
using Lantedor.Mobile.MissionControl.Services;
using Lantedor.Mobile.MissionControl.Services.Api;
using Lantedor.Mobile.Windows.Controls.Data;
using Microsoft.Extensions.Logging;
using Lantedor.Resources;

namespace Lantedor.Mobile.MissionControl.Pages.ViewModels;

public sealed class LatestActivityPageViewModel : PageViewModelBase
{
    /// <summary>
    /// Page size passed to the events service; each later page starts at the number of non-header
    /// items already shown.
    /// </summary>
    private const int NbActivitiesToGet = 25;

    private readonly IIncidentEventsService _incidentEventsService;
    private readonly IActivitiesBuilderService _activitiesBuilderService;
    private readonly IMCIncidentApiService _incidentApiService;
    private readonly IPageDialogService _pageDialogService;
    private readonly ILogger _logger;
    private readonly IIncidentEventsReceiver _incidentEventsReceiver;
    private readonly IExecutionScopeService _executionScopeService;
    /// <summary>
    /// Lets only one LoadNextActivities fetch run at a time; see the recheck inside that method.
    /// </summary>
    private readonly SemaphoreSlim _activitiesSemaphoreSlim = new(1, 1);

    private bool _canEnterComment;
    private string _comment;
    private bool _isRefreshing;
    private IDisposable _incidentEventObserver;
    private IExecutionScope _executionScope;
    /// <summary>
    /// Set in OnNavigatedTo from LatestActivityParameters; live events pass the filter only when
    /// their IncidentId equals this value.
    /// </summary>
    private Guid _incidentId = Guid.Empty;

    public ObservableRangeCollection<IActivityItem> ActivityItems { get; } = new();

    /// <summary>
    /// FetchActivitiesForIncident sets this to -1 once no further page is expected, and back to 1
    /// when a fresh first page is not the last one.
    /// </summary>
    private int _remainingItemsThreshold = 1;
    public int RemainingItemsThreshold
    {
        get => _remainingItemsThreshold;
        private set => SetProperty(ref _remainingItemsThreshold, value);
    }

    public bool CanEnterComment
    {
        get => _canEnterComment;
        private set => SetProperty(ref _canEnterComment, value);
    }

    public string Comment
    {
        get => _comment;
        set => SetProperty(ref _comment, value);
    }

    public bool IsRefreshing
    {
        get => _isRefreshing;
        set => SetProperty(ref _isRefreshing, value);
    }

    public IAsyncCommand NavigateBackCommand { get; }
    public IAsyncCommand RefreshCommand { get; }
    public IAsyncCommand GetNextActivitiesCommand { get; }
    public IAsyncCommand SendCommentCommand { get; }

    public LatestActivityPageViewModel(INavigationService navigationService,
        IIncidentEventsService incidentEventsService,
        IActivitiesBuilderService activitiesBuilderService,
        IIncidentEventsReceiver incidentEventsReceiver,
        IMCIncidentApiService incidentApiService,
        IUserIdentityClaimsService userIdentityClaimsService,
        IPageDialogService pageDialogService,
        ILogger<LatestActivityPageViewModel> logger,
        ICommandBuilder commandBuilder,
        IExecutionScopeService executionScopeService) : base(navigationService, commandBuilder)
    {
        _incidentEventsService = incidentEventsService;
        _activitiesBuilderService = activitiesBuilderService;
        _incidentEventsReceiver = incidentEventsReceiver;
        _incidentApiService = incidentApiService;
        _pageDialogService = pageDialogService;
        _logger = logger;
        _executionScopeService = executionScopeService;

        NavigateBackCommand = commandBuilder.Build(NavigateBack);

        // Sending is enabled only with a non-empty comment and while no refresh is running.
        SendCommentCommand = commandBuilder
            .Build(ExecuteSendComment, () => !string.IsNullOrEmpty(Comment) && !IsRefreshing);

        GetNextActivitiesCommand = commandBuilder
            .ThatKeepsKeyboardVisibleWhenExecuted()
            .Build(LoadNextActivities);

        RefreshCommand = commandBuilder
            .Build(OnRefreshExecute);

        // Wraps the receiver's event in an observable filtered to the current incident; each match
        // is pushed into the list without being awaited, and Destroy disposes the subscription.
        _incidentEventObserver = Observable.FromEventPattern<IncidentEvent>(
                incidentEventHandler => _incidentEventsReceiver.IncidentEventReceived += incidentEventHandler,
                incidentEventHandler => _incidentEventsReceiver.IncidentEventReceived -= incidentEventHandler)
            .Select(args => args.EventArgs)
            .Where(incidentEvent => incidentEvent.IncidentId == _incidentId)
            .Subscribe(incidentEvent => PushActivity(incidentEvent).FireAndForget());

        // The comment box is enabled only when the user holds this privilege; the check runs once,
        // at construction.
        CanEnterComment = userIdentityClaimsService.HasPrivilege("{269B79D9-003D-4647-BA58-605D03B1CAD3}");
    }

    public override async Task OnNavigatedTo(NavigationParameters parameters)
    {
        await base.OnNavigatedTo(parameters);
        // Clears any draft left from an earlier visit before the parameters are checked.
        Comment = string.Empty;

        // With any other parameter type, the incident id stays as it was and no refresh is
        // flagged.
        if (parameters is not LatestActivityParameters latestActivityParameters)
        {
            return;
        }

        this._incidentId = latestActivityParameters.IncidentId;

        // Setting the flag also disables sending comments, and PushActivity drops live events
        // until the flag is cleared.
        IsRefreshing = true;
    }

    protected override void Destroy(bool destroying)
    {
        base.Destroy(destroying);

        // Releases the live-event subscription and the last refresh scope; nulling both fields
        // means a repeated Destroy finds nothing left to dispose.
        _incidentEventObserver?.Dispose();
        _incidentEventObserver = null;
        _executionScope?.Dispose();
        _executionScope = null;
    }

    private async Task NavigateBack()
    {
        // The finally resets IsBusy even when GoBackAsync throws, and the exception is logged
        // rather than rethrown.
        IsBusy = true;

        try
        {
            await NavigationService.GoBackAsync();
        }
        catch (Exception exc)
        {
            _logger.LogError(exc, "Exception caught while trying to navigate back from incident latest activity page");
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Fetches one page of up to 25 events starting at offset, builds activity items, groups them
    /// by calendar day with the newest first, then replaces the list (offset 0) or appends to it.
    /// Cancellation is checked after each await, so a cancelled fetch leaves the list untouched;
    /// errors are logged and swallowed. Example: with 30 items shown, LoadNextActivities passes
    /// offset 30 and the new rows go below them.
    /// </summary>
    private async Task FetchActivitiesForIncident(Guid incidentId, int offset = 0, CancellationToken token = default)
    {
        try
        {
            var (done, events) = await _incidentEventsService.GetEvents(incidentId, offset, NbActivitiesToGet);

            if (token.IsCancellationRequested)
                return;

            // A null or empty page leaves the list and the threshold unchanged; the finally still
            // clears IsRefreshing.
            if (events?.Any() != true)
                return;

            var activityItems = (await _activitiesBuilderService.BuildAsync(events)).ToList();

            if (token.IsCancellationRequested)
                return;

            // Paging stops when the service reports done or nothing could be built. A first page
            // that is not done turns paging back on, so scrolling works again after a refresh.
            // Later pages keep the current value.
            if (!activityItems.Any() || done)
            {
                RemainingItemsThreshold = -1;
            }
            else if (offset == 0)
            {
                RemainingItemsThreshold = 1;
            }
            
            // GroupBy keeps the order in which keys first appear, so the day groups come out
            // newest day first, each with its items newest first; the key is the date with the
            // time dropped.
            var activityItemGroups = activityItems
                .OrderByDescending(i => i.ActivityTime)
                .GroupBy(i => new DateTime(i.ActivityTime.Year, i.ActivityTime.Month, i.ActivityTime.Day));

            var allItems = new List<IActivityItem>();
            var groups = new List<ActivityItemHeader>();

            foreach (var items in activityItemGroups)
            {
                var header = groups.FirstOrDefault(group => group.Header == items.Key);

                if (header is null)
                {
                    header = new ActivityItemHeader(items.Key);

                    groups.Add(header);
                    allItems.Add(header);
                }

                allItems.AddRange(items);
            }

            // A first page replaces everything, including live items pushed before it; later pages
            // are appended below.
            if (offset == 0)
            {
                ActivityItems.ReplaceRange(allItems);
            }
            else
            {
                ActivityItems.AddRange(allItems);
            }
        }
        catch (Exception exc)
        {
            _logger.LogError(exc, "Exception caught while trying to get incident activities");
        }
        finally
        {
            // Only a fetch that completed or failed clears the flag here; OnRefreshExecute clears
            // it in every case.
            if (!token.IsCancellationRequested)
            {
                IsRefreshing = false;
            }
        }
    }

    private async Task LoadNextActivities()
    {
        // Counts real activities, not headers, before waiting; this count becomes the offset of
        // the next page.
        var nbActivities = ActivityItems.Count(item => item is not ActivityItemHeader);

        await _activitiesSemaphoreSlim.WaitAsync();

        try
        {
            // Check again if current nb activities changed
            var newNbActivities = ActivityItems.Count(item => item is not ActivityItemHeader);

            // If another call appended items while this one waited, the counts differ and this
            // call does nothing. Example: two calls both read 25; the first fetches and the list
            // grows to 50; the second then sees 50 and returns.
            if (nbActivities == newNbActivities)
            {
                // Uses the token from the last refresh's scope, or no token if no refresh has run
                // yet.
                await FetchActivitiesForIncident(_incidentId, nbActivities, _executionScope?.CancellationToken ?? CancellationToken.None);
            }
        }
        finally
        {
            _activitiesSemaphoreSlim.Release();
        }
    }

    private async Task OnRefreshExecute()
    {
        try
        {
            // Each refresh begins a new scope, whose token serves this fetch and later paging.
            _executionScope = _executionScopeService.BeginScope();
            
            await FetchActivitiesForIncident(_incidentId, 0, _executionScope.CancellationToken);
        }
        finally
        {
            // Clears the flag even if the fetch was cancelled or the scope could not be begun.
            IsRefreshing = false;
        }
    }

    /// <summary>
    /// Adds one live event under its day header, or puts a new day header and the item at the top
    /// of the list when that day has no header yet. Events that arrive while a refresh runs are
    /// dropped rather than mixed into a list that the first page will replace.
    /// </summary>
    private async Task PushActivity(IncidentEvent incidentEvent)
    {
        if (IsRefreshing)
        {
            return;
        }

        // The builder takes a list, so the event is wrapped as a one-item list and only the first
        // built item is used; a null or empty result adds nothing.
        var activityItems = await _activitiesBuilderService.BuildAsync(incidentEvent.ObjectToList());
        
        if (activityItems?.FirstOrDefault() is { } activityItem)
        {
            // Matches a header by the calendar date of ActivityTime, the same key the fetch uses
            // for grouping.
            var header = ActivityItems
                .Where(item => item is ActivityItemHeader)
                .Cast<ActivityItemHeader>()
                .FirstOrDefault(group => group.Header == new DateTime(activityItem.ActivityTime.Year, activityItem.ActivityTime.Month, activityItem.ActivityTime.Day));

            if (header is not null)
            {
                var afterHeaderIndex = ActivityItems.IndexOf(header) + 1;
                
                if (afterHeaderIndex < ActivityItems.Count)
                {
                    ActivityItems.Insert(ActivityItems.IndexOf(header) + 1, activityItem);
                }
            }
            else
            {
                var newHeader = new ActivityItemHeader(new DateTime(
                    activityItem.ActivityTime.Year,
                    activityItem.ActivityTime.Month,
                    activityItem.ActivityTime.Day));

                // The item is inserted first and the header in front of it, leaving the header at
                // index 0 and the item at index 1.
                ActivityItems.Insert(0, activityItem);
                ActivityItems.Insert(0, newHeader);
            }
        }
    }

    /// <summary>
    /// Validate returns a success flag and a message. An invalid comment shows that message in an
    /// alert and stays in the box for editing. A valid comment is sent as an AddCommentCommand for
    /// the current incident, and the box is cleared only after the send returns, so the text
    /// remains if the send throws.
    /// </summary>
    private async Task ExecuteSendComment()
    {
        (bool success, var errorMsg) = Comment.Validate();    
        
        if (!success)
        {
            await _pageDialogService.DisplayAlertAsync(ResourcesProvider.GetString("STE_MESSAGE_INFO_INVALID_COMMENT"), errorMsg, ResourcesProvider.GetString("STR_OK"));
            return;
        }
        
        var command = new AddCommentCommand(_incidentId, Comment);
        await _incidentApiService.SendIncidentCommand(command);

        Comment = string.Empty;
    }
}
