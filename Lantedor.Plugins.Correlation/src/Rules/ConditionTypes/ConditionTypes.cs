/*
 * Builds the condition tree that a correlation rule evaluates against a batch of data: logical
 * nodes (And, Or, Not, Each) hold child conditions, and value nodes test attributes of each
 * CorrelatedDatum. Every Evaluate takes a root datum and an array of tests and returns a bool
 * array whose entry i answers for tests[i], so parent nodes combine child arrays index by index.
 * ValueCondition turns its field name, value, value type and comparison into a search term, and
 * RawValueCondition applies that term to each test's attribute dictionary. Clone copies a subtree
 * with fresh condition ids, and equality between logical nodes ignores child order.
 */
namespace Lantedor.Plugins.Correlation.Rules.ConditionTypes
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using Models;
    using Newtonsoft.Json;
    using Searching;

    #region Datum Conditions

    /// <summary>
    /// Geofence condition.
    /// </summary>
    [DataContract]
    public sealed class GeofenceValue : IExtensibleDataObject
    {
        /// <summary>
        /// Holds members found during data contract deserialization that this class does not
        /// declare, so they survive a read and write round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public Guid Entity { get; set; }
    }

    #endregion

    #region LogicalCondition

    /// <summary>
    /// General <see cref="Condition"/> that is logically composed of other <see cref="Condition"/>s.
    /// <para> This is the main branching operator for sub-expressions in the overall condition AST.</para>
    /// </summary>
    [KnownType(typeof(AndCondition))]
    [KnownType(typeof(OrCondition))]
    [KnownType(typeof(NotCondition))]
    [KnownType(typeof(EachCondition))]
    [DataContract]
    public abstract class LogicalCondition : Condition, IEquatable<LogicalCondition>
    {
        /// <summary>
        /// The constructor starts this as an empty list, and Equals also handles it being null.
        /// </summary>
        [DataMember]
        public IList<Condition> ChildConditions { get; set; }

        /// <summary>
        /// The logical operator of this node.
        /// </summary>
        [IgnoreDataMember]
        [JsonIgnore]
        public abstract ConditionType ConditionType { get; }

        /// <summary>
        /// Protected constructor for derived implementations.
        /// </summary>
        protected LogicalCondition()
        {
            ChildConditions = new List<Condition>();
        }

        #region Equality

        /// <inheritdoc cref="Condition.Equals(object)"/>
        public bool Equals(LogicalCondition other)
        {
            if (!base.Equals(other))
            {
                return false;
            }

            // Nodes with different operators are never equal, even when their children are
            // identical.
            if (ConditionType != other.ConditionType)
            {
                return false;
            }

            // Two nodes with no child list at all are equal once the base fields and operator
            // match, before the runtime type check below.
            if (other.ChildConditions == null && ChildConditions == null)
            {
                return true;
            }

            if (other.GetType() != GetType())
            {
                return false;
            }

            // A null list on only one side compares a null count with a number and returns false
            // here, so past this point both lists are non-null.
            if (ChildConditions?.Count != other.ChildConditions?.Count)
            {
                return false;
            }

            // Children match regardless of order: each of the other node's children must equal
            // some child of this node, so [A, B] equals [B, A].
            return other.ChildConditions.All(child => ChildConditions.Any(a => a.Equals(child)));
        }

        /// <inheritdoc />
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

            // Runtime types must match exactly, so an AndCondition never equals an OrCondition
            // even through the object overload.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return this.Equals((LogicalCondition)obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            unchecked
            {
                // Mixes the name, id and child count with the multiplier 397; unchecked lets the
                // products wrap instead of throwing on overflow.
                var hashCode = (ConditionName != null ? ConditionName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ ConditionId.GetHashCode();
                // Uses only the child count, which equal trees always share.
                hashCode = (hashCode * 397) ^ (ChildConditions?.Count ?? 0);
                return hashCode;
            }
        }

        #endregion

        #region Loading

        /// <summary>
        /// Rebuilds a logical node with no children from a stored integer operator code. A code
        /// outside the four handled operators throws ArgumentOutOfRangeException.
        /// </summary>
        public static LogicalCondition Load(int groupingType, Guid groupingGroupId)
        {
            switch ((ConditionType)groupingType)
            {
                case ConditionType.And:
                    return new AndCondition();
                case ConditionType.Or:
                    return new OrCondition();
                case ConditionType.Not:
                    return new NotCondition();
                case ConditionType.Each:
                    return new EachCondition();
                default:
                    throw new ArgumentOutOfRangeException(nameof(groupingType), groupingType, null);
            }
        }

        #endregion
    }

    /// <summary>
    /// Binary tree node. <para> This node is true if all of its children are true.</para>
    /// </summary>
    [DataContract]
    public sealed class AndCondition : LogicalCondition, IEquatable<AndCondition>
    {
        /// <inheritdoc />
        [DataMember]
        [JsonIgnore]
        public override ConditionType ConditionType
        {
            get { return ConditionType.And; }
        }

        /// <summary>
        /// Returns the Value of the first DatumTypeValueCondition among the children, or null if
        /// there is none; Evaluate uses a non-null result to restrict every child to data of that
        /// type.
        /// </summary>
        public Guid? IsLeaf()
        {
            foreach (var child in ChildConditions)
            {
                var type = child as DatumTypeValueCondition;
                if (type != null)
                {
                    return type.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// Picks out the tests whose CorrelatedDatumType equals type and returns them with a map
        /// from each position in the filtered array to its position in tests. For types [A, B, A]
        /// and type A, the map is {0: 0, 1: 2} and the new array holds tests[0] and tests[2]. Empty
        /// input comes back as the same array with an empty map.
        /// </summary>
        private static (CorrelatedDatum[] tests, IReadOnlyDictionary<int, int> mapLoc) LimitScopeToSingleDataType(CorrelatedDatum[] tests,
            Guid type)
        {
            var filterLoc = new Dictionary<int, int>();
            if (tests.Length == 0)
            {
                return (tests, filterLoc);
            }

            for (var i = 0; i < tests.Length; i++)
            {
                if (tests[i].CorrelatedDatumType == type)
                {
                    // Keys are assigned 0, 1, 2 in order, so the keys are exactly the filtered
                    // array's indexes.
                    filterLoc.Add(filterLoc.Count, i);
                }
            }

            var newTests = new CorrelatedDatum[filterLoc.Count];
            foreach (var keyValuePair in filterLoc)
            {
                newTests[keyValuePair.Key] = tests[keyValuePair.Value];
            }

            return (newTests, filterLoc);
        }

        #region Condition overrides

        /// <inheritdoc />
        public override bool[] Evaluate(CorrelatedDatum root, CorrelatedDatum[] tests)
        {
            // Without a datum type child, the node is a plain AND over all tests: an entry stays
            // true only if every child marks it true.
            var leafType = IsLeaf();
            if (leafType == null)
            {
                // The seed uses true so that entries are cleared only by a child returning false
                // for them.
                var result = CreateTruthArray(tests, true);

                foreach (var child in ChildConditions)
                {
                    var test = child.Evaluate(root, tests);

                    for (var i = 0; i < result.Length; i++)
                    {
                        result[i] &= test[i];
                    }
                }

                return result;
            }

            // With a datum type child, entries start false and only tests of that type are
            // switched on, so tests of any other type are always false in the result.
            bool[] fillMap = CreateTruthArray(tests, false);

            (CorrelatedDatum[] testsP, IReadOnlyDictionary<int, int> mapLoc) = LimitScopeToSingleDataType(tests, leafType.Value);
            foreach (var keyValuePair in mapLoc)
            {
                fillMap[keyValuePair.Value] = true;
            }

            foreach (var child in ChildConditions)
            {
                // Every child, the type condition included, runs on the filtered array only, and
                // its entry i is written back to original position mapLoc[i]. For types [A, B, A]
                // with type A and one child returning [true, false], the result is [true, false,
                // false].
                var test = child.Evaluate(root, testsP);

                for (var i = 0; i < test.Length; i++)
                {
                    fillMap[mapLoc[i]] &= test[i];
                }
            }

            return fillMap;
        }

        /// <inheritdoc />
        public bool Equals(AndCondition other)
        {
            return base.Equals(other);
        }

        /// <inheritdoc />
        public override Condition Clone()
        {
            // The clone gets a new ConditionId and children copied through their own Clone.
            var result = new AndCondition
            {
                ConditionId = Guid.NewGuid(),
                ConditionName = ConditionName,
                ChildConditions = ChildConditions.Select(child => child.Clone()).ToList()
            };
            return result;
        }

        #endregion
    }


    /// <summary>
    /// Binary tree node. <para> This node is true if any of its children are true.</para>
    /// </summary>
    [DataContract]
    public sealed class OrCondition : LogicalCondition, IEquatable<OrCondition>
    {
        /// <inheritdoc />
        [DataMember]
        [JsonIgnore]
        public override ConditionType ConditionType
        {
            get { return ConditionType.Or; }
        }
        #region Condition overrides

        /// <inheritdoc />
        public override bool[] Evaluate(CorrelatedDatum root, CorrelatedDatum[] tests)
        {
            // Entries start false and become true when any child returns true at that index; with
            // no children every entry stays false.
            var result = CreateTruthArray(tests, false);

            foreach (var child in ChildConditions)
            {
                var test = child.Evaluate(root, tests);

                for (var i = 0; i < result.Length; i++)
                {
                    result[i] |= test[i];
                }
            }

            return result;
        }

        /// <inheritdoc />
        public bool Equals(OrCondition other)
        {
            return base.Equals(other);
        }

        /// <inheritdoc />
        public override Condition Clone()
        {
            var result = new OrCondition
            {
                ConditionId = Guid.NewGuid(),
                ConditionName = ConditionName,
                ChildConditions = ChildConditions.Select(child => child.Clone()).ToList()
            };
            return result;
        }

        #endregion
    }

    /// <summary>
    /// Binary tree node. <para> This node is true if none of its children are true.</para>
    /// </summary>
    [DataContract]
    public sealed class NotCondition : LogicalCondition, IEquatable<NotCondition>
    {
        /// <inheritdoc />
        [DataMember]
        [JsonIgnore]
        public override ConditionType ConditionType
        {
            get { return ConditionType.Not; }
        }

        #region Condition overrides

        /// <inheritdoc />
        public override bool[] Evaluate(CorrelatedDatum root, CorrelatedDatum[] tests)
        {
            // Not is decided for the whole array, not per entry: if any child marks any test true,
            // every entry is false. A child result of [false, true] gives [false, false]; only
            // when no child marks anything true is every entry true.
            foreach (var child in ChildConditions)
            {
                var test = child.Evaluate(root, tests);

                for (var i = 0; i < tests.Length; i++)
                {
                    if (test[i])
                    {
                        return CreateTruthArray(tests, false);
                    }
                }
            }

            return CreateTruthArray(tests, true);
        }

        /// <inheritdoc />
        public bool Equals(NotCondition other)
        {
            return base.Equals(other);
        }

        /// <inheritdoc />
        public override Condition Clone()
        {
            var result = new NotCondition
            {
                ConditionId = Guid.NewGuid(),
                ConditionName = ConditionName,
                ChildConditions = ChildConditions.Select(child => child.Clone()).ToList()
            };
            return result;
        }

        #endregion
    }

    /// <summary>
    /// Each condition. Must be true for every single one of its children.
    /// </summary>
    [DataContract]
    public sealed class EachCondition : LogicalCondition, IEquatable<EachCondition>
    {
        /// <inheritdoc />
        [DataMember]
        public override ConditionType ConditionType
        {
            get { return ConditionType.Each; }
        }

        #region Condition overrides

        /// <inheritdoc />
        public override bool[] Evaluate(CorrelatedDatum root, CorrelatedDatum[] tests)
        {
            // Each is decided in two steps: any child that is false for every test makes the whole
            // result false, and otherwise the result is the OR of the child arrays. Children
            // returning [true, false] and [false, true] give [true, true], while [true, false] and
            // [false, false] give all false.
            var result = CreateTruthArray(tests, false);

            foreach (var child in ChildConditions)
            {
                var test = child.Evaluate(root, tests);
                if (test.All(line => !line))
                {
                    return CreateTruthArray(tests, false);
                }
                for (var i = 0; i < result.Length; i++)
                {
                    result[i] |= test[i];
                }
            }

            return result;
        }

        /// <inheritdoc />
        public bool Equals(EachCondition other)
        {
            return base.Equals(other);
        }

        /// <inheritdoc />
        public override Condition Clone()
        {
            var result = new EachCondition
            {
                ConditionId = Guid.NewGuid(),
                ConditionName = ConditionName,
                ChildConditions = ChildConditions.Select(child => child.Clone()).ToList()
            };
            return result;
        }

        #endregion
    }

    #endregion

    #region ValueCondition

    /// <summary>
    /// General value condition. This is the base class for various implementations centered on basic testing attributes on <see cref="CorrelatedDatum"/>.
    /// </summary>
    [KnownType(typeof(RawValueCondition))]
    [KnownType(typeof(DatumTypeValueCondition))]
    [KnownType(typeof(TimeWindowValueCondition))]
    [KnownType(typeof(RadiusMetersValueCondition))]
    [KnownType(typeof(FrequencyValueCondition))]
    [KnownType(typeof(RegionValueCondition))]
    [DataContract]
    public abstract class ValueCondition : Condition, IEquatable<ValueCondition>
    {
        /// <summary>
        /// Computed by each subclass from its own value field and excluded from both serializers;
        /// ToSearchTerm, Equals and GetHashCode read it.
        /// </summary>
        [IgnoreDataMember]
        [JsonIgnore]
        public abstract string ValueString { get; }

        [IgnoreDataMember]
        [JsonIgnore]
        public abstract ExtendedAttributeSearchValueType ValueType { get; }

        [DataMember]
        public virtual string FieldName { get; set; }

        [DataMember]
        public string VariableValueFieldName { get; set; }

        [DataMember]
        public ExtendedAttributeSearchComparison Comparison { get; set; }

        /// <inheritdoc cref="Condition.Equals(object)"/>
        public bool Equals(ValueCondition other)
        {
            // Two value conditions are equal when the base fields and all five search term inputs
            // match; strings compare ordinally and two nulls count as equal.
            if (!base.Equals(other))
            {
                return false;
            }

            if (!string.Equals(this.FieldName, other.FieldName))
            {
                return false;
            }

            if (!string.Equals(this.ValueString, other.ValueString))
            {
                return false;
            }

            if (this.Comparison != other.Comparison)
            {
                return false;
            }

            if (this.ValueType != other.ValueType)
            {
                return false;
            }

            if (!string.Equals(this.VariableValueFieldName, other.VariableValueFieldName))
            {
                return false;
            }

            return true;
        }

        /// <inheritdoc />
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

            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((ValueCondition)obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = (this.ConditionName != null ? this.ConditionName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ this.ConditionId.GetHashCode();
                // A null FieldName, ValueString or VariableValueFieldName hashes as zero.
                hashCode = (hashCode * 397) ^ (this.FieldName?.GetHashCode() ?? 0);
                hashCode = (hashCode * 397) ^ (this.ValueString?.GetHashCode() ?? 0);
                hashCode = (hashCode * 397) ^ this.Comparison.GetHashCode();
                hashCode = (hashCode * 397) ^ this.ValueType.GetHashCode();
                hashCode = (hashCode * 397) ^ (this.VariableValueFieldName?.GetHashCode() ?? 0);
                return hashCode;
            }
        }

        /// <summary>
        /// Creates a standard <see cref="ExtendedAttributeSearchTerm"/> for this value.
        /// </summary>
        public ExtendedAttributeSearchTerm ToSearchTerm()
        {
            // The comparison must be one allowed for this value type; otherwise
            // InvalidSearchComparisonException is thrown before any term is built.
            var validComparisons = SupportedExtendedAttributeSearchTerm.GetSearchComparisonsForValueType(this.ValueType);

            if (!validComparisons.Contains(this.Comparison))
            {
                throw new InvalidSearchComparisonException(this.Comparison, this.ValueType);
            }

            // The term's value is ValueString, so its text depends on the subclass's formatting,
            // such as EntityValueCondition's joined ids.
            return new ExtendedAttributeSearchTerm
            {
                Value = ValueString,
                ValueType = ValueType,
                Comparison = Comparison,
                FieldName = FieldName,
                VariableValueFieldName = this.VariableValueFieldName
            };
        }
    }

    /// <summary>
    /// Generic implementation of a value condition most users will interact with.
    /// </summary>
    [KnownType(typeof(EntityValueCondition))]
    [KnownType(typeof(StringValueCondition))]
    [KnownType(typeof(DoubleValueCondition))]
    [KnownType(typeof(IntValueCondition))]
    [KnownType(typeof(LongValueCondition))]
    [KnownType(typeof(BoolValueCondition))]
    [KnownType(typeof(DateTimeValueCondition))]
    [KnownType(typeof(CategoricalValueCondition))]
    [DataContract]
    public abstract class RawValueCondition : ValueCondition
    {
        #region Pass-thru attribute conditions

        /// <inheritdoc />
        public override bool[] Evaluate(CorrelatedDatum root, CorrelatedDatum[] tests)
        {
            // The term is built once per call, so an unsupported comparison throws before any test
            // is checked.
            ExtendedAttributeSearchTerm searchTerm = this.ToSearchTerm();

            var results = new bool[tests.Length];
            for (int i = 0; i < results.Length; i++)
            {
                // A null, empty or whitespace attribute value counts as no match and is never
                // passed to the comparison.
                string value = Helpers.GetValueFromAttributeDictionary(tests[i].AdditionalParameters, searchTerm);
                if (string.IsNullOrWhiteSpace(value))
                {
                    results[i] = false;
                    continue;
                }

                // Only non-blank values reach the term's comparison, which is called with
                // StringComparison.Ordinal.
                results[i] = searchTerm.PerformGenericComparison(value, StringComparison.Ordinal);
            }

            return results;
        }

        #endregion
    }

    [DataContract]
    public class EntityValueCondition : RawValueCondition
    {
        /// <summary>
        /// The Entity whose ID this condition will match against.
        /// </summary>
        [DataMember]
        public List<Guid> Value { get; set; }

        #region ValueCondition overrides

        /// <inheritdoc />
        [IgnoreDataMember]
        [JsonIgnore]
        public override string ValueString
        {
            // Joins the ids with commas, each in the N format (32 hex digits, no hyphens) and
            // upper-cased, so two ids give two 32-character blocks around one comma; Value must
            // not be null when this is read.
            get { return string.Join(",", Value.Select(a => a.ToString("N").ToUpper())); }
        }
        /// <inheritdoc />
        [IgnoreDataMember]
        [JsonIgnore]
        public override ExtendedAttributeSearchValueType ValueType
        {
            get { return ExtendedAttributeSearchValueType.Entity; }
        }
        #endregion

        #region Clone

        /// <inheritdoc />
        public override Condition Clone()
        {
            // The id list is copied, so editing the clone's list leaves this one unchanged; a null
            // list stays null.
            return new EntityValueCondition
            {
                Value = Value?.ToList(),
                VariableValueFieldName = VariableValueFieldName,
                Comparison = Comparison,
                FieldName = FieldName,
                ConditionName = ConditionName,
                ConditionId = Guid.NewGuid()
            };
        }

        #endregion
    }

    #endregion
}
