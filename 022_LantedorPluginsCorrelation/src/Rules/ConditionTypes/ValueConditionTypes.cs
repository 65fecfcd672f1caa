namespace Lantedor.Plugins.Correlation.Rules.ConditionTypes
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;
    using Models;
    using Newtonsoft.Json;
    using Searching;

    #region Raw value conditions

    [DataContract]
    public class StringValueCondition : RawValueCondition
    {
        /// <summary>
        /// The text this condition compares the attribute with.
        /// </summary>
        [DataMember]
        public string Value { get; set; }

        #region ValueCondition overrides

        /// <inheritdoc />
        [IgnoreDataMember]
        [JsonIgnore]
        public override string ValueString
        {
            get { return Value; }
        }

        /// <inheritdoc />
        [IgnoreDataMember]
        [JsonIgnore]
        public override ExtendedAttributeSearchValueType ValueType
        {
            get { return ExtendedAttributeSearchValueType.String; }
        }

        #endregion

        #region Clone

        /// <inheritdoc />
        public override Condition Clone()
        {
            return new StringValueCondition
            {
                Value = Value,
                VariableValueFieldName = VariableValueFieldName,
                Comparison = Comparison,
                FieldName = FieldName,
                ConditionName = ConditionName,
                ConditionId = Guid.NewGuid()
            };
        }

        #endregion
    }

    [DataContract]
    public class DoubleValueCondition : RawValueCondition
    {
        /// <summary>
        /// The number this condition compares the attribute with.
        /// </summary>
        [DataMember]
        public double Value { get; set; }

        #region ValueCondition overrides

        /// <inheritdoc />
        [IgnoreDataMember]
        [JsonIgnore]
        public override string ValueString
        {
            get { return Value.ToString("R", CultureInfo.InvariantCulture); }
        }

        /// <inheritdoc />
        [IgnoreDataMember]
        [JsonIgnore]
        public override ExtendedAttributeSearchValueType ValueType
        {
            get { return ExtendedAttributeSearchValueType.Double; }
        }

        #endregion

        #region Clone

        /// <inheritdoc />
        public override Condition Clone()
        {
            return new DoubleValueCondition
            {
                Value = Value,
                VariableValueFieldName = VariableValueFieldName,
                Comparison = Comparison,
                FieldName = FieldName,
                ConditionName = ConditionName,
                ConditionId = Guid.NewGuid()
            };
        }

        #endregion
    }

    [DataContract]
    public class IntValueCondition : RawValueCondition
    {
        /// <summary>
        /// The number this condition compares the attribute with.
        /// </summary>
        [DataMember]
        public int Value { get; set; }

        #region ValueCondition overrides

        /// <inheritdoc />
        [IgnoreDataMember]
        [JsonIgnore]
        public override string ValueString
        {
            get { return Value.ToString(CultureInfo.InvariantCulture); }
        }

        /// <inheritdoc />
        [IgnoreDataMember]
        [JsonIgnore]
        public override ExtendedAttributeSearchValueType ValueType
        {
            get { return ExtendedAttributeSearchValueType.Int; }
        }

        #endregion

        #region Clone

        /// <inheritdoc />
        public override Condition Clone()
        {
            return new IntValueCondition
            {
                Value = Value,
                VariableValueFieldName = VariableValueFieldName,
                Comparison = Comparison,
                FieldName = FieldName,
                ConditionName = ConditionName,
                ConditionId = Guid.NewGuid()
            };
        }

        #endregion
    }

    [DataContract]
    public class LongValueCondition : RawValueCondition
    {
        /// <summary>
        /// The number this condition compares the attribute with.
        /// </summary>
        [DataMember]
        public long Value { get; set; }

        #region ValueCondition overrides

        /// <inheritdoc />
        [IgnoreDataMember]
        [JsonIgnore]
        public override string ValueString
        {
            get { return Value.ToString(CultureInfo.InvariantCulture); }
        }

        /// <inheritdoc />
        [IgnoreDataMember]
        [JsonIgnore]
        public override ExtendedAttributeSearchValueType ValueType
        {
            get { return ExtendedAttributeSearchValueType.Long; }
        }

        #endregion

        #region Clone

        /// <inheritdoc />
        public override Condition Clone()
        {
            return new LongValueCondition
            {
                Value = Value,
                VariableValueFieldName = VariableValueFieldName,
                Comparison = Comparison,
                FieldName = FieldName,
                ConditionName = ConditionName,
                ConditionId = Guid.NewGuid()
            };
        }

        #endregion
    }

    [DataContract]
    public class BoolValueCondition : RawValueCondition
    {
        /// <summary>
        /// The flag this condition compares the attribute with; written "True" or "False".
        /// </summary>
        [DataMember]
        public bool Value { get; set; }

        #region ValueCondition overrides

        /// <inheritdoc />
        [IgnoreDataMember]
        [JsonIgnore]
        public override string ValueString
        {
            get { return Value.ToString(); }
        }

        /// <inheritdoc />
        [IgnoreDataMember]
        [JsonIgnore]
        public override ExtendedAttributeSearchValueType ValueType
        {
            get { return ExtendedAttributeSearchValueType.Bool; }
        }

        #endregion

        #region Clone

        /// <inheritdoc />
        public override Condition Clone()
        {
            return new BoolValueCondition
            {
                Value = Value,
                VariableValueFieldName = VariableValueFieldName,
                Comparison = Comparison,
                FieldName = FieldName,
                ConditionName = ConditionName,
                ConditionId = Guid.NewGuid()
            };
        }

        #endregion
    }

    [DataContract]
    public class DateTimeValueCondition : RawValueCondition
    {
        /// <summary>
        /// The time this condition compares the attribute with; written as 19-digit UTC ticks.
        /// </summary>
        [DataMember]
        public DateTime Value { get; set; }

        #region ValueCondition overrides

        /// <inheritdoc />
        [IgnoreDataMember]
        [JsonIgnore]
        public override string ValueString
        {
            get { return string.Format("{0:D19}", Value.ToUniversalTime().Ticks); }
        }

        /// <inheritdoc />
        [IgnoreDataMember]
        [JsonIgnore]
        public override ExtendedAttributeSearchValueType ValueType
        {
            get { return ExtendedAttributeSearchValueType.DateTime; }
        }

        #endregion

        #region Clone

        /// <inheritdoc />
        public override Condition Clone()
        {
            return new DateTimeValueCondition
            {
                Value = Value,
                VariableValueFieldName = VariableValueFieldName,
                Comparison = Comparison,
                FieldName = FieldName,
                ConditionName = ConditionName,
                ConditionId = Guid.NewGuid()
            };
        }

        #endregion
    }

    [DataContract]
    public class CategoricalValueCondition : RawValueCondition
    {
        /// <summary>
        /// The categories this condition matches; each is quoted and they are joined with commas.
        /// </summary>
        [DataMember]
        public List<string> Value { get; set; }

        #region ValueCondition overrides

        /// <inheritdoc />
        [IgnoreDataMember]
        [JsonIgnore]
        public override string ValueString
        {
            get { return string.Join(",", Value.Select(cat => "\"" + cat + "\"")); }
        }

        /// <inheritdoc />
        [IgnoreDataMember]
        [JsonIgnore]
        public override ExtendedAttributeSearchValueType ValueType
        {
            get { return ExtendedAttributeSearchValueType.Categorical; }
        }

        #endregion

        #region Clone

        /// <inheritdoc />
        public override Condition Clone()
        {
            return new CategoricalValueCondition
            {
                Value = Value == null ? null : new List<string>(Value),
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

    #region Query parameter conditions

    [DataContract]
    public class DatumTypeValueCondition : ValueCondition
    {
        /// <summary>
        /// The datum type this condition matches.
        /// </summary>
        [DataMember]
        public Guid Value { get; set; }

        /// <summary>
        /// Fixed field name, the same as the supported search term of this kind.
        /// </summary>
        public override string FieldName
        {
            get { return "Data Type"; }
            set { }
        }

        #region ValueCondition overrides

        /// <inheritdoc />
        [IgnoreDataMember]
        [JsonIgnore]
        public override string ValueString
        {
            get { return Value.ToString(); }
        }

        /// <inheritdoc />
        [IgnoreDataMember]
        [JsonIgnore]
        public override ExtendedAttributeSearchValueType ValueType
        {
            get { return ExtendedAttributeSearchValueType.DatumType; }
        }

        #endregion

        #region Condition overrides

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

        #endregion

        #region Clone

        /// <inheritdoc />
        public override Condition Clone()
        {
            return new DatumTypeValueCondition
            {
                Value = Value,
                VariableValueFieldName = VariableValueFieldName,
                Comparison = Comparison,
                FieldName = FieldName,
                ConditionName = ConditionName,
                ConditionId = Guid.NewGuid()
            };
        }

        #endregion
    }

    [DataContract]
    public class TimeWindowValueCondition : ValueCondition
    {
        /// <summary>
        /// The longest time between the root datum and a matching datum.
        /// </summary>
        [DataMember]
        public TimeSpan Value { get; set; }

        /// <summary>
        /// Fixed field name, the same as the supported search term of this kind.
        /// </summary>
        public override string FieldName
        {
            get { return "Time Window"; }
            set { }
        }

        #region ValueCondition overrides

        /// <inheritdoc />
        [IgnoreDataMember]
        [JsonIgnore]
        public override string ValueString
        {
            get { return Value.ToString(); }
        }

        /// <inheritdoc />
        [IgnoreDataMember]
        [JsonIgnore]
        public override ExtendedAttributeSearchValueType ValueType
        {
            get { return ExtendedAttributeSearchValueType.TimeWindow; }
        }

        #endregion

        #region Condition overrides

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

        #endregion

        #region Clone

        /// <inheritdoc />
        public override Condition Clone()
        {
            return new TimeWindowValueCondition
            {
                Value = Value,
                VariableValueFieldName = VariableValueFieldName,
                Comparison = Comparison,
                FieldName = FieldName,
                ConditionName = ConditionName,
                ConditionId = Guid.NewGuid()
            };
        }

        #endregion
    }

    [DataContract]
    public class RadiusMetersValueCondition : ValueCondition
    {
        /// <summary>
        /// The largest distance in meters between the root datum and a matching datum.
        /// </summary>
        [DataMember]
        public double Value { get; set; }

        /// <summary>
        /// Fixed field name, the same as the supported search term of this kind.
        /// </summary>
        public override string FieldName
        {
            get { return "Radius"; }
            set { }
        }

        #region ValueCondition overrides

        /// <inheritdoc />
        [IgnoreDataMember]
        [JsonIgnore]
        public override string ValueString
        {
            get { return Value.ToString("R", CultureInfo.InvariantCulture); }
        }

        /// <inheritdoc />
        [IgnoreDataMember]
        [JsonIgnore]
        public override ExtendedAttributeSearchValueType ValueType
        {
            get { return ExtendedAttributeSearchValueType.RadiusMeters; }
        }

        #endregion

        #region Condition overrides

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

        #endregion

        #region Clone

        /// <inheritdoc />
        public override Condition Clone()
        {
            return new RadiusMetersValueCondition
            {
                Value = Value,
                VariableValueFieldName = VariableValueFieldName,
                Comparison = Comparison,
                FieldName = FieldName,
                ConditionName = ConditionName,
                ConditionId = Guid.NewGuid()
            };
        }

        #endregion
    }

    [DataContract]
    public class FrequencyValueCondition : ValueCondition
    {
        /// <summary>
        /// The number of data that must be present.
        /// </summary>
        [DataMember]
        public int Value { get; set; }

        /// <summary>
        /// Fixed field name, the same as the supported search term of this kind.
        /// </summary>
        public override string FieldName
        {
            get { return "Frequency"; }
            set { }
        }

        #region ValueCondition overrides

        /// <inheritdoc />
        [IgnoreDataMember]
        [JsonIgnore]
        public override string ValueString
        {
            get { return Value.ToString(CultureInfo.InvariantCulture); }
        }

        /// <inheritdoc />
        [IgnoreDataMember]
        [JsonIgnore]
        public override ExtendedAttributeSearchValueType ValueType
        {
            get { return ExtendedAttributeSearchValueType.Frequency; }
        }

        #endregion

        #region Condition overrides

        /// <summary>
        /// Compares the number of data in the batch with <see cref="Value"/>.
        /// </summary>
        public override bool[] Evaluate(CorrelatedDatum root, CorrelatedDatum[] tests)
        {
            var searchTerm = ToSearchTerm();
            // The count is over the whole batch, so every datum gets the same result.
            return CreateTruthArray(tests, searchTerm.PerformFrequencyComparison(tests.Length));
        }

        #endregion

        #region Clone

        /// <inheritdoc />
        public override Condition Clone()
        {
            return new FrequencyValueCondition
            {
                Value = Value,
                VariableValueFieldName = VariableValueFieldName,
                Comparison = Comparison,
                FieldName = FieldName,
                ConditionName = ConditionName,
                ConditionId = Guid.NewGuid()
            };
        }

        #endregion
    }

    [DataContract]
    public class RegionValueCondition : ValueCondition
    {
        /// <summary>
        /// The region as well-known text; only a polygon is used as the area.
        /// </summary>
        [DataMember]
        public string Value { get; set; }

        /// <summary>
        /// Fixed field name, the same as the supported search term of this kind.
        /// </summary>
        public override string FieldName
        {
            get { return "Region"; }
            set { }
        }

        #region ValueCondition overrides

        /// <inheritdoc />
        [IgnoreDataMember]
        [JsonIgnore]
        public override string ValueString
        {
            get { return Value ?? string.Empty; }
        }

        /// <inheritdoc />
        [IgnoreDataMember]
        [JsonIgnore]
        public override ExtendedAttributeSearchValueType ValueType
        {
            get { return ExtendedAttributeSearchValueType.Region; }
        }

        #endregion

        #region Condition overrides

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

        #endregion

        #region Clone

        /// <inheritdoc />
        public override Condition Clone()
        {
            return new RegionValueCondition
            {
                Value = Value,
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
