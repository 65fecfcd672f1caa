/*
 * Models the change events recorded against an incident. The abstract IncidentEvent, derived from
 * EventArgs, holds what every event shares: its IncidentEventType, the incident id, the UTC
 * processing time and the instigator id. Each subclass forwards those four values to the protected
 * base constructor and adds the payload of one kind of change, such as a comment, a state, linked
 * incidents or recipient edits. No property has a setter, so an event is fixed once built. Most
 * constructors are marked JsonConstructor, which lets Json.NET build even the internal ones; each
 * of the others is its type's only public constructor, which Json.NET also uses. Collection
 * payloads are copied into new lists.
 */
using System;
using Newtonsoft.Json;

namespace Lantedor.Mobile.MissionControl.Models
{
    /// <summary>
    /// Payload for an added comment: its id and text, both stored as given; CommentChangedEvent has
    /// the same shape, and CommentDeletedEvent keeps only the id.
    /// </summary>
    public class CommentAddedEvent : IncidentEvent
    {
        public Guid CommentId { get; }

        public string Comment { get; }

        [JsonConstructor]
        public CommentAddedEvent(IncidentEventType type,
            Guid incidentId,
            DateTime processTimeUtc,
            Guid instigatorId,
            Guid commentId,
            string comment)
            : base(type, incidentId, processTimeUtc, instigatorId)
        {
            CommentId = commentId;
            Comment = comment;
        }
    }

    /// <summary>
    /// Same fields as CommentAddedEvent; Comment holds the text passed in, and nothing compares it
    /// with earlier text.
    /// </summary>
    public class CommentChangedEvent : IncidentEvent
    {
        public Guid CommentId { get; }

        public string Comment { get; }

        [JsonConstructor]
        public CommentChangedEvent(IncidentEventType type,
            Guid incidentId,
            DateTime processTimeUtc,
            Guid instigatorId,
            Guid commentId,
            string comment)
            : base(type, incidentId, processTimeUtc, instigatorId)
        {
            CommentId = commentId;
            Comment = comment;
        }
    }

    /// <summary>
    /// Carries only CommentId besides the shared base values.
    /// </summary>
    public class CommentDeletedEvent : IncidentEvent
    {
        public Guid CommentId { get; }

        [JsonConstructor]
        public CommentDeletedEvent(IncidentEventType type,
            Guid incidentId,
            DateTime processTimeUtc,
            Guid instigatorId,
            Guid commentId)
            : base(type, incidentId, processTimeUtc, instigatorId)
        {
            CommentId = commentId;
        }
    }

    /// <summary>
    /// Stores the description string passed in; null or empty text is accepted without checks.
    /// </summary>
    public class DescriptionChangedEvent : IncidentEvent
    {
        public string Description { get; }

        [JsonConstructor]
        public DescriptionChangedEvent(IncidentEventType type,
            Guid incidentId,
            DateTime processTimeUtc,
            Guid instigatorId,
            string description)
            : base(type, incidentId, processTimeUtc, instigatorId)
        {
            Description = description;
        }
    }

    internal class DisabledStatesChangedEvent : IncidentEvent
    {
        internal System.Collections.Generic.IReadOnlyCollection<Guid> DisabledStates { get; }

        [JsonConstructor]
        internal DisabledStatesChangedEvent(IncidentEventType type,
            Guid incidentId,
            DateTime processTimeUtc,
            Guid instigatorId,
            System.Collections.Generic.IList<Guid> disabledStates)
            : base(type, incidentId, processTimeUtc, instigatorId)
        {
            // Copies disabledStates into a new list exposed as IReadOnlyCollection, so later edits
            // to the caller's list do not reach the event; a null argument makes the List
            // constructor throw ArgumentNullException.
            DisabledStates = new System.Collections.Generic.List<Guid>(disabledStates);
        }
    }

    /// <summary>
    /// Carries only the document id; no AttachedDocument metadata is embedded in the event.
    /// </summary>
    public class DocumentAttachedEvent : IncidentEvent
    {
        public Guid DocumentId { get; }

