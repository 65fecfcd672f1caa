/*
 * Adds two helpers: one replaces JSON objects in an observable collection by matching a Guid key,
 * and one runs an action over each element of a sequence.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Helpers
{
    public static class CollectionExtensions
    {
        public static void ReplaceItem(this ObservableCollection<JObject> collection, string keyName, Guid keyValue, JObject newValue)
        {
            for (var i = 0; i < collection.Count; i++)
            {
                var item = collection[i];
                var guid = item.SelectGuidToken(keyName);
                // Every item whose key matches is replaced, not just the first; if none match,
                // nothing changes.
                if (guid == keyValue)
                {
                    collection[i] = newValue;
                }
            }
        }

        public static void ForEach<T>(this IEnumerable<T> data, Action<T> func)
        {
            foreach (var item in data)
            {
                func(item);
            }
        }
    }
}
