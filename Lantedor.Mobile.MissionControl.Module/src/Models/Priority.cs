/*
 * Pairs an id with a name; equality and the hash code use Id alone, the same scheme that
 * IncidentType and State use.
 */
using System;

namespace Lantedor.Mobile.MissionControl.Models
{
    public class Priority : IEquatable<Priority>
    {
        public Guid Id { get; }

        public string Name { get; }

        public Priority(Guid id, string name)
        {
            Id = id;
            Name = name;
        }

        /// <summary>
        /// Returns false for null, and Name plays no part in the comparison.
        /// </summary>
        public bool Equals(Priority otherPriority)
        {
            if (otherPriority == null) return false;
            return Id == otherPriority.Id;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Priority);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