        [JsonConstructor]
        public DocumentAttachedEvent(IncidentEventType type,
            Guid incidentId,
            DateTime processTimeUtc,
            Guid instigatorId,
            Guid documentId)
            : base(type, incidentId, processTimeUtc, instigatorId)
        {
            DocumentId = documentId;
        }
    }

    /// <summary>
    /// Internal type, so its public members are still reachable only inside this assembly; it
    /// carries the id of the detached document.
    /// </summary>
    internal class DocumentDetachedEvent : IncidentEvent
    {
        public Guid DocumentId { get; }

        [JsonConstructor]
        public DocumentDetachedEvent(IncidentEventType type,
            Guid incidentId,
            DateTime processTimeUtc,
            Guid instigatorId,
            Guid documentId)
            : base(type, incidentId, processTimeUtc, instigatorId)
        {
            DocumentId = documentId;
        }
    }

    public class ExternalEventAggregatedEvent : IncidentEvent
    {
        /// <summary>
        /// The public type of event as defined by the LantedorConnect API
        /// </summary>
        public string PublicTypeName { get; }

        /// <summary>
        /// The GUID of the entity triggering the event.
        /// </summary>
        public Guid? TriggeringEntity { get; }

        /// <summary>
        /// The GUID of the entity that originates the information of the event being raised
        /// </summary>
        public Guid SourceEntity { get; }

        /// <summary>
        /// TriggeringEntity is nullable, so an event can be built without one, while SourceEntity
        /// always holds a Guid value; all three payload values are stored without checks.
        /// </summary>
        public ExternalEventAggregatedEvent(IncidentEventType type,
            Guid incidentId,
            DateTime processTimeUtc,
            Guid instigatorId,
            string publicTypeName,
            Guid? triggeringEntity,
            Guid sourceEntity)
            : base(type, incidentId, processTimeUtc, instigatorId)
        {
            PublicTypeName = publicTypeName;
            TriggeringEntity = triggeringEntity;
            SourceEntity = sourceEntity;
        }
    }

    public class ExternalIdChangedEvent : IncidentEvent
    {
        public string ExternalId { get; }

        /// <summary>
        /// Expression-bodied constructor that stores the external id string as given, null
        /// included.
        /// </summary>
        public ExternalIdChangedEvent(IncidentEventType type,
            Guid incidentId,
            DateTime processTimeUtc,
            Guid instigatorId,
            string externalId)
            : base(type, incidentId, processTimeUtc, instigatorId) =>
            ExternalId = externalId;
    }

    /// <summary>
    /// ParentId is whatever nullable id the caller passes; null is allowed.
    /// </summary>
    internal class IncidentCreatedEvent : IncidentEvent
    {
        internal Guid? ParentId { get; }

        [JsonConstructor]
        internal IncidentCreatedEvent(IncidentEventType type,
            Guid incidentId,
            DateTime processTimeUtc,
            Guid instigatorId,
            Guid? parentId)
            : base(type, incidentId, processTimeUtc, instigatorId)
        {
            ParentId = parentId;
        }
    }

    /// <summary>
    /// Deriving from EventArgs lets any event be passed to standard EventHandler&lt;T&gt; handlers,
    /// and being abstract it is only ever created through a subclass. The constructor stores Type
    /// as given and does not check that it matches the subclass.
    /// </summary>
    public abstract class IncidentEvent : EventArgs
    {
        public IncidentEventType Type { get; }

        public Guid IncidentId { get; }

        public DateTime ProcessTimeUtc { get; }

        public Guid InstigatorId { get; }

        protected IncidentEvent(IncidentEventType type,
            Guid incidentId,
            DateTime processTimeUtc,
            Guid instigatorId)
        {
            Type = type;
            IncidentId = incidentId;
            ProcessTimeUtc = processTimeUtc;
            InstigatorId = instigatorId;
        }
    }

    internal class LinkedEvent : IncidentEvent
    {
        /// <summary>
        /// Filled with a copy of linkedIncidentIds made by the expression-bodied constructor; a
        /// null sequence throws ArgumentNullException there, and duplicates are kept because List
        /// does not remove them.
        /// </summary>
        internal System.Collections.Generic.IReadOnlyCollection<Guid> LinkedIncidentIds { get; }

