/*
 * Defines the serializable base for correlation conditions, which subclasses implement to evaluate
 * a root datum against an array of test data and to clone themselves. Equals, the == and !=
 * operators and GetHashCode all use ConditionId and ConditionName. The KnownType list lets the
 * data contract serializer round-trip the two listed subclasses through a Condition-typed member.
 */
using System;
using System.Runtime.Serialization;
using Lantedor.Plugins.Correlation.Models;
using Lantedor.Plugins.Correlation.Rules.ConditionTypes;
using Newtonsoft.Json;

namespace Lantedor.Plugins.Correlation.Rules
{
    [DataContract]
    [KnownType(typeof(LogicalCondition))]
    [KnownType(typeof(ValueCondition))]
    public abstract class Condition : IEquatable<Condition>, IExtensibleDataObject
    {
        [DataMember]
        public string ConditionName { get; set; }

        [DataMember]
        public Guid ConditionId { get; set; }

        protected Condition() {
            ConditionName = string.Empty;
            // Every new instance gets a fresh identifier, so two separately built conditions with
            // the same name are not equal.
            ConditionId = Guid.NewGuid();
        }

        public abstract bool[] Evaluate(CorrelatedDatum root, CorrelatedDatum[] tests);

        public abstract Condition Clone();

        /// <summary>
        /// Builds an array with one slot per test, each set to v; for three tests and v false it
        /// yields [false, false, false].
        /// </summary>
        protected bool[] CreateTruthArray<T>(T[] tests, bool v) {
            var results = new bool[tests.Length];
            for (var i = 0; i < results.Length; i++) {
                results[i] = v;
            }

            return results;
        }

        /// <summary>
        /// Holds data contract members this type does not know, so they survive a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        public bool Equals(Condition other) {
            if (other == null) {
                return false;
            }

            if (other.ConditionId != ConditionId) {
                return false;
            }

            if (!string.Equals(ConditionName, other.ConditionName)) {
                return false;
            }

            return true;
        }

        public static bool operator ==(Condition lhs, Condition rhs) {
            // Casting to object makes these null checks reference comparisons instead of calls
            // back into this operator. Two nulls are equal, and a null left side against a
            // non-null right side is not.
            if ((object)lhs == null) {
                if ((object)rhs == null) {
                    return true;
                }
                return false;
            }

            return lhs.Equals(rhs);
        }

        public static bool operator !=(Condition lhs, Condition rhs) {
            return !(lhs == rhs);
        }

        #region Overrides

        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) {
                return false;
            }

            if (ReferenceEquals(this, obj)) {
                return true;
            }

            if (obj.GetType() != GetType()) {
                return false;
            }

            return Equals((Condition)obj);
        }

        public override int GetHashCode() {
            unchecked {
                var nameHash = ConditionName != null ? ConditionName.GetHashCode() : 0;
                // Mixes the name hash with the identifier's hash using the multiplier 397. A null
                // name contributes 0.
                nameHash = (nameHash * 397) ^ ConditionId.GetHashCode();
                return nameHash;
            }
        }

        #endregion
    }
}
