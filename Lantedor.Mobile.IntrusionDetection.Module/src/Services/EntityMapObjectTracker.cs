/*
 * Keeps, for each linked entity id, the set of map object ids linked to it, so callers can tell
 * which entities currently have objects on the map. Track and UntrackMapObject ignore map objects
 * with no Link. An entity key is dropped as soon as its last object is untracked, so every key
 * holds at least one id. For example, tracking objects A and B linked to entity E gives {E: {A,
 * B}}; untracking A and then B empties the dictionary, and IsEntityTracked(E) returns false.
 */
namespace Lantedor.Mobile.IntrusionDetection.Services;
using Interfaces.Services;
using Sdk.Rest.Client.Client.Interfaces;

internal class EntityMapObjectTracker : IEntityMapObjectTracker
{
    private readonly Dictionary<Guid, HashSet<Guid>> _trackedEntityMapObjects = [];

    public void Track(IMapObject mapObject)
    {
        if (mapObject.Link is { } entityId)
        {
            if (!IsEntityTracked(entityId))
            {
                _trackedEntityMapObjects.Add(entityId, []);
            }

            _trackedEntityMapObjects[entityId].Add(mapObject.GuidValue);
        }
    }

    public bool IsTracked(IMapObject mapObject)
    {
        // Searches every entity's set by the object's own id rather than by its Link, so the cost
        // grows with the number of tracked entities.
        return _trackedEntityMapObjects.Any(trackedEntity => trackedEntity.Value.Contains(mapObject.GuidValue));
    }

    public bool IsTracked(IEntity entity)
    {
        return IsEntityTracked(entity.Id);
    }

    public void UntrackMapObject(IMapObject mapObject)
    {
        if (mapObject.Link is { } entityId)
        {
            if (IsEntityTracked(entityId))
            {
                _trackedEntityMapObjects[entityId].Remove(mapObject.GuidValue);
                if (_trackedEntityMapObjects[entityId].Count == 0)
                {
                    _trackedEntityMapObjects.Remove(entityId);
                }
            }
        }
    }

    public void UntrackEntity(Guid entityId)
    {
        if (_trackedEntityMapObjects.ContainsKey(entityId))
        {
            _trackedEntityMapObjects.Remove(entityId);
        }
    }

    public bool IsEntityTracked(Guid entityId)
    {
        return _trackedEntityMapObjects.ContainsKey(entityId);
    }

    public IEnumerable<Guid> GetEntitiesBeingTracked()
    {
        // Returns a copied array of keys, so callers can untrack entities while iterating over the
        // result.
        return _trackedEntityMapObjects.Keys.ToArray();
    }
}