        [JsonConstructor]
        internal LinkedEvent(IncidentEventType type,
            Guid incidentId,
            DateTime processTimeUtc,
            Guid instigatorId,
            System.Collections.Generic.IEnumerable<Guid> linkedIncidentIds)
            : base(type, incidentId, processTimeUtc, instigatorId) =>
            LinkedIncidentIds = new System.Collections.Generic.List<Guid>(linkedIncidentIds);
    }

    /// <summary>
    /// Carries the location value as given, with no validation.
    /// </summary>
    internal class LocationChangedEvent : IncidentEvent
    {
        internal Lantedor.Mobile.Interfaces.Data.IncidentLocation Location { get; }

        [JsonConstructor]
        internal LocationChangedEvent(IncidentEventType type,
            Guid incidentId,
            DateTime processTimeUtc,
            Guid instigatorId,
            Lantedor.Mobile.Interfaces.Data.IncidentLocation location)
            : base(type, incidentId, processTimeUtc, instigatorId)
        {
            Location = location;
        }
    }

    /// <summary>
    /// Adds no payload; apart from the base values, the subclass itself is the only information
    /// this event carries.
    /// </summary>
    internal class LocationClearedEvent : IncidentEvent
    {
        public LocationClearedEvent(IncidentEventType type,
            Guid incidentId,
            DateTime processTimeUtc,
            Guid instigatorId)
            : base(type, incidentId, processTimeUtc, instigatorId)
        {
        }
    }

    /// <summary>
    /// PayloadFormat is stored next to the raw Payload string; the constructor neither parses
    /// Payload nor checks it against the format, and DisplayText is kept separate from both.
    /// </summary>
    public class NoteAddedEvent : IncidentEvent
    {
        public string DisplayText { get; }

        public string Payload { get; }

        public Enums.NoteDataFormat PayloadFormat { get; }

        [JsonConstructor]
        public NoteAddedEvent(IncidentEventType type,
            Guid incidentId,
            DateTime processTimeUtc,
            Guid instigatorId,
            string displayText,
            string payload,
            Enums.NoteDataFormat payloadFormat)
            : base(type, incidentId, processTimeUtc, instigatorId)
        {
            DisplayText = displayText;
            Payload = payload;
            PayloadFormat = payloadFormat;
        }
    }

    /// <summary>
    /// Owner is nullable and stored as passed, so consumers must handle a null owner.
    /// </summary>
    internal class OwnershipChangedEvent : IncidentEvent
    {
        internal Guid? Owner { get; }

        [JsonConstructor]
        internal OwnershipChangedEvent(IncidentEventType type,
            Guid incidentId,
            DateTime processTimeUtc,
            Guid instigatorId,
            Guid? owner)
            : base(type, incidentId, processTimeUtc, instigatorId)
        {
            Owner = owner;
        }
    }

    /// <summary>
    /// Carries only a priority id, as a non-nullable Guid.
    /// </summary>
    internal class PriorityChangedEvent : IncidentEvent
    {
        internal Guid PriorityId { get; }

        [JsonConstructor]
        internal PriorityChangedEvent(IncidentEventType type,
            Guid incidentId,
            DateTime processTimeUtc,
            Guid instigatorId,
            Guid priorityId)
            : base(type, incidentId, processTimeUtc, instigatorId)
        {
            PriorityId = priorityId;
        }
    }

    public class ProcedureStepAnsweredEvent : IncidentEvent
    {
        public Enums.ProcedureStepActionType ActionType { get; }

        public Guid? OptionId { get; }

        public string Comment { get; }

        public Guid StepId { get; }

        public Guid NextStepId { get; }

