namespace Lantedor.Plugins.Correlation.Rules.ConditionTypes
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;
    using Models;
    using Searching;

    #region Shared bases

    /// <summary>
    /// An attribute condition whose <see cref="Value"/> is of type <typeparamref name="TValue"/>;
    /// <typeparamref name="TCondition"/> is the condition class itself, so that a clone is of the same kind.
    /// </summary>
    [DataContract]
    public abstract class RawValueCondition<TCondition, TValue> : RawValueCondition
        where TCondition : RawValueCondition<TCondition, TValue>, new()
    {
        /// <summary>
        /// The value this condition compares the attribute with.
        /// </summary>
        [DataMember]
        public TValue Value { get; set; }

        /// <summary>
        /// The value a clone gets: the same value, unless a subclass copies it.
        /// </summary>
        protected virtual TValue CloneValue()
        {
            return Value;
        }

        /// <inheritdoc />
        public override Condition Clone()
        {
            return ValueConditionCloning.CopySettings(this, new TCondition { Value = CloneValue() });
        }
    }

    /// <summary>
    /// A query parameter condition with a fixed field name, the same as the supported search term of its kind,
    /// whose <see cref="Value"/> is of type <typeparamref name="TValue"/>.
    /// </summary>
    [DataContract]
    public abstract class FixedFieldValueCondition<TCondition, TValue> : ValueCondition
        where TCondition : FixedFieldValueCondition<TCondition, TValue>, new()
    {
        /// <summary>
        /// The value this condition compares with.
        /// </summary>
        [DataMember]
        public TValue Value { get; set; }

        /// <summary>
        /// The fixed field name of this kind of condition.
        /// </summary>
        protected abstract string FixedFieldName { get; }

        /// <summary>
        /// Fixed field name; setting it has no effect.
        /// </summary>
        public override string FieldName
        {
            get { return FixedFieldName; }
            set { }
        }

        /// <inheritdoc />
        public override Condition Clone()
        {
            return ValueConditionCloning.CopySettings(this, new TCondition { Value = Value });
        }
    }

    internal static class ValueConditionCloning
    {
        /// <summary>
        /// Copies the settings every value condition shares onto <paramref name="copy"/>, which gets a new id.
        /// </summary>
        public static TCondition CopySettings<TCondition>(ValueCondition source, TCondition copy)
            where TCondition : ValueCondition
        {
            copy.VariableValueFieldName = source.VariableValueFieldName;
            copy.Comparison = source.Comparison;
            copy.FieldName = source.FieldName;
            copy.ConditionName = source.ConditionName;
            copy.ConditionId = Guid.NewGuid();
            return copy;
        }
    }

    #endregion

    #region Raw value conditions

    /// <summary>
    /// Compares an attribute with a text.
    /// </summary>
    [DataContract]
    public class StringValueCondition : RawValueCondition<StringValueCondition, string>
    {
        /// <inheritdoc />
        public override string ValueString => Value;

        /// <inheritdoc />
        public override ExtendedAttributeSearchValueType ValueType => ExtendedAttributeSearchValueType.String;
    }

    /// <summary>
    /// Compares an attribute with a number.
    /// </summary>
    [DataContract]
    public class DoubleValueCondition : RawValueCondition<DoubleValueCondition, double>
    {
        /// <inheritdoc />
        public override string ValueString => Value.ToString("R", CultureInfo.InvariantCulture);

        /// <inheritdoc />
        public override ExtendedAttributeSearchValueType ValueType => ExtendedAttributeSearchValueType.Double;
    }

    /// <summary>
    /// Compares an attribute with a number.
    /// </summary>
    [DataContract]
    public class IntValueCondition : RawValueCondition<IntValueCondition, int>
    {
        /// <inheritdoc />
        public override string ValueString => Value.ToString(CultureInfo.InvariantCulture);

        /// <inheritdoc />
        public override ExtendedAttributeSearchValueType ValueType => ExtendedAttributeSearchValueType.Int;
    }

    /// <summary>
    /// Compares an attribute with a number.
    /// </summary>
    [DataContract]
    public class LongValueCondition : RawValueCondition<LongValueCondition, long>
    {
        /// <inheritdoc />
        public override string ValueString => Value.ToString(CultureInfo.InvariantCulture);

        /// <inheritdoc />
        public override ExtendedAttributeSearchValueType ValueType => ExtendedAttributeSearchValueType.Long;
    }

    /// <summary>
    /// Compares an attribute with a flag, written "True" or "False".
    /// </summary>
    [DataContract]
    public class BoolValueCondition : RawValueCondition<BoolValueCondition, bool>
    {
        /// <inheritdoc />
        public override string ValueString => Value.ToString();

        /// <inheritdoc />
        public override ExtendedAttributeSearchValueType ValueType => ExtendedAttributeSearchValueType.Bool;
    }

    /// <summary>
    /// Compares an attribute with a time, written as 19-digit UTC ticks.
    /// </summary>
    [DataContract]
    public class DateTimeValueCondition : RawValueCondition<DateTimeValueCondition, DateTime>
    {
        /// <inheritdoc />
        public override string ValueString => string.Format("{0:D19}", Value.ToUniversalTime().Ticks);

        /// <inheritdoc />
        public override ExtendedAttributeSearchValueType ValueType => ExtendedAttributeSearchValueType.DateTime;
    }

    /// <summary>
    /// Matches an attribute against categories; each is quoted and they are joined with commas.
    /// </summary>
    [DataContract]
    public class CategoricalValueCondition : RawValueCondition<CategoricalValueCondition, List<string>>
    {
        /// <inheritdoc />
        public override string ValueString => string.Join(",", Value.Select(cat => "\"" + cat + "\""));

        /// <inheritdoc />
        public override ExtendedAttributeSearchValueType ValueType => ExtendedAttributeSearchValueType.Categorical;

        /// <summary>
        /// A clone gets its own list of the categories.
        /// </summary>
        protected override List<string> CloneValue()
        {
            return Value == null ? null : new List<string>(Value);
        }
    }

    #endregion

    #region Query parameter conditions

    /// <summary>
    /// Matches the datum type.
    /// </summary>
    [DataContract]
    public class DatumTypeValueCondition : FixedFieldValueCondition<DatumTypeValueCondition, Guid>
    {
        /// <inheritdoc />
        protected override string FixedFieldName => "Data Type";

        /// <inheritdoc />
        public override string ValueString => Value.ToString();

        /// <inheritdoc />
        public override ExtendedAttributeSearchValueType ValueType => ExtendedAttributeSearchValueType.DatumType;

        /// <summary>
        /// Compares the type of each datum with <see cref="Value"/>.
        /// </summary>
        public override bool[] Evaluate(CorrelatedDatum root, CorrelatedDatum[] tests)
        {
            var searchTerm = ToSearchTerm();
            var results = CreateTruthArray(tests, false);
            for (var i = 0; i < results.Length; i++)
            {
                results[i] = searchTerm.PerformComparison(tests[i].CorrelatedDatumType);
            }

            return results;
        }
    }

    /// <summary>
    /// Bounds the time between the root datum and a matching datum.
    /// </summary>
    [DataContract]
    public class TimeWindowValueCondition : FixedFieldValueCondition<TimeWindowValueCondition, TimeSpan>
    {
        /// <inheritdoc />
        protected override string FixedFieldName => "Time Window";

        /// <inheritdoc />
        public override string ValueString => Value.ToString();

        /// <inheritdoc />
        public override ExtendedAttributeSearchValueType ValueType => ExtendedAttributeSearchValueType.TimeWindow;

        /// <summary>
        /// Compares the time between the root datum and each datum, either way, with <see cref="Value"/>. Without a root nothing matches.
        /// </summary>
        public override bool[] Evaluate(CorrelatedDatum root, CorrelatedDatum[] tests)
        {
            var searchTerm = ToSearchTerm();
            var results = CreateTruthArray(tests, false);
            if (root == null)
            {
                return results;
            }

            for (var i = 0; i < results.Length; i++)
            {
                results[i] = searchTerm.PerformComparison((tests[i].TimestampUtc - root.TimestampUtc).Duration());
            }

            return results;
        }
    }

    /// <summary>
    /// Bounds the distance in meters between the root datum and a matching datum.
    /// </summary>
    [DataContract]
    public class RadiusMetersValueCondition : FixedFieldValueCondition<RadiusMetersValueCondition, double>
    {
        /// <inheritdoc />
        protected override string FixedFieldName => "Radius";

        /// <inheritdoc />
        public override string ValueString => Value.ToString("R", CultureInfo.InvariantCulture);

        /// <inheritdoc />
        public override ExtendedAttributeSearchValueType ValueType => ExtendedAttributeSearchValueType.RadiusMeters;

        /// <summary>
        /// Compares the distance from the root datum to each datum with <see cref="Value"/>. Data without a known location, or a root without one, never match.
        /// </summary>
        public override bool[] Evaluate(CorrelatedDatum root, CorrelatedDatum[] tests)
        {
            var searchTerm = ToSearchTerm();
            var results = CreateTruthArray(tests, false);
            if (root?.Location == null || root.Location.IsUnknown)
            {
                return results;
            }

            for (var i = 0; i < results.Length; i++)
            {
                var location = tests[i].Location;
                if (location == null || location.IsUnknown)
                {
                    continue;
                }

                var distance = GeoTools.GetDistanceInMeters(root.Location.Latitude, root.Location.Longitude, location.Latitude, location.Longitude);
                results[i] = searchTerm.PerformRadiusComparison(distance);
            }

            return results;
        }
    }

    /// <summary>
    /// Bounds the number of data that must be present.
    /// </summary>
    [DataContract]
    public class FrequencyValueCondition : FixedFieldValueCondition<FrequencyValueCondition, int>
    {
        /// <inheritdoc />
        protected override string FixedFieldName => "Frequency";

        /// <inheritdoc />
        public override string ValueString => Value.ToString(CultureInfo.InvariantCulture);

        /// <inheritdoc />
        public override ExtendedAttributeSearchValueType ValueType => ExtendedAttributeSearchValueType.Frequency;

        /// <summary>
        /// Compares the number of data in the batch with <see cref="Value"/>.
        /// </summary>
        public override bool[] Evaluate(CorrelatedDatum root, CorrelatedDatum[] tests)
        {
            var searchTerm = ToSearchTerm();
            // The count is over the whole batch, so every datum gets the same result.
            return CreateTruthArray(tests, searchTerm.PerformFrequencyComparison(tests.Length));
        }
    }

    /// <summary>
    /// Tests whether a datum lies in (or out of) a region given as well-known text; only a polygon is used as the area.
    /// </summary>
    [DataContract]
    public class RegionValueCondition : FixedFieldValueCondition<RegionValueCondition, string>
    {
        /// <inheritdoc />
        protected override string FixedFieldName => "Region";

        /// <inheritdoc />
        public override string ValueString => Value ?? string.Empty;

        /// <inheritdoc />
        public override ExtendedAttributeSearchValueType ValueType => ExtendedAttributeSearchValueType.Region;

        /// <summary>
        /// Tests whether each datum lies in (or out of) the region. Data without a known location never match.
        /// </summary>
        public override bool[] Evaluate(CorrelatedDatum root, CorrelatedDatum[] tests)
        {
            var searchTerm = ToSearchTerm();
            var results = CreateTruthArray(tests, false);
            for (var i = 0; i < results.Length; i++)
            {
                var location = tests[i].Location;
                if (location == null || location.IsUnknown)
                {
                    continue;
                }

                results[i] = searchTerm.PerformRegionComparison(location.Latitude, location.Longitude);
            }

            return results;
        }
    }

    #endregion
}
