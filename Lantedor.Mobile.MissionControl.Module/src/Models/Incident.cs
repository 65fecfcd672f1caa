/*
 * Immutable snapshot of an incident: its id, display id, type, state, priority, optional owner,
 * UTC trigger time, icon and ARGB colour string, location, procedure position, optional parent,
 * disabled states and recipients. Related entities are referenced only by Guid, so the record
 * holds no nested objects apart from the IncidentLocation and the id collections. Every value is
 * stored exactly as passed, and none of the nullable ids is checked.
 */
using System;
using System.Collections.Generic;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.MissionControl.Enums;

namespace Lantedor.Mobile.MissionControl.Models
{
    public class Incident
    {
        public Guid Id { get; }

        public string Name { get; }

        public Guid TypeId { get; }

        public string Description { get; }

        public string DisplayId { get; }

        public RecipientsMode RecipientsMode { get; }

        public Guid StateId { get; }

        public Guid PriorityId { get; }

        public Guid? OwnerId { get; }

        public DateTime TriggerTimeUtc { get; }

        public Guid IconId { get; }

        public string ArgbColor { get; }

        public IncidentLocation Location { get; }

        public Guid? CurrentStepId { get; }

        public Guid? ProcedureId { get; }

        public int? ProcedureRevision { get; }

        public Guid? ParentId { get; }

        /// <summary>
        /// DisabledStates and RecipientIds keep the caller's list references rather than copies, so
        /// edits made to those lists after construction show up here, unlike the event classes that
        /// copy their id collections.
        /// </summary>
        public IList<Guid> DisabledStates { get; }

        public List<Guid> RecipientIds { get; }

        /// <summary>
        /// recipientsMode comes last among the parameters even though RecipientsMode is declared
        /// earlier, so callers must pass arguments in parameter order, not property order.
        /// </summary>
        public Incident(Guid id,
            string name,
            Guid typeId,
            string description,
            string displayId,
            Guid stateId,
            Guid priorityId,
            Guid? ownerId,
            DateTime triggerTimeUtc,
            Guid iconId,
            string argbColor,
            IncidentLocation location,
            Guid? currentStepId,
            Guid? procedureId,
            int? procedureRevision,
            Guid? parentId,
            IList<Guid> disabledStates,
            List<Guid> recipientIds,
            RecipientsMode recipientsMode)
        {
            Id = id;
            Name = name;
            TypeId = typeId;
            Description = description;
            DisplayId = displayId;
            StateId = stateId;
            PriorityId = priorityId;
            OwnerId = ownerId;
            TriggerTimeUtc = triggerTimeUtc;
            IconId = iconId;
            ArgbColor = argbColor;
            Location = location;
            CurrentStepId = currentStepId;
            ProcedureId = procedureId;
            ProcedureRevision = procedureRevision;
            ParentId = parentId;
            DisabledStates = disabledStates;
            RecipientIds = recipientIds;
            RecipientsMode = recipientsMode;
        }
    }
}
