/*
 * Holds fixed state ids in StateGuids and models a state as an id, a name and two id arrays,
 * AllowedUsers and OutgoingStateIds. The arrays are stored as passed, so they stay shared with the
 * caller. Equality and hashing use Id only, as in Priority.
 */
using System;

namespace Lantedor.Mobile.MissionControl.Models
{
    /// <summary>
    /// Read-only static ids, created once when the class is first used; the class holds no other
    /// members.
    /// </summary>
    internal class StateGuids
    {
        internal static readonly Guid Closed = new Guid("0CF34BCB-6CA1-4E1B-8DB9-C3F8A51BF3B2");
        internal static readonly Guid New = new Guid("775A9416-BE54-4628-806E-80DAF4DBAE65");
        internal static readonly Guid Parked = new Guid("F397A502-3707-4454-AC50-A86155E7E89F");
        internal static readonly Guid Snoozed = new Guid("025EA3B8-801F-44A6-81C8-720B65D4447E");
        internal static readonly Guid InProgress = new Guid("FD980618-2310-4011-B10E-4C8C73E39750");
        internal static readonly Guid Solved = new Guid("891BB5A8-AC7C-4F5F-8481-639D2B2E5FB8");
    }

    public class State : IEquatable<State>
    {
        public Guid Id { get; }

        public string Name { get; }

        public Guid[] AllowedUsers { get; }

        public Guid[] OutgoingStateIds { get; }

        public State(Guid id,
            string name,
            Guid[] allowedUsers,
            Guid[] outgoingStateIds)
        {
            Id = id;
            Name = name;
            AllowedUsers = allowedUsers;
            OutgoingStateIds = outgoingStateIds;
        }

        /// <summary>
        /// Returns false for null and otherwise compares Id only, so Name and both arrays play no
        /// part.
        /// </summary>
        public bool Equals(State otherState)
        {
            if (otherState == null) return false;
            return Id == otherState.Id;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as State);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