        /// <summary>
        /// OptionId is nullable, so an answer can be built without an option, whereas StepId and
        /// NextStepId are plain Guids; ActionType and Comment are stored as given, with no check
        /// that Comment is present.
        /// </summary>
        public ProcedureStepAnsweredEvent(IncidentEventType type,
            Guid incidentId,
            DateTime processTimeUtc,
            Guid instigatorId,
            Enums.ProcedureStepActionType actionType,
            Guid? optionId,
            string comment,
            Guid stepId,
            Guid nextStepId)
            : base(type, incidentId, processTimeUtc, instigatorId)
        {
            ActionType = actionType;
            OptionId = optionId;
            Comment = comment;
            StepId = stepId;
            NextStepId = nextStepId;
        }
    }

    /// <summary>
    /// Describes recipient edits through an AlterationType, the added and removed id collections
    /// and a RecipientsMode.
    /// </summary>
    internal class RecipientAlteredEvent : IncidentEvent
    {
        internal System.Collections.Generic.IReadOnlyCollection<Guid> AddedRecipients { get; }

        internal System.Collections.Generic.IReadOnlyCollection<Guid> RemovedRecipients { get; }

        internal Enums.AlterationType AlterationType { get; }

        internal Enums.RecipientsMode RecipientsMode { get; }

        [JsonConstructor]
        internal RecipientAlteredEvent(IncidentEventType type,
            Guid incidentId,
            DateTime processTimeUtc,
            Guid instigatorId,
            Enums.AlterationType alterationType,
            System.Collections.Generic.IEnumerable<Guid> addedRecipients,
            System.Collections.Generic.IEnumerable<Guid> removedRecipients,
            Enums.RecipientsMode recipientsMode)
            : base(type, incidentId, processTimeUtc, instigatorId)
        {
            AlterationType = alterationType;
            // Null added or removed sequences become empty lists, so both collections are never
            // null; for example, a null addedRecipients and a removedRecipients holding two ids
            // give counts of 0 and 2. Non-null inputs are copied.
            AddedRecipients = new System.Collections.Generic.List<Guid>(addedRecipients ?? new System.Collections.Generic.List<Guid>());
            RemovedRecipients = new System.Collections.Generic.List<Guid>(removedRecipients ?? new System.Collections.Generic.List<Guid>());
            RecipientsMode = recipientsMode;
        }
    }

    /// <summary>
    /// Carries only a state id, a Guid of the same kind as those held in StateGuids.
    /// </summary>
    public class StateChangedEvent : IncidentEvent
    {
        public Guid StateId { get; }

        [JsonConstructor]
        public StateChangedEvent(IncidentEventType type,
            Guid incidentId,
            DateTime processTimeUtc,
            Guid instigatorId,
            Guid stateId)
            : base(type, incidentId, processTimeUtc, instigatorId)
        {
            StateId = stateId;
        }
    }

    /// <summary>
    /// Carries only the incident type id; nothing here resolves it to an IncidentType.
    /// </summary>
    public class TypeChangedEvent : IncidentEvent
    {
        public Guid IncidentTypeId { get; }

        [JsonConstructor]
        public TypeChangedEvent(IncidentEventType type,
            Guid incidentId,
            DateTime processTimeUtc,
            Guid instigatorId,
            Guid incidentTypeId)
            : base(type, incidentId, processTimeUtc, instigatorId)
        {
            IncidentTypeId = incidentTypeId;
        }
    }

    /// <summary>
    /// The class is public but its constructor and UnlinkedIncidentIds are internal, so code
    /// outside this assembly can receive and type-check the event but cannot create it or read the
    /// ids.
    /// </summary>
    public class UnlinkedEvent : IncidentEvent
    {
        internal System.Collections.Generic.IReadOnlyCollection<Guid> UnlinkedIncidentIds { get; }

        [JsonConstructor]
        internal UnlinkedEvent(IncidentEventType type,
            Guid incidentId,
            DateTime processTimeUtc,
            Guid instigatorId,
            System.Collections.Generic.IEnumerable<Guid> unlinkedIncidentIds)
            : base(type, incidentId, processTimeUtc, instigatorId) =>
            UnlinkedIncidentIds = new System.Collections.Generic.List<Guid>(unlinkedIncidentIds);
    }
}
