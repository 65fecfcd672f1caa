/*
 * Identifies a video generation by an integer, with three fixed values (None 0, Live 1, First 2)
 * and one process-wide counter that hands out every later number. Next maps None and Live to First
 * and otherwise takes the next counter value, so new numbers keep growing across all instances no
 * matter which generation Next is called on. Equality, hashing, ordering, text and serialization
 * all use Number alone, so a deserialized generation equals the static one with the same number.
 */
using System;
using System.Threading;
using Lantedor.Media.Gateway.Client.Interfaces;

namespace Lantedor.Media.Gateway.Client.Common
{
    /// <inheritdoc cref="IGeneration"/>
    public sealed class Generation : IGeneration, IComparable<IGeneration>, IEquatable<IGeneration>
    {
        /// <summary>
        /// Starts at First's number so the first increment yields 3.
        /// </summary>
        private static int s_globalGenerationGenerator = 2; // Generation.First
        public static readonly Generation None = new Generation(0);
        public static readonly Generation Live = new Generation(1);
        public static readonly Generation First = new Generation(2);

        public int Number { get; }

        private Generation(int generationNumber)
        {
            Number = generationNumber;
        }

        public static bool operator ==(Generation left, Generation right)
        {
            if (ReferenceEquals(left, right))
                return true;

            if (ReferenceEquals(left, null))
                return false;

            if (ReferenceEquals(right, null))
                return false;
            
            return left.Equals(right);
        }

        public static bool operator !=(Generation left, Generation right)
        {
            return !(left == right);
        }

        public static IGeneration Deserialize(int serialized)
        {
            return new Generation(serialized);
        }

        /// <remarks>Provides a way to check for nulls for types that can't easily do it`g?.Number`.</remarks>
        public static bool IsNullOrNone(Generation g)
        {
            return g == null || g == Generation.None;
        }

        public IGeneration Next()
        {
            // None and Live both lead to the shared First instance and do not consume a counter
            // value.
            if (this == Live || this == None)
                return First;

            // Interlocked gives concurrent callers distinct numbers; the result ignores this
            // instance's Number, e.g. calling Next twice on First gives #3 then #4.
            var value = Interlocked.Increment(ref s_globalGenerationGenerator);
            return new Generation(value);
        }

        /// <inheritdoc/>
        public bool Equals(IGeneration other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;
            
            return Number == other.Number;
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj) || Equals(obj as IGeneration);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return Number;
        }

        /// <inheritdoc />
        public int CompareTo(IGeneration other)
        {
            // A null other compares as 0, the same result as an equal generation.
            return other == null ? 0 : Number.CompareTo(other.Number);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // Live and None print their names; any other prints '#' and its number, e.g. "#5".
            return this == Live ? "Live" : this == None ? "None" : '#' + Number.ToString();
        }

        /// <inheritdoc />
        public int Serialize()
        {
            return Number;
        }
    }
}
