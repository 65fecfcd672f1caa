/*
 * Keeps the threat level entities, sorted by level then name, and which of them are active,
 * reloading both from the signed-in client. Loading starts in the constructor when already logged
 * on and on every Connected event, which first registers an event filter. Activation or
 * deactivation events and invalidated ThreatLevels entities trigger further reloads, and
 * Disconnected clears everything. RefreshAsync serializes reloads with a one-slot semaphore,
 * builds the models inside a main-thread invoke, then swaps the lists and raises change events.
 * SetActiveThreatLevelAsync activates or deactivates through entity calls, then refreshes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Args;
using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Manager;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Queries;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.General.Services;

/// <summary>
/// Knows the threat levels of the system and the one set on it. Reloaded when the client connects,
/// when a threat level is activated or deactivated, and when a threat level entity changes.
/// </summary>
public sealed class ThreatLevelService : IThreatLevelService
{
    /// <summary>
    /// Matched case-insensitively in OnEventReceived and registered as the event filter in
    /// StartAsync.
    /// </summary>
    private static readonly string[] ThreatLevelEventTypes = ["ThreatLevelActivated", "ThreatLevelDeactivated"];

    private readonly IWorkspaceSecurityCenterClient _scClient;
    private readonly IThreadService _threadService;
    private readonly ILogger<ThreatLevelService> _logger;
    /// <summary>
    /// One RefreshAsync at a time; concurrent callers wait their turn rather than being dropped, so
    /// each trigger gets its own reload.
    /// </summary>
    private readonly SemaphoreSlim _refreshLock = new(1, 1);
    private List<ThreatLevelModel> _threatLevels = new();
    private List<IActiveThreatLevel> _activeThreatLevels = new();
    private ThreatLevelModel _selectedThreatLevel;
    private bool _isRefreshing;

    public ThreatLevelService(IWorkspaceSecurityCenterClient scClient, IThreadService threadService, ILogger<ThreatLevelService> logger)
    {
        _scClient = scClient;
        _threadService = threadService;
        _logger = logger;

        _scClient.Connected += OnConnected;
        _scClient.Disconnected += OnDisconnected;
        _scClient.EventReceived += OnEventReceived;
        _scClient.EntityInvalidated += OnEntityInvalidated;

        // The Connected handler only covers later connections, so an already logged-on client is
        // loaded now, on a pool thread so the constructor does not wait.
        if (_scClient.IsLoggedOn)
        {
            _ = Task.Run(StartAsync);
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public event EventHandler IsRefreshingChanged;

    public event EventHandler Refreshed;

    public event EventHandler SelectedThreatLevelChanged;

    /// <inheritdoc />
    public bool IsRefreshing
    {
        get => _isRefreshing;
        private set
        {
            // Only real changes notify, so each refresh raises one event pair for true and one for
            // false.
            if (_isRefreshing == value)
            {
                return;
            }

            _isRefreshing = value;
            OnPropertyChanged();
            IsRefreshingChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <inheritdoc />
    public ThreatLevelModel SelectedThreatLevel
    {
        get => _selectedThreatLevel;
        private set
        {
            // Compared by Id, not reference: each refresh builds new models, so keeping the same
            // level (old Id A, new model Id A) stores the new instance silently, while A to null
            // raises both events.
            var changed = _selectedThreatLevel?.Id != value?.Id;
            _selectedThreatLevel = value;
            if (!changed)
            {
                return;
            }

            OnPropertyChanged();
            SelectedThreatLevelChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <inheritdoc />
    public IEnumerable<ThreatLevelModel> ThreatLevels => _threatLevels;

    /// <inheritdoc />
    public async Task<bool> RefreshAsync()
    {
        // Returns false without touching the lock when not logged on.
        if (!_scClient.IsLoggedOn)
        {
            return false;
        }

        await _refreshLock.WaitAsync().ConfigureAwait(false);
        IsRefreshing = true;
        try
        {
            var query = new EntityQuery();
            query.EntityTypes.Add("ThreatLevels");
            query.Fields.AddRange(["Name", "Color", "Level"]);
            // Null entities are dropped, then sorted by Level and ties by Name ignoring case; e.g.
            // (2 "beta"), (1 "Zulu"), (1 "alpha") give alpha, Zulu, beta.
            var entities = (await _scClient.GetEntitiesAsync<IThreatLevelEntity>(query).ConfigureAwait(false))
                .Where(entity => entity != null)
                .OrderBy(entity => entity.Level)
                .ThenBy(entity => entity.Name, StringComparer.CurrentCultureIgnoreCase)
                .ToList();

            var manager = await _scClient.GetAsync<ThreatLevelManager>().ConfigureAwait(false);
            // A null result from the manager counts as no active levels, and null items are
            // removed.
            var active = (await manager.GetActiveThreatLevelsAsync().ConfigureAwait(false))?.Where(item => item != null).ToList() ?? new List<IActiveThreatLevel>();

            List<ThreatLevelModel> models = null;
            await _threadService.InvokeOnMainThreadAsync(() =>
            {
                models = entities.Select(ThreatLevelModel.Create).Where(model => model != null).ToList();
                foreach (var model in models)
                {
                    // Selected when any active entry has this Id, whatever its target, so several
                    // models can be selected at once.
                    model.IsSelected = active.Any(item => item.Id == model.Id);
                }
            }).ConfigureAwait(false);

            // The fields get new lists instead of being changed in place, so a ThreatLevels
            // sequence already handed out keeps the old list.
            _threatLevels = models;
            _activeThreatLevels = active;
            OnPropertyChanged(nameof(ThreatLevels));
            // Notification order: ThreatLevels, then SelectedThreatLevel (only on an Id change),
            // then Refreshed.
            SelectedThreatLevel = SelectCurrent(models, active);
            Refreshed?.Invoke(this, EventArgs.Empty);
            return true;
        }
        catch (Exception exception)
        {
            // The lists are replaced only after every load step succeeded, so a failure here
            // leaves the previous data.
            _logger.LogError(exception, "The threat levels could not be loaded");
            return false;
        }
        finally
        {
            IsRefreshing = false;
            _refreshLock.Release();
        }
    }

    /// <summary>
    /// Sets <paramref name="threatLevelId"/> on the whole system; <see cref="Guid.Empty"/> resets
    /// the system, deactivating every threat level set.
    /// </summary>
    public async Task<bool> SetActiveThreatLevelAsync(Guid threatLevelId)
    {
        try
        {
            bool succeeded;
            if (threatLevelId == Guid.Empty)
            {
                succeeded = true;
                // Prefers the active list from the last refresh; if it is empty, falls back to
                // models flagged IsSelected and assumes they are set on the system configuration.
                var targets = _activeThreatLevels.Count > 0
                    ? _activeThreatLevels.ToList()
                    : _threatLevels.Where(model => model.IsSelected).Select(model => (IActiveThreatLevel)new ThreatLevelManager.ActiveThreatLevel { Id = model.Id, TargetId = Guids.SystemConfiguration }).ToList();
                foreach (var active in targets)
                {
                    var entity = await _scClient.GetEntityAsync<IThreatLevelEntity>(active.Id).ConfigureAwait(false);
                    // An entry with no target is treated as set on the system configuration.
                    var target = active.TargetId == Guid.Empty ? Guids.SystemConfiguration : active.TargetId;
                    // Starts true and is ANDed per target, so one missing entity or non-2xx
                    // response gives false while the loop still tries the rest; with no targets it
                    // stays true.
                    succeeded &= entity != null && IsSuccess(await entity.DeactivateAsync(target, true).ConfigureAwait(false));
                }
            }
            else
            {
                var entity = await _scClient.GetEntityAsync<IThreatLevelEntity>(threatLevelId).ConfigureAwait(false);
                succeeded = entity != null && IsSuccess(await entity.ActivateAsync(Guids.SystemConfiguration, true).ConfigureAwait(false));
            }

            // Refreshes whether or not the calls succeeded; the refresh's own result is ignored.
            await RefreshAsync().ConfigureAwait(false);
            return succeeded;
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "The threat level could not be set to {ThreatLevelId}", threatLevelId);
            return false;
        }
    }

    /// <summary>
    /// The threat level set on the system itself, else the first one set anywhere.
    /// </summary>
    internal static ThreatLevelModel SelectCurrent(IList<ThreatLevelModel> models, IList<IActiveThreatLevel> active)
    {
        // Example: active [X on an area, Y on the system] gives Y; [X on an area] gives X; an
        // empty list, or an active Id with no loaded model, gives null.
        var current = active.FirstOrDefault(item => item.TargetId == Guids.SystemConfiguration) ?? active.FirstOrDefault();
        return current == null ? null : models.FirstOrDefault(model => model.Id == current.Id);
    }

    private static bool IsSuccess(IRestResponse response) =>
        response != null && (int)response.StatusCode >= 200 && (int)response.StatusCode < 300;

    private async Task StartAsync()
    {
        try
        {
            var filter = new EventFilter();
            filter.EventTypes.AddRange(ThreatLevelEventTypes);
            // A failed filter registration is only logged, and the refresh below still runs.
            await _scClient.AddFilter(filter).ConfigureAwait(false);
        }
        catch (Exception exception)
        {
            _logger.LogWarning(exception, "The threat level events could not be requested");
        }

        await RefreshAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// Runs on a pool thread so the client's handler returns without waiting for the load.
    /// </summary>
    private void OnConnected(object sender, ConnectedEventArgs e) => _ = Task.Run(StartAsync);

    private void OnDisconnected(object sender, DisconnectedEventArgs e)
    {
        // Clears without contacting the server; SelectedThreatLevel raises its events only if a
        // level was selected.
        _threatLevels = new List<ThreatLevelModel>();
        _activeThreatLevels = new List<IActiveThreatLevel>();
        OnPropertyChanged(nameof(ThreatLevels));
        SelectedThreatLevel = null;
    }

    private void OnEventReceived(object sender, EventReceivedArgs e)
    {
        // A null argument or event is ignored; the refresh task is not awaited.
        if (e?.Event != null && ThreatLevelEventTypes.Contains(e.Event.EventType, StringComparer.OrdinalIgnoreCase))
        {
            _ = RefreshAsync();
        }
    }

    private void OnEntityInvalidated(object sender, EntityInvalidatedArgs e)
    {
        // string.Equals with a null EntityType is false, so such invalidations are ignored.
        if (string.Equals(e?.EntityType, "ThreatLevels", StringComparison.OrdinalIgnoreCase))
        {
            _ = RefreshAsync();
        }
    }

    /// <summary>
    /// Without an argument the caller's member name is used, e.g. IsRefreshing or
    /// SelectedThreatLevel.
    /// </summary>
    private void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
}
