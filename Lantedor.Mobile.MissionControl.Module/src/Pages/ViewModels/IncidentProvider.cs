/*
 * Keeps an observable, newest-first list of incident items in sync with the server, first through
 * paged fetches and then through live incident events. Fetch methods page through the incident API
 * and drop null, closed and user-filtered incidents. Each remaining incident becomes an item with
 * its icon, owner, state, priority and location resolved, and the items either replace the list or
 * are appended to it. Each event type is routed to a handler, and most handlers go through
 * UpdateIncidentsCollectionAsync, which re-reads the incident under a single-slot semaphore and
 * then adds, removes or updates the matching item. Inserts run on the main thread, removals are
 * batched by a short timer, and InitializeAsync must run before fetching so state and priority
 * names can be resolved.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Lantedor.Client.Extensions;
using Lantedor.Mobile.Core.Cache;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.MissionControl.Data;
using Lantedor.Mobile.MissionControl.Enums;
using Lantedor.Mobile.MissionControl.Models;
using Lantedor.Mobile.MissionControl.Services;
using Lantedor.Mobile.MissionControl.Services.Api;
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.MissionControl.Pages.ViewModels;

internal class IncidentProvider : Bindable, IIncidentProvider, IDisposable
{
    /// <summary>
    /// Single-slot gate that lets only one created-event or collection-update handler read and
    /// change the list at a time. It is not reentrant, which is why UpdateIncidentsCollectionAsync
    /// releases it before recursing to a parent.
    /// </summary>
    private readonly SemaphoreSlim _incidentSemaphoreSlim = new(1, 1);
    private readonly IThreadService _threadService;
    private readonly IMCIncidentApiService _incidentService;
    private readonly IWorkspaceSecurityCenterClient _client;
    private readonly IIncidentEventsReceiver? _incidentEventsReceiver;
    private readonly IIncidentIconApiService _iconService;
    private readonly IIncidentPriorityService _incidentPriorityService;
    private readonly IIncidentStateService _incidentStateService;
    private readonly ICache _cache;
    private readonly ILogger _logger;
    /// <summary>
    /// Interval of 200 ms. RemoveIncidentFromList starts the timer and it stops itself after one
    /// tick, so removals arriving within that window are applied in one batch.
    /// </summary>
    private readonly System.Timers.Timer _timerRemoveIncidents = new(200);
    /// <summary>
    /// Ids waiting for the timer to remove them. Every access locks this list, because the timer
    /// tick runs on a different thread from the event handlers that add to it.
    /// </summary>
    private readonly IList<Guid> _incidentsToRemove = new List<Guid>();
    private string[]? _entriesQueryFields;
    /// <summary>
    /// Set by InitializeAsync. When true, created events and updates for incidents not already in
    /// the list are ignored, but existing items are still updated or removed.
    /// </summary>
    private bool _ignoreNewIncidents;
    /// <summary>
    /// Number of incidents received from the server so far, used as the start offset of the next
    /// page. It counts server results before local filtering, so closed or filtered-out incidents
    /// still advance it.
    /// </summary>
    private int _nextServerOffset;
    private ISet<State>? _states;
    private IList<Priority>? _priorities;
    private IObservable<IncidentEvent>? _incidentEventObserver;
    private readonly CompositeDisposable? _incidentEventCompositeDisposable;

    private string[] EntriesQueryFields
    {
        get
        {
            // Built once on first use and then cached: the client's default entity fields plus six
            // extra fields, requested when SetLocationAsync fetches a location entity.
            if (_entriesQueryFields == null)
            {
                var fieldList = new FieldList(((IEntityGetter)_client).DefaultFields);
                fieldList.AddField(new[]
                {
                    "IsFederatedDirectory",
                    "Link",
                    "FirstName",
                    "LastName",
                    "CameraSubType",
                    "IsPrivacyProtected"
                });
                _entriesQueryFields = fieldList.ToArray();
            }

            return _entriesQueryFields;
        }
    }

    /// <summary>
    /// Replaced only through the Incidents setter so that SetProperty raises change notification;
    /// handlers otherwise change the collection in place.
    /// </summary>
    private ObservableRangeCollection<IncidentItem> _incidents = new();

    public IncidentProvider(
        IMCIncidentApiService incidentService,
        IWorkspaceSecurityCenterClient client,
        IIncidentEventsReceiver? incidentEventsReceiver,
        IIncidentIconApiService iconService,
        IIncidentPriorityService incidentPriorityService,
        IIncidentStateService incidentStateService,
        IThreadService threadService,
        ICache cache,
        ILogger<IncidentProvider> logger)
    {
        _incidentService = incidentService;
        _client = client;
        _incidentEventsReceiver = incidentEventsReceiver;
        _iconService = iconService;
        _cache = cache;
        _incidentPriorityService = incidentPriorityService;
        _incidentStateService = incidentStateService;
        _threadService = threadService;
        _logger = logger;

        // Without a receiver no subscriptions are made, so the list changes only through the fetch
        // methods.
        if (_incidentEventsReceiver is not null)
        {
            // Wraps the receiver's event in an observable; the add and remove delegates hook the
            // handler for each subscription and unhook it when that subscription is disposed.
            _incidentEventObserver = Observable.FromEventPattern<EventHandler<IncidentEvent>, IncidentEvent>(
                    incidentEventHandler => _incidentEventsReceiver.IncidentEventReceived += incidentEventHandler,
                    incidentEventHandler => _incidentEventsReceiver.IncidentEventReceived -= incidentEventHandler)
                .Select(args => args.EventArgs);

            // One filtered subscription per event type, each casting the event and forwarding it
            // to its handler. Keeping them in one CompositeDisposable lets Dispose detach all of
            // them at once. Event types not listed here are dropped.
            _incidentEventCompositeDisposable = new CompositeDisposable
            {
                _incidentEventObserver.Where(x => x is StateChangedEvent)
                    .Subscribe(incidentEvent => OnIncidentStateChanged((StateChangedEvent)incidentEvent)),
                _incidentEventObserver.Where(x => x is IncidentCreatedEvent)
                    .Subscribe(incidentEvent => OnIncidentCreated((IncidentCreatedEvent)incidentEvent)),
                _incidentEventObserver.Where(x => x is LocationChangedEvent)
                    .Subscribe(incidentEvent => OnIncidentLocationChanged((LocationChangedEvent)incidentEvent)),
                _incidentEventObserver.Where(x => x is LocationClearedEvent)
                    .Subscribe(incidentEvent => OnIncidentLocationCleared((LocationClearedEvent)incidentEvent)),
                _incidentEventObserver.Where(x => x is OwnershipChangedEvent)
                    .Subscribe(incidentEvent => OnIncidentOwnershipChanged((OwnershipChangedEvent)incidentEvent)),
                _incidentEventObserver.Where(x => x is PriorityChangedEvent)
                    .Subscribe(incidentEvent => OnIncidentPriorityChanged((PriorityChangedEvent)incidentEvent)),
                _incidentEventObserver.Where(x => x is RecipientAlteredEvent)
                    .Subscribe(incidentEvent => OnIncidentRecipientChanged((RecipientAlteredEvent)incidentEvent)),
                _incidentEventObserver.Where(x => x is TypeChangedEvent)
                    .Subscribe(incidentEvent => OnTypeChanged((TypeChangedEvent)incidentEvent)),
                _incidentEventObserver.Where(x => x is ProcedureStepAnsweredEvent)
                    .Subscribe(incidentEvent => OnIncidentProcedureStepAnswered((ProcedureStepAnsweredEvent)incidentEvent)),
                _incidentEventObserver.Where(x => x is DocumentAttachedEvent)
                    .Subscribe(incidentEvent => OnIncidentDocumentAttached((DocumentAttachedEvent)incidentEvent)),
                _incidentEventObserver.Where(x => x is DocumentDetachedEvent)
                    .Subscribe(incidentEvent => OnIncidentDocumentDetached((DocumentDetachedEvent)incidentEvent))
            };
        }

        // Starts disabled; RemoveIncidentFromList enables it when the first id is queued.
        _timerRemoveIncidents.Elapsed += OnTimerRemoveIncidentsElapsed;
        _timerRemoveIncidents.Enabled = false;
    }
    
    public event EventHandler<IncidentItem>? IncidentAdded;
    
    public event EventHandler<Guid>? IncidentRemoved;
    
    public event EventHandler<IncidentItem>? IncidentLocationUpdated;

    /// <summary>
    /// True once the server reports no further pages, or after GetAsync loads a single incident.
    /// </summary>
    public bool AllIncidentsLoaded { get; private set; }

    public ObservableRangeCollection<IncidentItem> Incidents
    {
        get => _incidents;
        private set => SetProperty(ref _incidents, value);
    }

    public IncidentFilterData? UserFilter { get; set; }

    /// <summary>
    /// Must complete before the first fetch or event: CreateIncidentItemAsync, UpdateState and
    /// UpdatePriority look names up in the lists loaded here and skip them while those lists are
    /// null.
    /// </summary>
    public async Task InitializeAsync(bool ignoreNewIncidents = false)
    {
        _ignoreNewIncidents = ignoreNewIncidents;
        _states = await _incidentStateService.GetStatesAsync();
        _priorities = await _incidentPriorityService.GetPriorities();
    }

    public async Task FetchFirstAsync(int n = 25)
    {
        // When the client is not logged on, nothing is fetched and AllIncidentsLoaded keeps its
        // previous value.
        if (!_client.IsLoggedOn)
            return;

        var args = new IncidentRequestArgs {NbIncidentToDownload = n, IncidentFilterData = UserFilter};
        (bool done, IList<Incident> results) = await _incidentService.GetIncidents(args);
        // Resets the paging offset to the size of the first page; for example, 25 incidents
        // returned with n = 25 gives an offset of 25.
        _nextServerOffset = results?.Count ?? 0;
        await ReplaceIncidentsAsync(results);

        AllIncidentsLoaded = done;
    }

    public async Task FetchNextAsync(int n = 25)
    {
        if (!_client.IsLoggedOn)
            return;

        // The next page starts after the incidents already received from the server. Incidents
        // created or closed on the server since the last fetch can still shift that offset.
        var args = new IncidentRequestArgs {NbIncidentToDownload = n, StartOffset = _nextServerOffset, IncidentFilterData = UserFilter};
        (bool done, IList<Incident> results) = await _incidentService.GetIncidents(args);
        // Advances by the number returned; for example, an offset of 25 and a page of 10 gives 35
        // for the following call.
        _nextServerOffset += results?.Count ?? 0;
        await AddIncidentsAsync(results);

        AllIncidentsLoaded = done;
    }

    public async Task<IList<IncidentItem>> GetAllAsync()
    {
        // Silent requests of 100 incidents per page. Unlike the other fetch methods, this one does
        // not check whether the client is logged on.
        var args = new IncidentRequestArgs
        {
            NbIncidentToDownload = 100,
            StartOffset = 0,
            IsSilent = true,
            IncidentFilterData = UserFilter
        };

        (bool done, IList<Incident> results) = await _incidentService.GetIncidents(args);
        _nextServerOffset = results?.Count ?? 0;
        await ReplaceIncidentsAsync(results);

        // Keeps requesting pages from the running offset and appending them until the server
        // reports done; for example, 230 incidents take pages at offsets 0, 100 and 200.
        while (done == false)
        {
            args.StartOffset = _nextServerOffset;

            (done, results) = await _incidentService.GetIncidents(args);
            _nextServerOffset += results?.Count ?? 0;
            await AddIncidentsAsync(results);
        }

        AllIncidentsLoaded = done;

        // Returns the live collection itself, so later events keep changing what the caller holds.
        return Incidents;
    }

    public async Task<IncidentItem?> GetAsync(Guid incidentId)
    {
        var incident = await _incidentService.GetIncident(incidentId);
        
        // Replaces the whole list with this one incident. If the server returns null, the list is
        // left unchanged and its first existing item is returned.
        if (incident is not null)
            await ReplaceIncidentsAsync(incident.ObjectToList());

        AllIncidentsLoaded = true;
        
        return Incidents.FirstOrDefault();
    }

    private void OnTypeChanged(TypeChangedEvent typeChangedEvent)
    {
        // Event handlers cannot await, so the update runs fire-and-forget and any exception that
        // escapes is only logged.
        UpdateIncidentsCollectionAsync(typeChangedEvent.IncidentId, UpdateTypeAsync)
            .OnException(ex => _logger?.LogError(ex, "Unable to handle type change"))
            .FireAndForget();
    }

    private void OnIncidentLocationCleared(LocationClearedEvent locationClearedEvent)
    {
        UpdateIncidentsCollectionAsync(locationClearedEvent.IncidentId, ClearLocation)
            .OnException(ex => _logger?.LogError(ex, "Unable to handle location clear"))
            .FireAndForget();
    }

    private void OnIncidentRecipientChanged(RecipientAlteredEvent recipientAlteredEvent)
    {
        HandleIncidentRecipientChangedAsync(recipientAlteredEvent)
            .OnException(ex => _logger?.LogError(ex, "Unable to handle recipient changed"))
            .FireAndForget();
    }

    private void OnIncidentPriorityChanged(PriorityChangedEvent priorityChangedEvent)
    {
        UpdateIncidentsCollectionAsync(priorityChangedEvent.IncidentId, UpdatePriority)
            .OnException(ex => _logger?.LogError(ex, "Unable to handle priority changed"))
            .FireAndForget();
    }

    private void OnIncidentOwnershipChanged(OwnershipChangedEvent ownershipChangedEvent)
    {
        UpdateIncidentsCollectionAsync(ownershipChangedEvent.IncidentId, UpdateOwnerAsync)
            .OnException(ex => _logger?.LogError(ex, "Unable to handle OwnershipChanged"))
            .FireAndForget();
    }

    private void OnIncidentLocationChanged(LocationChangedEvent locationChangedEvent)
    {
        UpdateIncidentsCollectionAsync(locationChangedEvent.IncidentId, UpdateLocationAsync)
            .OnException(ex => _logger?.LogError(ex, "Unable to handle LocationChanged"))
            .FireAndForget();
    }

    private void OnIncidentCreated(IncidentCreatedEvent incidentCreatedEvent)
    {
        HandleIncidentCreatedAsync(incidentCreatedEvent)
            .OnException(ex => _logger?.LogError(ex, "Unable to handle IncidentCreated"))
            .FireAndForget();
    }

    private async Task HandleIncidentCreatedAsync(IncidentCreatedEvent incidentCreatedEvent)
    {
        // While new incidents are ignored, the server is not queried at all.
        if (_ignoreNewIncidents)
            return;

        await _incidentSemaphoreSlim.WaitAsync();
        try 
        {
            var incident = await _incidentService.GetIncident(incidentCreatedEvent.IncidentId);

            // IsFilteredOut also returns true for a null result, so an incident deleted before
            // this fetch is skipped.
            if (IsFilteredOut(incident))
                return; 
            
            // Returns null when an item with this id is already listed, and in that case no
            // IncidentAdded is raised.
            var incidentItem = await AddIncidentInListAsync(incident);

            if (incidentItem is not null)
                IncidentAdded?.Invoke(this, incidentItem);
            else
            {
                _logger?.LogDebug("Incident NOT added in the list");
            }
        }
        catch (Exception ex)
        {
            _logger?.LogError(ex, "An error has occurred while adding incident in the list");
        }
        finally
        {
            _incidentSemaphoreSlim.Release();
        }
    }

    private void OnIncidentStateChanged(StateChangedEvent stateEvent)
    {
        UpdateIncidentsCollectionAsync(stateEvent.IncidentId, UpdateState)
            .OnException(ex => _logger?.LogError(ex, "Unable to handle state changed"))
            .FireAndForget();
    }

    private void OnTimerRemoveIncidentsElapsed(object? sender, ElapsedEventArgs e)
    {
        // Runs on a timer thread. The matching items are gathered under the lock, and the removal
        // itself is queued to the main thread, where inserts also happen, with one Reset
        // notification for the whole batch.
        lock (_incidentsToRemove)
        {
            if (_incidentsToRemove.Count > 0)
            {
                List<IncidentItem> incidentsToRemove = _incidents.Where(i => _incidentsToRemove.Contains(i.Id)).ToList();
                _threadService.QueueOnMainThread(() => { _incidents.RemoveRange(incidentsToRemove, NotifyCollectionChangedAction.Reset); });
                // Cleared here rather than in the queued action, so ids queued after this tick
                // start a new batch.
                _incidentsToRemove.Clear();
            }
        }

        // Stopping after a single tick makes the timer one-shot; the next RemoveIncidentFromList
        // call restarts it.
        _timerRemoveIncidents.Stop();
        _timerRemoveIncidents.Enabled = false;
    }

    private void OnIncidentProcedureStepAnswered(ProcedureStepAnsweredEvent procedureStepAnsweredEvent)
    {
        HandleIncidentProcedureStepAnsweredAsync(procedureStepAnsweredEvent)
            .OnException(ex => _logger?.LogError(ex, "Unable to handle IncidentProcedureStepAnswered"))
            .FireAndForget();
    }

    private async Task HandleIncidentProcedureStepAnsweredAsync(ProcedureStepAnsweredEvent procedureStepAnsweredEvent)
    {
        // The incident is re-read to compare procedures. The step advances only when the listed
        // item shows the same procedure as the server copy, so an answer recorded against a
        // different procedure is ignored. This path locks the collection rather than taking the
        // semaphore.
        var incident = await _incidentService.GetIncident(procedureStepAnsweredEvent.IncidentId);
        if (incident is null)
            return;

        lock (_incidents)
        {
            var incidentItem = _incidents.FirstOrDefault(b => b.Id == procedureStepAnsweredEvent.IncidentId);
            if (incidentItem == null || incidentItem.ProcedureId != incident.ProcedureId)
                return;

            incidentItem.CurrentStepId = procedureStepAnsweredEvent.NextStepId;
        }
    }

    private void OnIncidentDocumentAttached(DocumentAttachedEvent documentAttachedEvent)
    {
        // Attached directly without a server call; an event for an incident that is not listed is
        // ignored.
        IncidentItem? incidentItem = _incidents.FirstOrDefault(incident => incident.Id == documentAttachedEvent.IncidentId);
        incidentItem?.AttachDocument(documentAttachedEvent.DocumentId);
    }

    private void OnIncidentDocumentDetached(DocumentDetachedEvent documentDetachedEvent)
    {
        IncidentItem? incidentItem = _incidents.FirstOrDefault(incident => incident.Id == documentDetachedEvent.IncidentId);
        incidentItem?.DetachDocument(documentDetachedEvent.DocumentId);
    }

    private async Task UpdateIncidentsCollectionAsync(Guid incidentId, Func<IncidentItem, Incident, Task>? updateItem)
    {
        // This is the central path for incident events. It re-reads the incident and treats a
        // closed or filtered-out one as missing. If the incident is not listed but is present, it
        // is added, unless new incidents are ignored. If it is listed but missing, its removal is
        // queued. If it is listed and present, updateItem is applied, and in every other case
        // nothing happens. Exceptions inside are logged, not rethrown.
        Guid? parentId = default;

        await _incidentSemaphoreSlim.WaitAsync();
        try
        {
            Incident? incident = await _incidentService.GetIncident(incidentId);

            if (incident != null && IsFilteredOut(incident))
                incident = null;

            IncidentItem? modifiedIncident = _incidents.FirstOrDefault(incidentItem => incidentItem.Id == incidentId);
            
            // For example, a state change can move an unlisted incident into a state that now
            // passes the user filter, so it is added here instead of updated.
            if (_ignoreNewIncidents == false && modifiedIncident is null && incident != null)
            {
                IncidentItem? newIncidentItem = await AddIncidentInListAsync(incident);

                // Null means the same id was listed by another path, so no event is raised and no
                // parent refresh follows.
                if (newIncidentItem is null)
                    return;

                // The parent is refreshed only when this incident is added or removed, not after a
                // plain update.
                parentId = newIncidentItem.ParentId;
                IncidentAdded?.Invoke(this, newIncidentItem);
                _logger?.LogDebug("Collection updated : incident nb {DisplayId} is added", newIncidentItem.DisplayId);
            }
            else if (modifiedIncident is not null)
            {
                // The item is listed but the server copy is gone, closed or filtered out. Its
                // removal is queued, and IncidentRemoved is raised at once, before the timer takes
                // the item out of the collection.
                bool shouldClearCachedIncident = incident is null;

                if (shouldClearCachedIncident)
                {
                    parentId = modifiedIncident.ParentId;
                    RemoveIncidentFromList(modifiedIncident.Id);
                    IncidentRemoved?.Invoke(this, modifiedIncident.Id);
                    _logger?.LogDebug("Collection updated: incident nb {DisplayId} is removed", modifiedIncident.DisplayId);
                }
                else
                {
                    if (updateItem != null)
                        await updateItem(modifiedIncident, incident!);
                }
            }
        }
        catch (Exception ex)
        {
            _logger?.LogError(ex, "An error has occurred while updating incident");
        }
        finally
        {
            _incidentSemaphoreSlim.Release();
        }

        // Runs after the semaphore is released, because SemaphoreSlim is not reentrant and
        // recursing while holding it would wait on itself forever. The parent is refreshed with
        // the same updater, and the chain continues through each parent that is itself added or
        // removed.
        if (parentId.HasValue)
            await UpdateIncidentsCollectionAsync(parentId.Value, updateItem);
    }

    /// <summary>
    /// Every kind of recipient alteration reloads the full recipient list from the server. Any other
    /// alteration type is ignored.
    /// </summary>
    private async Task HandleIncidentRecipientChangedAsync(RecipientAlteredEvent? recipientAlteredEvent)
    {
        switch (recipientAlteredEvent!.AlterationType)
        {
            case AlterationType.Alteration:
            case AlterationType.Dispatch:
            case AlterationType.Forward:
            case AlterationType.Transfer:
            case AlterationType.AutoDispatch:
                    
                await UpdateIncidentsCollectionAsync(recipientAlteredEvent.IncidentId, UpdateRecipient);
                break;
        }
    }

    /// <summary>
    /// Clears only the entity; the GeoCoordinate set by SetLocationAsync keeps its value.
    /// </summary>
    private Task ClearLocation(IncidentItem itemToUpdate, Incident incident)
    {
        itemToUpdate.LocationEntity = null;
        return Task.CompletedTask;
    }

    private Task UpdateRecipient(IncidentItem itemToUpdate, Incident incident)
    {
        // Refills the existing RecipientIds collection in place rather than assigning a new one; a
        // null list from the server leaves it empty.
        itemToUpdate.RecipientMode = incident.RecipientsMode;
        itemToUpdate.RecipientIds.Clear();
        if (incident.RecipientIds != null) 
            incident.RecipientIds.ForEach(id => itemToUpdate.RecipientIds.Add(id));
        
        return Task.CompletedTask;
    }

    private Task UpdatePriority(IncidentItem itemToUpdate, Incident incident)
    {
        // An unknown priority id sets the name to null, while UpdateState leaves the old state
        // unchanged when the id is unknown.
        Priority? priority = _priorities?.FirstOrDefault(priority => priority.Id == incident.PriorityId);
        itemToUpdate.PriorityName = priority?.Name;
        _logger?.LogDebug("Completed priority changed for incident nb {DisplayId}", itemToUpdate.DisplayId);
        
        return Task.CompletedTask;
    }

    private async Task UpdateOwnerAsync(IncidentItem itemToUpdate, Incident incident)
    {
        await SetOwnerNameAsync(incident.OwnerId, itemToUpdate);
    }

    private async Task UpdateLocationAsync(IncidentItem itemToUpdate, Incident incident)
    {
        // Passes fromEvent as true, so IncidentLocationUpdated is raised once the update ends,
        // even if the lookup fails.
        await SetLocationAsync(incident.Location, itemToUpdate, true);
    }

    private Task UpdateState(IncidentItem itemToUpdate, Incident incident)
    {
        State? state = _states?.FirstOrDefault(state => state.Id == incident.StateId);
        if (state != null)
        {
            itemToUpdate.StateId = state.Id;
            itemToUpdate.StateName = state.Name;
            _logger?.LogDebug("Completed state changed for incident nb {DisplayId}", itemToUpdate.DisplayId);
        }
        
        return Task.CompletedTask;
    }

    private async Task UpdateTypeAsync(IncidentItem itemToUpdate, Incident incident)
    {
        // A type change can bring a new color, name, priority, icon, procedure and parent. The new
        // ParentId is the parent that a later add or removal of this incident will refresh.
        itemToUpdate.Color = incident.ArgbColor;
        itemToUpdate.Name = incident.Name;
        Priority? priority = _priorities?.FirstOrDefault(b => b.Id == incident.PriorityId);
        itemToUpdate.PriorityName = priority?.Name;

        // A null icon clears the image rather than keeping the old one.
        var icon = await _iconService.GetIconImage(incident.IconId);
        itemToUpdate.IncidentTypeIconSource = icon?.ToImageSource();
        itemToUpdate.UpdateProcedureOnTypeChanged(incident);
        itemToUpdate.ParentId = incident.ParentId;
    }

    private async Task<IncidentItem?> AddIncidentInListAsync(Incident incident)
    {
        // Returns null for an id that is already listed. The new item is returned as soon as its
        // insertion is queued, before it is actually in the collection.
        IncidentItem? existingIncident = _incidents.FirstOrDefault(i => i.Id == incident.Id);
        if (existingIncident != null)
            return null;

        var incidentItem = await CreateIncidentItemAsync(incident);

        // Keeps the list newest first: the new item goes before the first item triggered earlier
        // than it, or at the end if there is none. For example, with trigger times 5, 3 and 1 and
        // a new incident at 4, the first earlier item is 3 at index 1, so the new item is inserted
        // at index 1.
        IncidentItem? incidentAfter = _incidents.FirstOrDefault(i => i.TriggerTime < incident.TriggerTimeUtc);
        int position = incidentAfter == null ? _incidents.Count : _incidents.IndexOf(incidentAfter);

        _threadService.QueueOnMainThread(() =>
        {
            // Checked again on the main thread, because another queued insert may have listed the
            // same id after the earlier check.
            if (_incidents.Any(item => item.Id == incidentItem.Id))
                return;

            _incidents.Insert(position, incidentItem);
        });

        _logger?.LogDebug("Completed add of incident nb {DisplayId}", incidentItem.DisplayId);

        return incidentItem;
    }

    private void RemoveIncidentFromList(Guid id)
    {
        // Removal is deferred: the id is queued under the lock and the timer is started if it is
        // idle, so several removals within 200 ms are applied together.
        lock (_incidentsToRemove)
        {
            _incidentsToRemove.Add(id);
        }

        if (!_timerRemoveIncidents.Enabled)
        {
            _timerRemoveIncidents.Enabled = true;
            _timerRemoveIncidents.Start();
        }
    }

    private async Task<IncidentItem> CreateIncidentItemAsync(Incident incident)
    {
        // Icon, state and priority are resolved in turn, while the owner and location lookups
        // start without waiting and are awaited together at the end. State and priority keep their
        // constructed values when the id is not found or InitializeAsync has not run.
        var incidentItem = new IncidentItem(incident);

        var icon = await _iconService.GetIconImage(incident.IconId);
        if (icon != null)
            incidentItem.IncidentTypeIconSource = icon.ToImageSource();

        // Started now and awaited in Task.WhenAll below, so it overlaps with the location lookup.
        var taskSetOwner = SetOwnerNameAsync(incident.OwnerId, incidentItem);
        
        State? state = _states?.FirstOrDefault(s => s.Id == incident.StateId);
        if (state != null)
        {
            incidentItem.StateId = state.Id;
            incidentItem.StateName = state.Name;
        }

        Priority? priority = _priorities?.FirstOrDefault(s => s.Id == incident.PriorityId);
        if (priority != null)
        {
            incidentItem.PriorityName = priority.Name;
        }

        var taskSetLocation = Task.CompletedTask;

        if (incident.Location is not null)
        {
            taskSetLocation = SetLocationAsync(incident.Location, incidentItem);
        }

        await Task.WhenAll(taskSetOwner, taskSetLocation);

        return incidentItem;
    }

    private async Task SetOwnerNameAsync(Guid? ownerId, IncidentItem incidentItem)
    {
        // Null and Guid.Empty both mean no owner, and both clear any previous name.
        if (ownerId == null || ownerId == Guid.Empty)
        {
            incidentItem.OwnerName = string.Empty;
            incidentItem.OwnerId = null;
            return;
        }

        try
        {
            // Resolved through the cache keyed by the owner id, and on a miss only the Name field
            // is fetched. If the lookup yields null or throws, the item keeps its previous owner
            // values.
            var owner = await _cache.GetOrCreateAsync(ownerId.Value, () => _client.GetEntityAsync<IUserEntity>(ownerId.Value, "Name"));

            if (owner is not null)
            {
                incidentItem.OwnerName = owner.Name;
                incidentItem.OwnerId = ownerId;
            }
        }
        catch (Exception ex)
        {
            _logger?.LogError(ex, "An error has occurred while updating owner name");
        }
    }

    private async Task SetLocationAsync(IncidentLocation location, IncidentItem incidentItem, bool fromEvent = false)
    {
        IEntity? locationEntity = null;

        try
        {
            // The entity comes from the cache keyed by entity id; a location without an entity id
            // clears the item's entity.
            if (location.EntityId.HasValue)
            {
                locationEntity = await _cache.GetOrCreateAsync(location.EntityId.Value, () => _client.GetEntityAsync<IEntity>(location.EntityId.Value, EntriesQueryFields));
            }

            incidentItem.LocationEntity = locationEntity;
            // Coordinates are set only when both latitude and longitude are present; otherwise
            // they are cleared.
            incidentItem.GeoCoordinate = location is {Latitude: not null, Longitude: not null}
                ? new(location.Latitude.Value, location.Longitude.Value)
                : null;
        }
        catch (Exception ex)
        {
            _logger?.LogError(ex, "An error has occurred while updating location");
        }
        finally
        {
            // Placed in finally so that listeners are notified even when the lookup fails.
            if (fromEvent)
            {
                IncidentLocationUpdated?.Invoke(this, incidentItem);
            }
        }
    }

    private Task ReplaceIncidentsAsync(IList<Incident>? results)
    {
        return AddIncidentsAsync(results, true);
    }

    private async Task AddIncidentsAsync(IList<Incident>? results, bool replaceExisting = false)
    {
        if (results == null)
        {
            return;
        }

        // Closed and filtered-out incidents are dropped first. The items are built concurrently,
        // and Task.WhenAll returns them in input order, so the server order is kept.
        var createIncidentItemsTasks = results.Where(incident => IsFilteredOut(incident) == false)
            .Select(CreateIncidentItemAsync)
            .ToList();
        var incidentItems = await Task.WhenAll(createIncidentItemsTasks);

        if (replaceExisting)
        {
            // Replace swaps the whole contents; otherwise the items are appended with an Add
            // notification.
            Incidents.ReplaceRange(incidentItems);
        }
        else
        {
            Incidents.AddRange(incidentItems, NotifyCollectionChangedAction.Add);
        }
    }
    
    /// <summary>
    /// Checks if the incident is part of the filtered out incidents
    /// </summary>
    /// <param name="incident"></param>
    /// <returns>True if the incident is filtered out, false if not</returns>
    private bool IsFilteredOut(Incident? incident)
    {
        if (incident == null) 
            return true;
        
        // Closed incidents are excluded whatever the user filter says.
        if (incident.StateId == StateGuids.Closed)
            return true;

        // With no user filter, every remaining incident passes.
        return UserFilter?.IsIncidentFilteredOut(incident) ?? false;
    }
    
    public void Dispose()
    {
        // Disposes the event subscriptions, the two API services and the timer; the other injected
        // services are not disposed here.
        _incidentEventCompositeDisposable?.Dispose();
        _incidentService?.Dispose();
        _iconService?.Dispose();
        _timerRemoveIncidents?.Dispose();
    }
}
