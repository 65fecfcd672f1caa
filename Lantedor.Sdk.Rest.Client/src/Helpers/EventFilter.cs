/*
 * Describes which events a subscription wants: sets of entity Guids, event type names, entity type
 * names and custom event type ids, plus whether related entities are expanded. Filters are
 * combined with Build and Merge, diffed with CompareTo into the parts to add and the parts to
 * remove, shrunk with Remove, and converted to and from JSON. The four collections are handled the
 * same way throughout, and ExpandInfo is combined with a logical OR, so merging can turn it on but
 * never off.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using System.Linq;

namespace Lantedor.Sdk.Rest.Client.Helpers
{
    /// <summary>
    /// Used to filter incoming SDK event when subscribing to events using <see cref="Queries.ReportingQueries.SubscribeEvents"/>.
    /// </summary>
    public class EventFilter
    {
        /// <summary>
        /// The list of entity Guid for which the events should be listened against.
        /// By default it is empty, in which case all the system events are going to be substribed to.
        /// </summary>
        public HashSet<Guid> Entities { get; private set; } = new HashSet<Guid>(FairGuidComparer.Default);

        /// <summary>
        /// The list of event types that wants to be subscribed to. By default, empty, all event types are subscribed to.
        /// </summary>
        public List<string> EventTypes { get; private set; } = new List<string>();

        /// <summary>
        /// Entity type names are matched by exact, case-sensitive string equality in Merge, Remove
        /// and CompareTo.
        /// </summary>
        public List<string> EntityTypes { get; private set; } = new List<string>();

        /// <summary>
        /// List of <see cref="Sdk.Event.CustomEventTypeId"/> to subscribe to.
        /// </summary>
        public List<int> CustomEventTypeIds { get; private set; } = new List<int>();

        /// <summary>
        /// Specify if the subscription should provide extra information on the events by exploding all supported properties
        /// of the related entities. Default is true.
        /// </summary>
        /// <remarks>
        /// This can be useful to avoid issuing another GetEntity query for resolving the related entities later when handling
        /// the event. However this should be used with care as the may generate considerately big event notification.
        /// </remarks>
        public bool ExpandInfo { get; set; } = true;

        public EventFilter()
        {
        }

        /// <summary>
        /// Each collection is copied element by element, so the clone shares no collection with
        /// this filter and can be changed on its own.
        /// </summary>
        public EventFilter Clone()
        {
            var clone = new EventFilter();

            var entities = Entities.ToList();
            foreach (var entity in entities)
            {
                clone.Entities.Add(entity);
            }

            EntityTypes.ForEach(clone.EntityTypes.Add);
            EventTypes.ForEach(clone.EventTypes.Add);
            CustomEventTypeIds.ForEach(clone.CustomEventTypeIds.Add);

            clone.ExpandInfo = ExpandInfo;

            return clone;
        }

        public static EventFilter Build(IEnumerable<EventFilter> newFitlers)
        {
            var result = new EventFilter();
            var isFirst = true;

            foreach (var filter in newFitlers)
            {
                // ExpandInfo is cleared before the first merge so that the result ends up as the
                // OR of the inputs: filters with false and true give true, and all false give
                // false. With no filters, the result keeps the default of true.
                if (isFirst)
                {
                    result.ExpandInfo = false;
                    isFirst = false;
                }
                // Merging with updateFilter true unions each collection into the result without
                // adding duplicates.
                result.Merge(filter, true);
            }

            return result;
        }

        /// <summary>
        /// For each collection, computes what is in newFilter but not here (addedFilter) and what
        /// is here but not in newFilter (removedFilter), and sets the matching flag when anything
        /// is found. With Entities {A, B} here and {B, C} in newFilter, addedFilter gets {C},
        /// removedFilter gets {A}, and both flags are true. ExpandInfo is not compared, and both
        /// outputs keep its default of true.
        /// </summary>
        public void CompareTo(EventFilter newFilter, out EventFilter addedFilter, out bool added, out EventFilter removedFilter, out bool removed)
        {
            addedFilter = new EventFilter();
            removedFilter = new EventFilter();
            added = false;
            removed = false;

            foreach (var entityId in newFilter.Entities)
            {
                if (!Entities.Contains(entityId))
                {
                    addedFilter.Entities.Add(entityId);
                    added = true;
                }
            }

            foreach (var entityId in Entities)
            {
                if (!newFilter.Entities.Contains(entityId))
                {
                    removedFilter.Entities.Add(entityId);
                    removed = true;
                }
            }

            foreach (var type in newFilter.EventTypes)
            {
                if (!EventTypes.Contains(type))
                {
                    addedFilter.EventTypes.Add(type);
                    added = true;
                }
            }

            foreach (var type in EventTypes)
            {
                if (!newFilter.EventTypes.Contains(type))
                {
                    removedFilter.EventTypes.Add(type);
                    removed = true;
                }
            }

            foreach (var id in newFilter.CustomEventTypeIds)
            {
                if (!CustomEventTypeIds.Contains(id))
                {
                    addedFilter.CustomEventTypeIds.Add(id);
                    added = true;
                }
            }

            foreach (var id in CustomEventTypeIds)
            {
                if (!newFilter.CustomEventTypeIds.Contains(id))
                {
                    removedFilter.CustomEventTypeIds.Add(id);
                    removed = true;
                }
            }

            foreach (var type in newFilter.EntityTypes)
            {
                if (!EntityTypes.Contains(type))
                {
                    addedFilter.EntityTypes.Add(type);
                    added = true;
                }
            }

            foreach (var type in EntityTypes)
            {
                if (!newFilter.EntityTypes.Contains(type))
                {
                    removedFilter.EntityTypes.Add(type);
                    removed = true;
                }
            }
        }

        /// <summary>
        /// Merge another filter.
        /// </summary>
        /// <param name="newFitler"></param>
        /// <param name="updateFilter">true if the filer should be updated with new parameter</param>
        public bool Merge(EventFilter newFitler, bool updateFilter)
        {
            //Return true if filter cahange

            bool changed = false;

            // Each element missing from this filter sets changed, but it is added only when
            // updateFilter is true, so passing false tests whether a merge would change anything
            // without altering this filter.
            foreach (var entityId in newFitler.Entities)
            {
                if (!Entities.Contains(entityId))
                {
                    if (updateFilter)
                    {
                        Entities.Add(entityId);
                    }
                    changed = true;
                }
            }

            foreach (var eventType in newFitler.EventTypes)
            {
                if (!EventTypes.Contains(eventType))
                {
                    if (updateFilter)
                    {
                        EventTypes.Add(eventType);
                    }
                    changed = true;
                }
            }

            foreach (var eventId in newFitler.CustomEventTypeIds)
            {
                if (!CustomEventTypeIds.Contains(eventId))
                {
                    if (updateFilter)
                    {
                        CustomEventTypeIds.Add(eventId);
                    }
                    changed = true;
                }
            }

            foreach (var type in newFitler.EntityTypes)
            {
                if (!EntityTypes.Contains(type))
                {
                    if (updateFilter)
                    {
                        EntityTypes.Add(type);
                    }
                    changed = true;
                }
            }

            // ExpandInfo can only go from false to true, and that change alone counts as a change.
            bool expandInfo = newFitler.ExpandInfo || ExpandInfo;
            if (ExpandInfo != expandInfo)
            {
                changed = true;
            }

            if (updateFilter)
            {
                ExpandInfo = newFitler.ExpandInfo || ExpandInfo;
            }

            return changed;
        }

        /// <summary>
        /// Removes each listed element that is present here and leaves ExpandInfo alone.
        /// List.Remove drops only the first equal element, so a value listed twice keeps one copy.
        /// </summary>
        public void Remove(EventFilter newFitler)
        {
            foreach (var entityId in newFitler.Entities)
            {
                if (Entities.Contains(entityId))
                {
                    Entities.Remove(entityId);
                }
            }

            foreach (var eventType in newFitler.EventTypes)
            {
                if (EventTypes.Contains(eventType))
                {
                    EventTypes.Remove(eventType);
                }
            }

            foreach (var eventId in newFitler.CustomEventTypeIds)
            {
                if (CustomEventTypeIds.Contains(eventId))
                {
                    CustomEventTypeIds.Remove(eventId);
                }
            }

            foreach (var type in newFitler.EntityTypes)
            {
                if (EntityTypes.Contains(type))
                {
                    EntityTypes.Remove(type);
                }
            }
        }

        /// <summary>
        /// Initializes a new <see cref="EventFilter"/> from a <see cref="JObject"/>.
        /// </summary>
        /// <param name="source">The <see cref="EventFilter"/> equivalent <see cref="JObject"/>.</param>
        /// <returns>The new instance.</returns>
        public static EventFilter FromJObject(JObject source)
        {
            var filter = new EventFilter();

            // ExpandInfo is overwritten only when the value is present; otherwise the default of
            // true stays.
            var expandInfo = source.SelectBoolToken("ExpandInfo");
            if (expandInfo.HasValue)
            {
                filter.ExpandInfo = expandInfo.Value;
            }

            var entities = source.SelectJArrayToken("Entities");
            foreach (var item in entities)
            {
                // Each entity entry is an object whose Key holds the Guid, the shape ToJObject
                // writes; the entry's Value is not read.
                filter.Entities.Add(item.SelectGuidToken("Key").Value);
            }

            var types = source.SelectJArrayToken("EventTypes");
            foreach (var type in types)
            {
                filter.EventTypes.Add(type.Value<string>());
            }

            var customEventIds = source.SelectJArrayToken("CustomEventTypeIds");
            // When this lookup gives null, the custom id list stays empty.
            if (customEventIds != null)
            {
                foreach (var eventId in customEventIds)
                {
                    filter.CustomEventTypeIds.Add(eventId.Value<int>());
                }
            }

            var entityTypes = source.SelectJArrayToken("EntityTypes");
            foreach (var item in entityTypes)
            {
                // Entity types are accepted either as plain strings or as objects holding a string
                // Key.
                if (item.Type == JTokenType.String)
                {
                    var key = item.Value<string>();
                    filter.EntityTypes.Add(key);
                }
                else
                {
                    var jObject = item.Value<JObject>();
                    var key = jObject.SelectStringToken("Key");
                    filter.EntityTypes.Add(key);
                }
            }

            return  filter;
        }

        /// <summary>
        /// Exports the <see cref="EventFilter"/> into a Json <see cref="JObject"/>.
        /// </summary>
        /// <returns>The Json object representing the filter.</returns>
        public JObject ToJObject()
        {
            var json = new JObject();

            var entityKeyArr = new JArray();

            // All five keys are always written, with empty arrays for empty collections.
            json.Add("ExpandInfo", ExpandInfo);

            foreach (var entityKey in Entities)
            {
                var entity = new JObject();
                entity.Add("Key", entityKey.ToString());
                // Each entity is written as an object with its Guid as Key and the fixed Value
                // "All"; FromJObject reads back only the Key.
                entity.Add("Value", "All");
                entityKeyArr.Add(entity);
            }

            json.Add("Entities", entityKeyArr);

            // A fresh array is needed for each key because the one just added now belongs to json.
            entityKeyArr = new JArray();
            foreach (var eventType in EventTypes)
            {
                entityKeyArr.Add(eventType);
            }

            json.Add("EventTypes", entityKeyArr);

            entityKeyArr = new JArray();
            foreach (var type in CustomEventTypeIds)
            {
                entityKeyArr.Add(type);
            }

            json.Add("CustomEventTypeIds", entityKeyArr);

            entityKeyArr = new JArray();
            foreach (var type in EntityTypes)
            {
                entityKeyArr.Add(type);
            }

            json.Add("EntityTypes", entityKeyArr);

            return json;
        }
    }
}
