using System.Collections.Generic;
using System.Collections.ObjectModel;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Interfaces.Extensions;

public static class ObservableCollectionExtensions
{
    /// <summary>
    /// Syncs the collection in place with newEntityValues, so bound views see only the removals and
    /// additions, not a full reset.
    /// </summary>
    public static void UpdateRelations<T>(this ObservableCollection<T> collection, IList<IEntity> newEntityValues)
        where T : IEntity
    {
        // Remove entities that are no longer part of the current set
        for (var i = collection.Count - 1; i >= 0; i--)
        {
            // Walks backwards so RemoveAt does not shift indexes still to be visited.
            if (!newEntityValues.Contains(collection[i]))
            {
                collection.RemoveAt(i);
            }
        }

        // Add new entities we don't have yet
        foreach (var newEntityValue in newEntityValues)
        {
            // Throws InvalidCastException if a new value is not a T.
            var t = (T)newEntityValue;
            if (!collection.Contains(t))
            {
                collection.Add(t);
            }
        }
    }
}
