using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Helpers;

/// <summary>
/// Field object whose relations are fetched through its parent REST object.
/// </summary>
public class FieldObjectWithRelations : FieldObject
{
    /// <summary>
    /// Get a tracked list of <see cref="IFieldObject"/>.
    /// </summary>
    public Task<ObservableCollection<U>> GetFieldObjectRelationAsync<T, U>(string relationId, string elementId,
        bool readOnly, bool allowValueUpdate) where T : FieldObject, new() where U : class, IFieldObject
    {
        // The tracker is created once per relation id and then reused from the parent, so later
        // calls ignore different element ids or flags; ROParent must be set first.
        var tracker = ROParent.GetRelation(relationId, () => new RelationFieldObjectTracker<T, U>(ROParent, relationId, elementId, readOnly, allowValueUpdate));
        return tracker.GetValueAsync();
    }

    /// <summary>
    /// Get a tracked value <see cref="T"/>.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="relationId"></param>
    /// <param name="fieldId"></param>
    /// <returns></returns>
    public Task<T> GetDataRelationAsync<T>(string relationId, string fieldId) where T : struct
    {
        // Same caching by relation id as the object relation getter.
        var tracker = ROParent.GetRelation(relationId, () => new RelationObjectTracker<T>(ROParent, relationId, fieldId));
        return tracker.GetValueAsync();
    }

    /// <summary>
    /// Loads the specified source object into this instance.
    /// </summary>
    /// <param name="source">The source object to load from.</param>
    internal void LoadFrom(FieldObjectWithRelations source)
    {
        // Shares the source's field values as in the base LoadFrom; relation trackers are kept on
        // the parent, not copied.
        base.LoadFrom(source);
    }
}
