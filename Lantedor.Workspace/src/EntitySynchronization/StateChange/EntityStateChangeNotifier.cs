using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Workspace.EntitySynchronization.StateChange;

/// <summary>
/// Watches entities through an entity monitor of the Security Center client and raises
/// <see cref="MeaningfulEntityStateChanged"/> when a property of the criteria changes.
/// </summary>
public abstract class EntityStateChangeNotifier : IEntityStateChangeNotifier, IDisposable
{
    /// <summary>
    /// The monitor that keeps the watched entities and detects their changes.
    /// </summary>
    protected readonly IEntityCacheTask _entityCache;

    private readonly EntityStateChangeCriteria _criteria;
    private readonly HashSet<Guid> _listenedTo = new();
    private readonly object _lock = new();

    /// <summary>
    /// Initializes a new instance of the <see cref="EntityStateChangeNotifier"/> class.
    /// </summary>
    protected EntityStateChangeNotifier(IWorkspaceSecurityCenterClient scClient, EntityStateChangeCriteria criteria)
    {
        _criteria = criteria;
        _entityCache = scClient.BuildEntityMonitor();
    }

    /// <inheritdoc />
    public event EventHandler<MeaningfulEntityStateChangeEventArgs> MeaningfulEntityStateChanged;

    /// <summary>
    /// Starts watching the entities; entities already watched are left as they are.
    /// </summary>
    /// <param name="entities">The entities to watch.</param>
    /// <param name="validFlags">The kinds of change the monitor must report.</param>
    public async Task ListenToAsync(IEnumerable<IEntity> entities, uint validFlags)
    {
        foreach (var entity in entities ?? Enumerable.Empty<IEntity>())
        {
            if (entity == null)
            {
                continue;
            }

            lock (_lock)
            {
                if (!_listenedTo.Add(entity.Id))
                {
                    continue;
                }
            }

            await _entityCache.AddEntitiesAsync(new[] { entity });
            // The monitor calls back only when the comparer answers false; true means nothing of the criteria changed.
            await _entityCache.DetectChangeAsync(
                entity.Id,
                validFlags,
                (newState, oldState) => Task.FromResult(_criteria.GetChangedProperties(newState, oldState).Count == 0),
                (newState, oldState) => NotifyListeners(newState, oldState));
        }
    }

    /// <inheritdoc />
    public async Task StopListeningToAsync(Guid entityId)
    {
        lock (_lock)
        {
            if (!_listenedTo.Remove(entityId))
            {
                return;
            }
        }

        await _entityCache.ClearAllDetectionAsync(entityId);
        await _entityCache.RemoveCachedEntityAsync(entityId);
    }

    /// <summary>
    /// Raises <see cref="MeaningfulEntityStateChanged"/> when a property of the criteria changed.
    /// </summary>
    protected virtual Task NotifyListeners(IEntity newState, IEntity oldState)
    {
        var changed = _criteria.GetChangedProperties(newState, oldState);
        if (newState != null && changed.Count > 0)
        {
            MeaningfulEntityStateChanged?.Invoke(this, new MeaningfulEntityStateChangeEventArgs(newState, changed));
        }

        return Task.CompletedTask;
    }

    /// <inheritdoc />
    public void Dispose()
    {
        MeaningfulEntityStateChanged = null;
        _entityCache.Dispose();
        GC.SuppressFinalize(this);
    }
}
