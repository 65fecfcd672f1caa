/*
 * Defines a correlation rule: an id, name, enabled flag, triggering type and terms, and a root AND
 * condition tree. The rule maps to a database row through ColumnTypes, GetDataRow and Populate,
 * which must agree on column order, with the triggering terms and root condition stored as JSON
 * text. Equality compares ids, flags and both condition sets with term order ignored, and Clone
 * yields a copy with a new rule id and new condition ids.
 */
namespace Lantedor.Plugins.Correlation.Rules
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using Actions;
    using Contracts;
    using ConditionTypes;

    /// <summary>
    /// A correlation rule, comprised of an AST of <see cref="Condition"/>s.
    /// </summary>
    [DataContract]
    public sealed class CorrelationRule : IDatatableBasedModel, IEquatable<CorrelationRule>, IExtensibleDataObject
    {
        /// <summary>
        /// Keeps members unknown to this class across data contract round trips.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region Serializable Data

        [DataMember]
        public Guid RuleId { get; set; }

        [DataMember]
        public string RuleName { get; set; }

        [DataMember]
        public bool Enabled { get; set; }

        [DataMember]
        public Guid TriggeringType { get; set; }

        [DataMember]
        public IList<ValueCondition> TriggeringTerms { get; set; }

        [DataMember]
        public AndCondition RootCondition { get; set; }

        #endregion

        /// <summary>
        /// A new rule gets a fresh id, is enabled, has no terms and has an AND root with no
        /// children, for which IsLeaf returns null.
        /// </summary>
        public CorrelationRule()
        {
            var defaultRoot = new AndCondition();
            RuleId = Guid.NewGuid();
            RuleName = string.Empty;
            Enabled = true;

            RootCondition = defaultRoot;
            TriggeringTerms = new List<ValueCondition>();
            TriggeringType = Guid.Empty;
        }

        #region SQL load/save
        

        /// <summary>
        /// Get the SQL column settings.
        /// </summary>
        public IList<DataColumnSettings> ColumnTypes
        {
            get
            {
                // Column order here must match the positions written by GetDataRow and read by
                // Populate: 0 id, 1 name, 2 enabled, 3 root condition id, 4 triggering type, 5
                // terms, 6 root condition.
                var cols = new List<DataColumnSettings>();
                cols.Add(new DataColumnSettings(nameof(RuleId), typeof(Guid)));
                cols.Add(new DataColumnSettings(nameof(RuleName), typeof(string)));
                cols.Add(new DataColumnSettings(nameof(Enabled), typeof(bool)));
                cols.Add(new DataColumnSettings("RootConditionId", typeof(Guid)));
                cols.Add(new DataColumnSettings(nameof(TriggeringType), typeof(Guid)));
                cols.Add(new DataColumnSettings(nameof(TriggeringTerms), typeof(string)));
                cols.Add(new DataColumnSettings(nameof(RootCondition), typeof(string)));
                return cols;
            }
        }

        /// <summary>
        /// Gets the SQL data row.
        /// </summary>
        public object[] GetDataRow(Newtonsoft.Json.JsonSerializerSettings jsonSettings)
        {
            // Null or empty term lists and a null root are stored as null columns, not as empty
            // JSON.
            string termsString = null;
            string rootConditionString = null;

            if (TriggeringTerms?.Count > 0)
            {
                // Terms are serialized with default settings, while the root condition uses the
                // caller's settings passed through AvoidNullable.
                termsString = Newtonsoft.Json.JsonConvert.SerializeObject(TriggeringTerms);
            }

            if (RootCondition != null)
            {
                rootConditionString = Newtonsoft.Json.JsonConvert.SerializeObject(RootCondition, jsonSettings.AvoidNullable());
            }

            // The fourth column is written as Guid.Empty, and Populate does not read it back.
            return new object[]
            {
                RuleId, RuleName,
                Enabled, Guid.Empty,
                TriggeringType, termsString, rootConditionString
            };
        }

        /// <summary>
        /// Populates the data with a SQL row.
        /// </summary>
        public void Populate(IDatatableModelLoader loader, Newtonsoft.Json.JsonSerializerSettings jsonSettings)
        {
            // Reads by column position and skips index 3; terms are read without the caller's JSON
            // settings, as GetDataRow wrote them without settings.
            RuleId = loader.GetGuid(0);
            RuleName = loader.GetString(1);
            Enabled = loader.GetBool(2);
            TriggeringType = loader.GetGuid(4);
            TriggeringTerms = loader.ReadJsonNullable<List<ValueCondition>>(5, null);
            RootCondition = loader.ReadJsonNullable<AndCondition>(6, jsonSettings);

            // Null columns are replaced by an empty term list and an AND root with no children, so
            // a loaded rule always has both.
            if (TriggeringTerms == null)
            {
                TriggeringTerms = new List<ValueCondition>();
            }

            if (RootCondition == null)
            {
                RootCondition = new AndCondition();
            }
        }

        #endregion
        #region Equality and HashCode

        /// <summary>
        /// Determines whether the specified <see cref="CorrelationRule"/> is equal to this instance.
        /// </summary>
        public bool Equals(CorrelationRule other)
        {
            // RuleName is not compared; ids, the enabled flag, triggering type, root condition and
            // terms are.
            if (other == null)
            {
                return false;
            }

            if (other.RuleId != RuleId)
            {
                return false;
            }

            if (other.Enabled != Enabled)
            {
                return false;
            }

            if (other.TriggeringType != TriggeringType)
            {
                return false;
            }

            // A term list that is null on one side only makes the rules unequal.
            if (other.TriggeringTerms == null && TriggeringTerms != null || other.TriggeringTerms != null && TriggeringTerms == null)
            {
                return false;
            }

            if (!other.RootCondition.Equals(RootCondition))
            {
                return false;
            }

            if (other.TriggeringTerms == null && TriggeringTerms == null)
            {
                return true;
            }

            if (other.TriggeringTerms?.Count != TriggeringTerms?.Count)
            {
                return false;
            }

            // Terms match regardless of order: each of the other rule's terms must equal some term
            // here, with counts already known to be equal.
            return other.TriggeringTerms.All(term => TriggeringTerms.Any(a => a.Equals(term)));
        }

        /// <summary>
        /// Determines whether the specified <see cref="CorrelationRule"/> is equal to this instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((CorrelationRule)obj);
        }

        /// <summary>
        /// Get the hash code.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (RuleName != null ? RuleName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ RuleId.GetHashCode();
                hashCode = (hashCode * 397) ^ TriggeringType.GetHashCode();
                hashCode = (hashCode * 397) ^ Enabled.GetHashCode();
                // Only the term count is mixed in, since Equals compares terms regardless of order.
                hashCode = (hashCode * 397) ^ (TriggeringTerms?.Count ?? 0);

                if (RootCondition != null)
                {
                    hashCode = (hashCode * 397) ^ RootCondition.GetHashCode();
                }

                return hashCode;
            }
        }

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        public static bool operator ==(CorrelationRule lhs, CorrelationRule rhs)
        {
            // Two null rules are equal, a null and a non-null rule are not, and otherwise Equals
            // decides.
            if (lhs is null)
            {
                if (rhs is null)
                {
                    return true;
                }

                return false;
            }

            return lhs.Equals(rhs);
        }

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        public static bool operator !=(CorrelationRule lhs, CorrelationRule rhs) => !(lhs == rhs);

        #endregion

        #region Clone

        /// <summary>
        /// Clones this instance, with a new ID instead.
        /// </summary>
        public CorrelationRule Clone()
        {
            // The root condition is deep-copied, with new condition IDs; the term elements are shared.
            var result = new CorrelationRule
            {
                RuleId = Guid.NewGuid(),
                RuleName = RuleName,
                Enabled = Enabled,
                TriggeringType = TriggeringType,
                TriggeringTerms = TriggeringTerms == null ? null : new List<ValueCondition>(TriggeringTerms),
                RootCondition = (AndCondition)RootCondition?.Clone()
            };
            return result;
        }

        #endregion
    }
}
