/*
 * Turns a JSON incident event into the concrete event class named by its Type property. ReadJson
 * buffers the whole object, Create maps the Type value to a subclass and builds it, and then the
 * serializer passed in fills in the properties. Writing is disabled, so serializing these events
 * falls back to default handling.
 */
using System;
using Lantedor.Mobile.Core.Extensions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lantedor.Mobile.MissionControl.Models.Events
{
    /// <summary>
    /// Converts an <see cref="IncidentEvent"/> JSON element into proper speciliazed incident event
    /// </summary>
    public partial class IncidentEventConverter :
        JsonConverter
    {
        /// <inheritdoc />
        public override bool CanConvert(Type objectType)
        {
            // Accepts IncidentEvent and any type derived from it, so the converter also runs when
            // a concrete event type is requested.
            return typeof(IncidentEvent).IsAssignableFrom(objectType);
        }

        /// <inheritdoc />
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Buffering the whole object lets Type be read wherever it sits among the properties.
            // It also consumes the reader, which is why Populate reads from a new reader over the
            // same JObject.
            JObject jObject = JObject.Load(reader);
            IncidentEvent target = Create(jObject);

            // ToObject in Create uses a default serializer, so the properties are applied again
            // with the serializer handed to ReadJson and its settings. This step is skipped when
            // no subclass matched.
            if(target != null)
                serializer.Populate(jObject.CreateReader(), target);

            return target;
        }

        private IncidentEvent Create(JObject jObject)
        {
            // Type must be present: if the property is absent, the indexer yields null and this
            // call throws.
            IncidentEventType type = jObject["Type"].ToObject<IncidentEventType>();

            // A Type value with no arm here returns null, so a new event type needs an arm or it
            // deserializes as null.
            return type switch
            {
                IncidentEventType.StateChanged => jObject.ToObject<StateChangedEvent>(),
                IncidentEventType.RecipientsAltered => jObject.ToObject<RecipientAlteredEvent>(),
                IncidentEventType.Created => jObject.ToObject<IncidentCreatedEvent>(),
                IncidentEventType.PriorityChanged => jObject.ToObject<PriorityChangedEvent>(),
                IncidentEventType.LocationChanged => jObject.ToObject<LocationChangedEvent>(),
                IncidentEventType.IncidentTypeChanged => jObject.ToObject<TypeChangedEvent>(),
                IncidentEventType.OwnershipChanged => jObject.ToObject<OwnershipChangedEvent>(),
                IncidentEventType.LocationCleared => jObject.ToObject<LocationClearedEvent>(),
                IncidentEventType.ProcedureStepAnswered => jObject.ToObject<ProcedureStepAnsweredEvent>(),
                IncidentEventType.NoteAdded => jObject.ToObject<NoteAddedEvent>(),
                IncidentEventType.DescriptionChanged => jObject.ToObject<DescriptionChangedEvent>(),
                IncidentEventType.CommentAdded => jObject.ToObject<CommentAddedEvent>(),
                IncidentEventType.CommentChanged => jObject.ToObject<CommentChangedEvent>(),
                IncidentEventType.CommentDeleted => jObject.ToObject<CommentDeletedEvent>(),
                IncidentEventType.ExternalEventAggregated => jObject.ToObject<ExternalEventAggregatedEvent>(),
                IncidentEventType.ExternalIdChanged => jObject.ToObject<ExternalIdChangedEvent>(),
                IncidentEventType.DisabledStatesChanged => jObject.ToObject<DisabledStatesChangedEvent>(),
                IncidentEventType.Linked => jObject.ToObject<LinkedEvent>(),
                IncidentEventType.Unlinked => jObject.ToObject<UnlinkedEvent>(),
                IncidentEventType.DocumentAttached => jObject.ToObject<DocumentAttachedEvent>(),
                IncidentEventType.DocumentDetached => jObject.ToObject<DocumentDetachedEvent>(),
                _ => null
            };
        }

        /// <inheritdoc />
        public override bool CanWrite => false;
    }
}
