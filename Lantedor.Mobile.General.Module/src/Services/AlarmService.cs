/*
 * Holds an in-memory map of active alarm instances keyed by instance id, shared under one lock by
 * report loads and event handlers. On connection, or at construction when already logged on,
 * StartAsync registers a server event filter for the alarm event types and then reloads the map
 * through RefreshAsync. A disconnect empties the map. Triggered, acknowledged and investigating
 * events update single entries, re-reading the instance from the alarm report where needed, and
 * raise Triggered, Acknowledged, ContextChanged and ItemCountChanged. RunReportAsync turns report
 * rows into AlarmInstance objects, adding alarm names, colors and attached entities fetched from
 * the server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Sdk.Rest.Client.Client.Args;
using Lantedor.Sdk.Rest.Client.Client.Event;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Reports;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Queries;
using Lantedor.Workspace;
using Lantedor.Workspace.Pages;
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging;
using IAlarmInstance = Lantedor.Mobile.Interfaces.Services.IAlarmInstance;

namespace Lantedor.Mobile.General.Services;

/// <summary>
/// Keeps the active alarm instances while the user is signed in: loaded from the alarm report when the client
/// connects, then kept up to date from the alarm events. The count of active alarms is the badge of
/// the alarm page.
/// </summary>
public sealed class AlarmService : IAlarmService, IPageItemCountProvider
{
    /// <summary>
    /// State of an instance once it is acknowledged; every other state is active.
    /// </summary>
    internal const string AcknowledgedState = "Acknowledged";

    /// <summary>
    /// States an instance can have while it is active.
    /// </summary>
    internal static readonly string[] ActiveStates = ["Active", "Investigating", "AcknowledgeRequired", "SourceConditionCleared"];

    /// <summary>
    /// Registered as the server event filter in StartAsync, before the first reload.
    /// </summary>
    private static readonly string[] AlarmEventTypes = ["AlarmTriggered", "AlarmAcknowledged", "AlarmAcknowledgedAlternate", "AlarmForciblyAcked", "AlarmInvestigating"];

    private readonly IWorkspaceSecurityCenterClient _scClient;
    private readonly IReportResultsService _reportResultsService;
    private readonly ILogger<AlarmService> _logger;
    /// <summary>
    /// Keyed by InstanceId and guarded by _lock; every path that adds an entry first checks the
    /// state with IsActive.
    /// </summary>
    private readonly Dictionary<int, IAlarmInstance> _activeAlarms = new();
    private readonly object _lock = new();
    /// <summary>
    /// Reset to Guid.Empty on connect and disconnect, which makes the next StartAsync add a new
    /// filter.
    /// </summary>
    private Guid _filterId = Guid.Empty;
    private bool _disposed;

    public AlarmService(IWorkspaceSecurityCenterClient scClient,
                        IReportResultsService reportResultsService,
                        IRoleAdvancedSettingsService roleAdvancedSettingsService,
                        ILogger<AlarmService> logger)
    {
        _scClient = scClient;
        _reportResultsService = reportResultsService;
        _logger = logger;

        // Example: a role setting of 50 replaces the default, while a missing service, a missing
        // setting or a value of 0 or below keeps the definition's default.
        MaxResultShown = AdvancedSettingDefinitions.MaxNumberReportResults.DefaultValue;
        if (roleAdvancedSettingsService != null
            && roleAdvancedSettingsService.TryGetValue(AdvancedSettingDefinitions.MaxNumberReportResults.Name, out int maxResults)
            && maxResults > 0)
        {
            MaxResultShown = maxResults;
        }

        _scClient.Connected += OnConnected;
        _scClient.Disconnected += OnDisconnected;
        _scClient.EventReceived += OnEventReceived;

        // Already logged on at construction: loading starts on the thread pool instead of waiting
        // for Connected.
        if (_scClient.IsLoggedOn)
        {
            _ = Task.Run(StartAsync);
        }
    }

    public event EventHandler<AcknowledgedEventArgs> Acknowledged;

    public event EventHandler<LoadedEventArgs> Loaded;

    public event EventHandler<TriggeredEventArgs> Triggered;

    public event EventHandler ContextChanged;

    public event EventHandler<ItemCountChangedArgs> ItemCountChanged;

    /// <inheritdoc />
    public IList<IAlarmInstance> ActiveAlarms
    {
        get
        {
            lock (_lock)
            {
                // Returns a new list sorted newest first, so callers can enumerate it while events
                // change the map.
                return _activeAlarms.Values.OrderByDescending(alarm => alarm.TriggerTime).ToList();
            }
        }
    }

    /// <inheritdoc />
    public bool IsLoaded { get; private set; }

    /// <inheritdoc />
    public int MaxResultShown { get; }

    /// <inheritdoc />
    public IAlarmInstance Get(int instanceId)
    {
        lock (_lock)
        {
            // Null for an instance that is not in the map.
            return _activeAlarms.TryGetValue(instanceId, out var instance) ? instance : null;
        }
    }

    /// <inheritdoc />
    public IList<IAlarmInstance> GetEntityActiveAlarms(IEntity entity) => entity == null ? new List<IAlarmInstance>() : GetEntityActiveAlarms(entity.Id);

    /// <inheritdoc />
    public IList<IAlarmInstance> GetEntityActiveAlarms(Guid entityId)
    {
        lock (_lock)
        {
            // An instance matches when the entity is the alarm itself, its source, or one of its
            // attached entities.
            return _activeAlarms.Values
                .Where(alarm => alarm.AlarmId == entityId || alarm.SourceId == entityId || alarm.AttachedEntities.Contains(entityId))
                .OrderByDescending(alarm => alarm.TriggerTime)
                .ToList();
        }
    }

    /// <inheritdoc />
    public async Task<List<object>> GetRelevantEntities(IAlarmInstance alarmInstance, DateTime? seekTime = null)
    {
        ArgumentNullException.ThrowIfNull(alarmInstance);

        // The source is added unless it is empty or the alarm itself; Distinct drops a source that
        // is also attached.
        var ids = new List<Guid>(alarmInstance.AttachedEntities);
        if (alarmInstance.SourceId != Guid.Empty && alarmInstance.SourceId != alarmInstance.AlarmId)
        {
            ids.Add(alarmInstance.SourceId);
        }

        var entities = await _scClient.GetEntitiesAsync<IEntity>(ids.Distinct(), "EntityType").ConfigureAwait(false);
        // Without a seek time, cameras are shown at the alarm's trigger time.
        return ToRelevantEntities(entities, seekTime ?? alarmInstance.TriggerTime);
    }

    /// <inheritdoc />
    public async Task<List<object>> GetRelevantEntities(IAlarmEntity alarmEntity, DateTime seekTime)
    {
        ArgumentNullException.ThrowIfNull(alarmEntity);

        var attached = await alarmEntity.GetAttachedEntitiesAsync().ConfigureAwait(false);
        // A null attachment list gives an empty result.
        return ToRelevantEntities(attached?.ToList(), seekTime);
    }

    /// <inheritdoc />
    public async Task<IAlarmInstance> GetAlarmInstance(int alarmInstanceId)
    {
        // Read from the server: the instance kept here may be older than an action just taken on it.
        var report = new AlarmReport { InstanceId = alarmInstanceId, EntityLookup = true };
        // Null when the report returns no rows; the result is not stored in the active map.
        return (await RunReportAsync(report).ConfigureAwait(false)).FirstOrDefault();
    }

    /// <inheritdoc />
    public async Task<List<IAlarmEntity>> GetCurrentUserRelatedAlarms()
    {
        // Requests alarm entities with name, color and priority, drops nulls and sorts by name
        // ignoring case in the current culture; a failure gives an empty list instead of an
        // exception.
        var query = new EntityQuery();
        query.EntityTypes.Add("Alarms");
        query.Fields.AddRange(["Name", "Color", "Priority"]);
        try
        {
            return (await _scClient.GetEntitiesAsync<IAlarmEntity>(query).ConfigureAwait(false))
                .Where(alarm => alarm != null)
                .OrderBy(alarm => alarm.Name, StringComparer.CurrentCultureIgnoreCase)
                .ToList();
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "The alarms of the user could not be listed");
            return new List<IAlarmEntity>();
        }
    }

    /// <inheritdoc />
    public async Task<List<IAlarmInstance>> QueryAlarmsAsync(List<Guid> alarmIds, bool activeOnly)
    {
        // Asks for one row beyond MaxResultShown, newest first; with 100, up to 101 instances can
        // come back.
        var report = new AlarmReport { EntityLookup = true, MaxResultsCount = MaxResultShown + 1, SortOrder = "Descending" };
        // Null ids leave the report unrestricted by alarm.
        if (alarmIds != null)
        {
            report.Alarms.AddRange(alarmIds);
        }

        if (activeOnly)
        {
            report.States.AddRange(ActiveStates);
        }

        var instances = await RunReportAsync(report).ConfigureAwait(false);
        // With activeOnly the state is checked again after the report, so a row in the
        // acknowledged state is dropped even if the server returns it.
        return instances
            .Where(instance => !activeOnly || IsActive(instance.State))
            .OrderByDescending(instance => instance.TriggerTime)
            .ToList();
    }

    /// <summary>
    /// Reloads the active alarms from the server.
    /// </summary>
    public async Task RefreshAsync()
    {
        // The map is replaced as a whole under the lock; Loaded and the count are raised after the
        // lock is released.
        var active = await QueryAlarmsAsync(null, true).ConfigureAwait(false);
        lock (_lock)
        {
            _activeAlarms.Clear();
            foreach (var instance in active)
            {
                _activeAlarms[instance.InstanceId] = instance;
            }
        }

        IsLoaded = true;
        Loaded?.Invoke(this, new LoadedEventArgs(active));
        RaiseCountChanged();
    }

    public void Dispose()
    {
        // A second call does nothing.
        if (_disposed)
        {
            return;
        }

        _disposed = true;
        _scClient.Connected -= OnConnected;
        _scClient.Disconnected -= OnDisconnected;
        _scClient.EventReceived -= OnEventReceived;
    }

    /// <summary>
    /// Tells whether an instance in <paramref name="state"/> still waits for an acknowledgement.
    /// </summary>
    internal static bool IsActive(string state) =>
        !string.IsNullOrEmpty(state) && !string.Equals(state, AcknowledgedState, StringComparison.OrdinalIgnoreCase);

    private static List<object> ToRelevantEntities(IEnumerable<IEntity> entities, DateTime seekTime)
    {
        var result = new List<object>();
        // Null entities are skipped, and a null sequence gives an empty list.
        foreach (var entity in entities?.Where(entity => entity != null) ?? [])
        {
            // Cameras are wrapped with the seek time as VideoWidgetData; other entities are
            // returned as they are.
            result.Add(entity is ICameraEntity camera ? new VideoWidgetData(camera, seekTime) : entity);
        }

        return result;
    }

    private async Task StartAsync()
    {
        try
        {
            // The filter is added once per connection before the reload; a failure in either step
            // is only logged.
            if (_filterId == Guid.Empty)
            {
                var filter = new EventFilter();
                filter.EventTypes.AddRange(AlarmEventTypes);
                _filterId = await _scClient.AddFilter(filter).ConfigureAwait(false);
            }

            await RefreshAsync().ConfigureAwait(false);
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "The active alarms could not be loaded");
        }
    }

    private async Task<List<IAlarmInstance>> RunReportAsync(AlarmReport report)
    {
        // A null result or one without rows gives an empty list.
        var result = await _reportResultsService.GetReportResults<AlarmReportResult>(report).ConfigureAwait(false);
        if (result?.AlarmInstances == null)
        {
            return new List<IAlarmInstance>();
        }

        // Each distinct alarm is fetched once for all its instances.
        var alarmIds = result.AlarmInstances.Select(instance => instance.Guid).Distinct().ToList();
        Dictionary<Guid, IAlarmEntity> alarms;
        try
        {
            // Duplicate ids keep their first entity; if the download fails, rows are still built
            // with names from the report's lookup.
            alarms = (await _scClient.GetEntitiesAsync<IAlarmEntity>(alarmIds, "Name", "Color").ConfigureAwait(false))
                .Where(alarm => alarm != null)
                .GroupBy(alarm => alarm.Id)
                .ToDictionary(group => group.Key, group => group.First());
        }
        catch (Exception exception)
        {
            _logger.LogWarning(exception, "The alarms of the report could not be downloaded");
            alarms = new Dictionary<Guid, IAlarmEntity>();
        }

        var instances = new List<IAlarmInstance>();
        foreach (var row in result.AlarmInstances)
        {
            try
            {
                // alarm stays null for an alarm that was not downloaded.
                alarms.TryGetValue(row.Guid, out var alarm);
                var attached = new List<Guid>();
                if (alarm != null)
                {
                    try
                    {
                        var attachedEntities = await alarm.GetAttachedEntitiesAsync().ConfigureAwait(false);
                        // Attached entities are read per row, so an alarm with several instances
                        // is asked once for each.
                        attached.AddRange(attachedEntities?.Where(entity => entity != null).Select(entity => entity.Id) ?? []);
                    }
                    catch (Exception exception)
                    {
                        // A failure here only leaves the attached list empty.
                        _logger.LogDebug(exception, "No attached entities for alarm {AlarmId}", row.Guid);
                    }
                }

                // The alarm name comes from the entity first and the report's lookup otherwise;
                // the acknowledger uses the row's own text when it has one, and an empty color
                // becomes null.
                instances.Add(new AlarmInstance(row,
                    alarm?.Name ?? Lookup(result, row.Guid),
                    Lookup(result, row.TriggerEntity),
                    string.IsNullOrEmpty(row.AckByString) ? Lookup(result, row.AckBy) : row.AckByString,
                    Lookup(result, row.InvestigatedBy),
                    attached,
                    string.IsNullOrEmpty(alarm?.Color) ? null : alarm.Color));
            }
            catch (Exception exception)
            {
                // A row that fails is skipped and the other rows are still returned.
                _logger.LogError(exception, "Alarm instance {InstanceId} could not be read", row.InstanceID);
            }
        }

        return instances;
    }

    /// <summary>
    /// Empty ids, and ids missing from the lookup, give null.
    /// </summary>
    private static string Lookup(ReportResult result, Guid id) =>
        id != Guid.Empty && result.EntityLookup.TryGetValue(id, out var name) ? name : null;

    private void OnConnected(object sender, ConnectedEventArgs e)
    {
        // Cleared so StartAsync adds a new filter for this connection.
        _filterId = Guid.Empty;
        _ = Task.Run(StartAsync);
    }

    private void OnDisconnected(object sender, DisconnectedEventArgs e)
    {
        lock (_lock)
        {
            // The map is emptied and the count raised as 0; Acknowledged is not raised for the
            // dropped instances.
            _activeAlarms.Clear();
        }

        _filterId = Guid.Empty;
        IsLoaded = false;
        RaiseCountChanged();
    }

    private void OnEventReceived(object sender, EventReceivedArgs e)
    {
        // Null args or an unhandled event type fall through without effect; triggered and
        // investigating events start a task that is not awaited, while an acknowledgement removes
        // the entry at once.
        switch (e?.Event)
        {
            case AlarmTriggeredEvent triggered:
                _ = OnAlarmTriggeredAsync(triggered);
                break;
            case AlarmAcknowledgedEvent acknowledged:
                OnAlarmAcknowledged(acknowledged.InstanceId);
                break;
            case AlarmInvestigatingEvent investigating:
                _ = OnAlarmChangedAsync(investigating.InstanceId);
                break;
        }
    }

    private async Task OnAlarmTriggeredAsync(AlarmTriggeredEvent triggered)
    {
        try
        {
            var report = new AlarmReport { InstanceId = triggered.InstanceId, EntityLookup = true };
            // Only a row with this instance id is used.
            var instance = (await RunReportAsync(report).ConfigureAwait(false)).FirstOrDefault(found => found.InstanceId == triggered.InstanceId);
            // An instance already acknowledged when read is not added and raises nothing.
            if (instance == null || !IsActive(instance.State))
            {
                return;
            }

            lock (_lock)
            {
                // Overwrites an existing entry, so a repeated trigger event keeps a single entry.
                _activeAlarms[instance.InstanceId] = instance;
            }

            Triggered?.Invoke(this, new TriggeredEventArgs(new List<IAlarmInstance> { instance }));
            ContextChanged?.Invoke(this, EventArgs.Empty);
            RaiseCountChanged();
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "Triggered alarm instance {InstanceId} could not be read", triggered.InstanceId);
        }
    }

    private async Task OnAlarmChangedAsync(int instanceId)
    {
        try
        {
            var report = new AlarmReport { InstanceId = instanceId, EntityLookup = true };
            var instance = (await RunReportAsync(report).ConfigureAwait(false)).FirstOrDefault(found => found.InstanceId == instanceId);
            if (instance == null)
            {
                return;
            }

            // An investigating event for an instance that is no longer active is handled as an
            // acknowledgement.
            if (!IsActive(instance.State))
            {
                OnAlarmAcknowledged(instanceId);
                return;
            }

            lock (_lock)
            {
                _activeAlarms[instanceId] = instance;
            }

            ContextChanged?.Invoke(this, EventArgs.Empty);
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "Alarm instance {InstanceId} could not be read", instanceId);
        }
    }

    private void OnAlarmAcknowledged(int instanceId)
    {
        IAlarmInstance removed;
        lock (_lock)
        {
            // An id not in the map raises nothing; the events are raised after the lock is
            // released.
            if (!_activeAlarms.Remove(instanceId, out removed))
            {
                return;
            }
        }

        Acknowledged?.Invoke(this, new AcknowledgedEventArgs(new List<IAlarmInstance> { removed }));
        ContextChanged?.Invoke(this, EventArgs.Empty);
        RaiseCountChanged();
    }

    private void RaiseCountChanged()
    {
        int count;
        lock (_lock)
        {
            // The count is read under the lock, but the event is raised outside it.
            count = _activeAlarms.Count;
        }

        ItemCountChanged?.Invoke(this, new ItemCountChangedArgs(count));
    }
}
