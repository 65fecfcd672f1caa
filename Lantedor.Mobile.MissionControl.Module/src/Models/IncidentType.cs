/*
 * Immutable description of an incident type whose identity is its Id alone: two instances with the
 * same Id are equal and hash alike even if every other property differs. The == operator is not
 * overloaded, so it still compares references.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.MissionControl.Models
{
    public class IncidentType : IEquatable<IncidentType>
    {
        public Guid Id { get; }
        public string Name { get; }
        public string Description { get; }
        public bool IsManuallyTriggerable { get; }
        public Guid? CategoryId { get; }
        public Guid PriorityId { get; }
        public IEnumerable<Guid> SubIncidentIds { get; }
        public string ArgbColor { get; }
        public Guid IconId { get; }
        public Guid? ProcedureId { get; }
        public int? ProcedureRevision { get; }

        public IncidentType(Guid id,
            string name,
            string description,
            bool isManuallyTriggerable,
            Guid? categoryId,
            Guid priorityId,
            IEnumerable<Guid> subIncidentIds,
            string argbColor,
            Guid iconId,
            Guid? procedureId,
            int? procedureRevision)
        {
            Id = id;
            Name = name;
            Description = description;
            IsManuallyTriggerable = isManuallyTriggerable;
            CategoryId = categoryId;
            PriorityId = priorityId;
            SubIncidentIds = subIncidentIds;
            ArgbColor = argbColor;
            IconId = iconId;
            ProcedureId = procedureId;
            ProcedureRevision = procedureRevision;
        }

        /// <summary>
        /// Returns false for null and otherwise compares only Id; for example, two objects with the
        /// same Id and different Name values are equal.
        /// </summary>
        public bool Equals(IncidentType otherType)
        {
            if (otherType == null) return false;
            return Id == otherType.Id;
        }

        /// <summary>
        /// Any argument that is not an IncidentType becomes null through the as cast and so yields
        /// false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as IncidentType);
        }

        /// <summary>
        /// Hashes only Id, matching Equals, so equal instances always share a hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
