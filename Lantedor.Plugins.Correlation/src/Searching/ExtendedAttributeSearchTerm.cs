/*
 * Defines a serializable search term that stores a field name, a comparison and a value type, with
 * the value encoded as a single string. Static Build* methods check the comparison against the set
 * SupportedExtendedAttributeSearchTerm allows for the type, encode the typed value into Value, and
 * throw InvalidSearchComparisonException otherwise. GetDataRow, ColumnTypes and Populate move a
 * term to and from a five-column table row, and all three rely on the same column order.
 * PerformGenericComparison first settles blank inputs, then parses the test string according to
 * ValueType and hands it to a typed overload; each overload re-parses Value and returns false when
 * ValueType does not match it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using Lantedor.Plugins.Correlation.Contracts;
using Lantedor.Plugins.Correlation.Wkt;
using Newtonsoft.Json;

// ReSharper disable CompareOfFloatsByEqualityOperator

namespace Lantedor.Plugins.Correlation.Searching
{


    /// <summary>
    /// A single extended attribute search term.
    /// The key name and the value are both stored as strings, so every value type shares the same definitions.
    /// Ex. a DateTime stores string.Format("{0:D19}", value.ToUniversalTime().Ticks) as the value.
    ///
    /// doubles, longs and ints store string.Format("{0}", value).
    /// Strings store the raw string value.
    /// Entities concatenate their corresponding guids as a CSV string
    /// Bool stores "True" or "False"
    /// Categories are wrapped in double-quotes and concatenated as a CSV string "catee","catetwo".
    /// </summary>

    [DataContract]
    public sealed class ExtendedAttributeSearchTerm : IDatatableBasedModel, IExtensibleDataObject
    {
        /// <summary>
        /// FieldName and Value start as empty strings rather than null, and Comparison starts as
        /// Equal. ValueType is not set here, so it keeps the enum's default member until a builder,
        /// Populate or deserialization assigns it.
        /// </summary>
        public ExtendedAttributeSearchTerm()
        {
            FieldName = "";
            Value = "";
            VariableValueFieldName = null;
            Comparison = ExtendedAttributeSearchComparison.Equal;
        }

        /// <summary>
        /// Required by IExtensibleDataObject; the data contract serializer keeps members it does
        /// not recognise here, so they survive a read-and-write round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public string FieldName { get; set; }
        [DataMember]
        public string Value { get; set; }
        /// <summary>
        /// Null on every term the Build* methods create. Populate sets it only when the row has a
        /// fifth column.
        /// </summary>
        [DataMember]
        public string VariableValueFieldName { get; set; }
        [DataMember]
        public ExtendedAttributeSearchComparison Comparison { get; set; }
        /// <summary>
        /// Selects both how Value was encoded and which Perform* overload will accept the term. A
        /// term whose ValueType does not match the overload being called returns false.
        /// </summary>
        [DataMember]
        public ExtendedAttributeSearchValueType ValueType { get; set; }

        /// <summary>
        /// The order FieldName, Value, Comparison, ValueType, VariableValueFieldName must match
        /// ColumnTypes and the indexes read back in Populate. The two enums are stored as their int
        /// values, so renumbering an enum member changes how existing rows load.
        /// </summary>
        public object[] GetDataRow(JsonSerializerSettings jsonSettings)
        {
            return new object[]
            {
                FieldName,
                Value,
                (int)Comparison,
                (int)ValueType,
                VariableValueFieldName,
            };
        }

        /// <summary>
        /// Deserializer for a row read from the database.
        /// </summary>
        public void Populate(IDatatableModelLoader loader, JsonSerializerSettings jsonSettings)
        {
            // Reads columns by position 0 to 4, mirroring GetDataRow. The ints are cast straight
            // back to the enums, and no check is made that the number is a defined member.
            FieldName = loader.GetString(0);
            Value = loader.GetString(1);
            Comparison = (ExtendedAttributeSearchComparison)loader.GetInt(2);
            ValueType = (ExtendedAttributeSearchValueType)loader.GetInt(3);
            // A row with only four columns leaves VariableValueFieldName unchanged, which is null
            // on a freshly constructed term.
            if (loader.GetFieldCount() > 4)
            {
                VariableValueFieldName = loader.GetString(4);
            }
        }

        /// <summary>
        /// Builds a new list on every get. Names and CLR types line up one-to-one with the values
        /// GetDataRow returns.
        /// </summary>
        public IList<DataColumnSettings> ColumnTypes
        {
            get
            {
                var settings = new List<DataColumnSettings>();
                settings.Add(new DataColumnSettings("FieldName", typeof(string)));
                settings.Add(new DataColumnSettings("Value", typeof(string)));
                settings.Add(new DataColumnSettings("Comparison", typeof(int)));
                settings.Add(new DataColumnSettings("ValueType", typeof(int)));
                settings.Add(new DataColumnSettings("VariableValueFieldName", typeof(string)));
                return settings;
            }
        }

        /// <summary>
        /// Build an entity comparison object
        /// </summary>
        public static ExtendedAttributeSearchTerm BuildEntityComparison(string fieldName, ExtendedAttributeSearchComparison comparison, List<Guid> entities)
        {
            // Every builder follows this pattern: it asks for the comparisons allowed for its
            // value type and throws InvalidSearchComparisonException before building anything if
            // the requested one is not among them.
            if (!SupportedExtendedAttributeSearchTerm.GetSearchComparisonsForValueType(ExtendedAttributeSearchValueType.Entity).Contains(comparison))
            {
                throw new InvalidSearchComparisonException(comparison, ExtendedAttributeSearchValueType.Entity);
            }

            // Each Guid is written in "N" format (32 hex digits, no hyphens) and upper-cased, then
            // the Guids are joined with commas. For example, two Guids give "0A1B…,FF02…". An
            // empty list gives an empty Value, and PerformGenericComparison treats an empty Value
            // as blank.
            return new ExtendedAttributeSearchTerm
            {
                FieldName = fieldName,
                Value = string.Join(",", entities.Select(g => g.ToString("N").ToUpper())),
                Comparison = comparison,
                ValueType = ExtendedAttributeSearchValueType.Entity,
                VariableValueFieldName = null
            };
        }

        /// <summary>
        /// Build a string comparison object
        /// </summary>
        public static ExtendedAttributeSearchTerm BuildStringComparison(string fieldName, ExtendedAttributeSearchComparison comparison, string value)
        {
            if (!SupportedExtendedAttributeSearchTerm.GetSearchComparisonsForValueType(ExtendedAttributeSearchValueType.String).Contains(comparison))
            {
                throw new InvalidSearchComparisonException(comparison, ExtendedAttributeSearchValueType.String);
            }

            // The string is stored unchanged, so a null value stays null. Blank handling is left
            // to PerformGenericComparison.
            return new ExtendedAttributeSearchTerm
            {
                FieldName = fieldName,
                Value = value,
                Comparison = comparison,
                ValueType = ExtendedAttributeSearchValueType.String,
                VariableValueFieldName = null
            };
        }

        /// <summary>
        /// Build an int comparison object
        /// </summary>
        public static ExtendedAttributeSearchTerm BuildIntComparison(string fieldName, ExtendedAttributeSearchComparison comparison, int value)
        {
            if (!SupportedExtendedAttributeSearchTerm.GetSearchComparisonsForValueType(ExtendedAttributeSearchValueType.Int).Contains(comparison))
            {
                throw new InvalidSearchComparisonException(comparison, ExtendedAttributeSearchValueType.Int);
            }

            // Interpolation stores the plain decimal text, e.g. 42 becomes "42".
            // PerformComparison(int) later reads it back with int.Parse.
            return new ExtendedAttributeSearchTerm
            {
                FieldName = fieldName,
                Value = $"{value}",
                Comparison = comparison,
                ValueType = ExtendedAttributeSearchValueType.Int,
                VariableValueFieldName = null
            };
        }

        /// <summary>
        /// Build a long comparison object
        /// </summary>
        public static ExtendedAttributeSearchTerm BuildLongComparison(string fieldName, ExtendedAttributeSearchComparison comparison, long value)
        {
            if (!SupportedExtendedAttributeSearchTerm.GetSearchComparisonsForValueType(ExtendedAttributeSearchValueType.Long).Contains(comparison))
            {
                throw new InvalidSearchComparisonException(comparison, ExtendedAttributeSearchValueType.Long);
            }

            return new ExtendedAttributeSearchTerm
            {
                FieldName = fieldName,
                Value = $"{value}",
                Comparison = comparison,
                ValueType = ExtendedAttributeSearchValueType.Long,
                VariableValueFieldName = null
            };
        }

        /// <summary>
        /// Build a double comparison object
        /// </summary>
        public static ExtendedAttributeSearchTerm BuildDoubleComparison(string fieldName, ExtendedAttributeSearchComparison comparison, double value)
        {
            if (!SupportedExtendedAttributeSearchTerm.GetSearchComparisonsForValueType(ExtendedAttributeSearchValueType.Double).Contains(comparison))
            {
                throw new InvalidSearchComparisonException(comparison, ExtendedAttributeSearchValueType.Double);
            }

            // Written with the invariant culture, e.g. 1.5 becomes "1.5" and never "1,5".
            // PerformComparison(double) parses it back with the invariant culture as well.
            return new ExtendedAttributeSearchTerm
            {
                FieldName = fieldName,
                Value = value.ToString(CultureInfo.InvariantCulture),
                Comparison = comparison,
                ValueType = ExtendedAttributeSearchValueType.Double,
                VariableValueFieldName = null
            };
        }

        /// <summary>
        /// Build a datetime comparison object
        /// </summary>
        public static ExtendedAttributeSearchTerm BuildDateTimeComparison(string fieldName, ExtendedAttributeSearchComparison comparison, DateTime value)
        {
            if (!SupportedExtendedAttributeSearchTerm.GetSearchComparisonsForValueType(ExtendedAttributeSearchValueType.DateTime).Contains(comparison))
            {
                throw new InvalidSearchComparisonException(comparison, ExtendedAttributeSearchValueType.DateTime);
            }

            // D19 pads the UTC tick count to 19 digits, which is wide enough for
            // DateTime.MaxValue's ticks. For example, 638000000000000000 ticks is stored as
            // "0638000000000000000", so string order matches time order. A value of kind
            // Unspecified is treated as local time by ToUniversalTime.
            return new ExtendedAttributeSearchTerm
            {
                FieldName = fieldName,
                // Format the value to ensure sortability as a string and to ensure that equalness span the entire ticks of the DateTime
                Value = string.Format("{0:D19}", value.ToUniversalTime().Ticks),
                Comparison = comparison,
                ValueType = ExtendedAttributeSearchValueType.DateTime,
                VariableValueFieldName = null
            };
        }

        /// <summary>
        /// Build a bool comparison object
        /// </summary>
        public static ExtendedAttributeSearchTerm BuildBoolComparison(string fieldName, ExtendedAttributeSearchComparison comparison, bool value)
        {
            if (!SupportedExtendedAttributeSearchTerm.GetSearchComparisonsForValueType(ExtendedAttributeSearchValueType.Bool).Contains(comparison))
            {
                throw new InvalidSearchComparisonException(comparison, ExtendedAttributeSearchValueType.Bool);
            }

            // Interpolating a bool gives "True" or "False". bool.Parse reads either back without
            // regard to case.
            return new ExtendedAttributeSearchTerm
            {
                FieldName = fieldName,
                Value = $"{value}",
                Comparison = comparison,
                ValueType = ExtendedAttributeSearchValueType.Bool,
                VariableValueFieldName = null
            };
        }


        /// <summary>
        /// Build a region comparison object
        /// </summary>
        public static ExtendedAttributeSearchTerm BuildRegionComparison(string fieldName, ExtendedAttributeSearchComparison comparison, string value)
        {
            if (!SupportedExtendedAttributeSearchTerm.GetSearchComparisonsForValueType(ExtendedAttributeSearchValueType.Region).Contains(comparison))
            {
                throw new InvalidSearchComparisonException(comparison, ExtendedAttributeSearchValueType.Region);
            }

            // A null region is stored as an empty string. The text is expected to be WKT, which
            // PerformRegionComparison deserializes into a polygon.
            return new ExtendedAttributeSearchTerm
            {
                FieldName = fieldName,
                Value = value ?? "",
                Comparison = comparison,
                ValueType = ExtendedAttributeSearchValueType.Region,
                VariableValueFieldName = null
            };
        }

        /// <summary>
        /// Checks the comparison the same way the other builders do, then stores the categories as
        /// a comma-separated list of double-quoted names.
        /// </summary>
        public static ExtendedAttributeSearchTerm BuildCategoricalComparison(string fieldName, ExtendedAttributeSearchComparison comparison, string[] categories)
        {
            if (!SupportedExtendedAttributeSearchTerm.GetSearchComparisonsForValueType(ExtendedAttributeSearchValueType.Categorical).Contains(comparison))
            {
                throw new InvalidSearchComparisonException(comparison, ExtendedAttributeSearchValueType.Categorical);
            }
            // For example, { "red", "blue" } becomes "\"red\",\"blue\"". A null array throws from
            // Select, and an empty array gives an empty Value.
            return new ExtendedAttributeSearchTerm
            {
                FieldName = fieldName,
                Value = string.Join(",", categories.Select(cat => "\"" + cat + "\"")),
                Comparison = comparison,
                ValueType = ExtendedAttributeSearchValueType.Categorical,
                VariableValueFieldName = null
            };
        }

        /// <summary>
        /// Compares a raw attribute string against this term. Blank inputs are settled first: both
        /// blank matches Equal and In; either blank matches NotEqual and NotIn; any other blank
        /// case is false. Only then is the test string parsed to the type that ValueType names and
        /// passed to the matching overload. A test string that fails to parse gives false, except
        /// for Entity. Region, Frequency, RadiusMeters, TimeWindow and DatumType always return true
        /// here because their overloads need inputs other than a string.
        /// </summary>
        public bool PerformGenericComparison(string test, StringComparison stringComparisonMethod = StringComparison.Ordinal)
        {
            // EXCEPTION: Return true given special cases

            // Check if we are comparing nulls
            if (string.IsNullOrWhiteSpace(test) && string.IsNullOrWhiteSpace(this.Value))
            {
                // Here both sides are null, empty or whitespace. Equal and In count as a match.
                // Every other comparison falls through to the checks below.
                if (this.Comparison == ExtendedAttributeSearchComparison.Equal ||
                    this.Comparison == ExtendedAttributeSearchComparison.In)
                {
                    return true;
                }
            }

            // Check if comparing empty against a filled value
            if (string.IsNullOrWhiteSpace(test) || string.IsNullOrWhiteSpace(this.Value))
            {
                // This check also runs when both sides are blank. Example: test "" with Value
                // "abc" and NotEqual returns true here, while the same pair with Like reaches the
                // checks below and returns false.
                if (this.Comparison == ExtendedAttributeSearchComparison.NotIn ||
                    this.Comparison == ExtendedAttributeSearchComparison.NotEqual)
                {
                    return true;
                }
            }

            // EXCEPTION: Return false if either are null/empty/whitespace
            if (string.IsNullOrWhiteSpace(test))
            {
                // From this point on, both test and Value are non-blank, so the typed overloads
                // never receive an empty Value through this path.
                return false;
            }
            if (string.IsNullOrWhiteSpace(this.Value))
            {
                return false;
            }

            switch (this.ValueType)
            {
                case ExtendedAttributeSearchValueType.String:
                    // Get the Attribute Value comparing method on it
                    return PerformComparison(test, stringComparisonMethod);

                // A test string that does not parse to the type, such as "12.5" for Int, is
                // treated as no match, even for NotEqual.
                case ExtendedAttributeSearchValueType.Int:
                    // Check if the Attribute Test is an Int
                    if (int.TryParse(test, out var resultInt))
                    {
                        // Get the Attribute Value comparing method on it
                        return PerformComparison(resultInt);
                    }
                    else
                        return false;

                case ExtendedAttributeSearchValueType.Long:
                    // Check if the Attribute Test is a long
                    if (long.TryParse(test, out var resultLong))
                    {
                        // Get the Attribute Value comparing method on it
                        return PerformComparison(resultLong);
                    }
                    else
                        return false;

                // double.TryParse here uses the current culture, while the stored Value was
                // written and is read with the invariant culture.
                case ExtendedAttributeSearchValueType.Double:
                    // Check if the Attribute Test is a double
                    if (double.TryParse(test, out var resultDouble))
                    {
                        // Get the Attribute Value comparing method on it
                        return PerformComparison(resultDouble);
                    }
                    else
                        return false;

                // A numeric string is taken as UTC ticks. Any other string goes to
                // DateTime.TryParse, whose result keeps whatever Kind the parse produces.
                case ExtendedAttributeSearchValueType.DateTime:
                    // The datetime stored in the attribute test is stored as a ticks long UTC.
                    // To preserve backwards compatibility, attempts to be read as a direct long number and failing using the DateTime.Parse

                    // Check if the Attribute Test is a long
                    if (long.TryParse(test, out var dtLong))
                    {
                        return PerformComparison(new DateTime(dtLong, DateTimeKind.Utc));
                    }
                    // Check if the Attribute Test is a DateTime
                    else if (DateTime.TryParse(test, out var dtDateTime))
                    {
                        // DateTime operators compare Ticks only and ignore Kind, so a parsed local
                        // or unspecified time is compared by its raw clock value against the UTC
                        // value.
                        return PerformComparison(dtDateTime);
                    }
                    else
                        return false;
                case ExtendedAttributeSearchValueType.Bool:
                    // Check if the Attribute Test is a boolean and get the Attribute Value comparing method on it
                    if (bool.TryParse(test, out var resultBool))
                    {
                        return PerformComparison(resultBool);
                    }
                    else
                        return false;

                // Because unparseable text becomes Guid.Empty, In matches only if Value lists the
                // empty Guid, while NotIn is usually true.
                case ExtendedAttributeSearchValueType.Entity:
                    // Check if the Attribute Test is Guid, otherwise compare against an empty Guid
                    var isGuid = Guid.TryParse(test, out var resultGuid);

                    // Get the Attribute Value comparing method on it
                    return PerformEntityComparison(isGuid ? resultGuid : Guid.Empty);
                case ExtendedAttributeSearchValueType.Categorical:
                    // Get the Attribute Value comparing method on it
                    return PerformCategoricalComparison(test, stringComparisonMethod);
                // These value types are evaluated by their dedicated methods, so a generic string
                // test does not filter on them.
                case ExtendedAttributeSearchValueType.DatumType: // not applicable but included for completeness
                case ExtendedAttributeSearchValueType.TimeWindow: // not applicable but included for completeness
                case ExtendedAttributeSearchValueType.RadiusMeters: // not applicable but included for completeness
                case ExtendedAttributeSearchValueType.Frequency: // not applicable but included for completeness
                case ExtendedAttributeSearchValueType.Region: // not applicable but included for completeness
                    return true;
                default:
                    // Reached only for a ValueType number that matches no member, for example one
                    // cast from an unknown int in Populate.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Splits Value into Guids and checks the given entity against them. Equal and NotEqual
        /// need exactly one stored Guid. In and NotIn test membership, and any other comparison
        /// returns false.
        /// </summary>
        public bool PerformEntityComparison(Guid entity)
        {
            if (this.ValueType != ExtendedAttributeSearchValueType.Entity)
            {
                return false;
            }

            var entities = new List<Guid>();

            // Each CSV part must parse as a Guid. A single bad entry makes the whole call throw
            // rather than be skipped.
            foreach (var g in Helpers.ParseCsvLine(Value))
            {
                if (Guid.TryParse(g, out var gu))
                {
                    entities.Add(gu);
                }
                else
                {
                    throw new Exception("String not a valid guid");
                }
            }

            switch (Comparison)
            {
                case ExtendedAttributeSearchComparison.Equal:
                    // Example: Value "A1…" (one Guid) with entity A1… gives true; with two stored
                    // Guids, Equal is false whatever the entity is.
                    return entities.Count == 1 && entities[0] == entity;
                case ExtendedAttributeSearchComparison.NotEqual:
                    // Like Equal, NotEqual is false when Value holds zero or several Guids, so it
                    // is not the exact negation of Equal.
                    return entities.Count == 1 && entities[0] != entity;
                case ExtendedAttributeSearchComparison.In:
                    return entities.Contains(entity);
                case ExtendedAttributeSearchComparison.NotIn:
                    // With an empty Value, the list is empty and NotIn returns true for any
                    // entity.
                    return !entities.Contains(entity);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Splits Value with Helpers.ParseCsvLine, drops blank parts, and compares the category
        /// using the given StringComparison (ordinal by default). Any comparison other than Equal,
        /// NotEqual, In or NotIn returns false.
        /// </summary>
        public bool PerformCategoricalComparison(string category, StringComparison stringComparisonMode = StringComparison.Ordinal)
        {
            if (this.ValueType != ExtendedAttributeSearchValueType.Categorical)
            {
                return false;
            }

            var categories = new List<string>();
            foreach(var cat in Helpers.ParseCsvLine(Value))
            {
                if (!string.IsNullOrWhiteSpace(cat))
                {
                    categories.Add(cat);
                }
            }

            switch (Comparison)
            {
                case ExtendedAttributeSearchComparison.Equal:
                    // Equal and NotEqual apply only to a single category. An empty list, or one of
                    // two or more, never matches either one.
                    if (categories.Count != 1)
                    {
                        return false;
                    }
                    return categories[0].Equals(category, stringComparisonMode);
                case ExtendedAttributeSearchComparison.NotEqual:
                    if (categories.Count != 1)
                    {
                        return false;
                    }
                    return !categories[0].Equals(category, stringComparisonMode);
                // In returns true on the first match. Example: categories { "red", "blue" } with
                // "BLUE" and OrdinalIgnoreCase gives true, but gives false under the default
                // Ordinal.
                case ExtendedAttributeSearchComparison.In:
                    foreach (var cat in categories)
                    {
                        if (string.Equals(cat, category, stringComparisonMode))
                        {
                            return true;
                        }
                    }
                    return false;
                // NotIn returns true when the list is empty or no entry matches.
                case ExtendedAttributeSearchComparison.NotIn:
                    foreach (var cat in categories)
                    {
                        if (string.Equals(cat, category, stringComparisonMode))
                        {
                            return false;
                        }
                    }
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Value must hold a valid int, otherwise int.Parse throws a FormatException or
        /// OverflowException. Like, In, NotIn and Regex are not handled and return false. Example:
        /// Value "10" with GreaterThanOrEqualTo gives true for 10 and false for 9.
        /// </summary>
        public bool PerformComparison(int test)
        {
            if (this.ValueType != ExtendedAttributeSearchValueType.Int)
            {
                return false;
            }

            // Convert the int Value to a value
            var value = int.Parse(Value);

            switch (Comparison)
            {
                case ExtendedAttributeSearchComparison.GreaterThan:
                    return test > value;
                case ExtendedAttributeSearchComparison.GreaterThanOrEqualTo:
                    return test >= value;
                case ExtendedAttributeSearchComparison.LessThan:
                    return test < value;
                case ExtendedAttributeSearchComparison.LessThanOrEqualTo:
                    return test <= value;
                case ExtendedAttributeSearchComparison.Equal:
                    return value == test;
                case ExtendedAttributeSearchComparison.NotEqual:
                    return value != test;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Uses the same int rules as PerformComparison(int), but only for terms with ValueType
        /// Frequency. PerformGenericComparison does not call it, so callers must pass the count
        /// themselves.
        /// </summary>
        public bool PerformFrequencyComparison(int test)
        {
            if (this.ValueType != ExtendedAttributeSearchValueType.Frequency)
            {
                return false;
            }

            // Convert the int Value to a value
            var value = int.Parse(Value);

            switch (Comparison)
            {
                case ExtendedAttributeSearchComparison.GreaterThan:
                    return test > value;
                case ExtendedAttributeSearchComparison.GreaterThanOrEqualTo:
                    return test >= value;
                case ExtendedAttributeSearchComparison.LessThan:
                    return test < value;
                case ExtendedAttributeSearchComparison.LessThanOrEqualTo:
                    return test <= value;
                case ExtendedAttributeSearchComparison.Equal:
                    return value == test;
                case ExtendedAttributeSearchComparison.NotEqual:
                    return value != test;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Parses Value as WKT on every call. Any geometry other than a Polygon, and any comparison
        /// other than In or NotIn, returns false.
        /// </summary>
        public bool PerformRegionComparison(double latitude, double longitude)
        {
            if (this.ValueType != ExtendedAttributeSearchValueType.Region)
            {
                return false;
            }

            // Deserialization failures are not caught here, so malformed WKT throws out of this
            // method.
            var wktGeo = Geometry.Deserialize<Wkt.Wkt.WktSerializer>(Value);
            if (!(wktGeo is Polygon polygon))
            {
                return false;
            }

            
            switch (Comparison)
            {
                case ExtendedAttributeSearchComparison.In:
                    // Point takes longitude first and latitude second, the reverse of this
                    // method's parameter order. Swapping them would test the mirrored location.
                    return GeoTools.Intersects(polygon, new Point(longitude, latitude));
                case ExtendedAttributeSearchComparison.NotIn:
                    return !GeoTools.Intersects(polygon, new Point(longitude, latitude));
                default:
                    return false;
            }
        }

        /// <summary>
        /// Handles Equal, NotEqual, Like, In, NotIn and Regex for String terms. test must be
        /// non-null, because every branch calls a method on it.
        /// </summary>
        public bool PerformComparison(string test, StringComparison comparison = StringComparison.Ordinal)
        {
            if (this.ValueType != ExtendedAttributeSearchValueType.String)
            {
                return false;
            }

            switch (Comparison)
            {
                case ExtendedAttributeSearchComparison.Equal:
                    return test.Equals(Value, comparison);
                case ExtendedAttributeSearchComparison.NotEqual:
                    return !test.Equals(Value, comparison);
                case ExtendedAttributeSearchComparison.Like:
                    // The three IgnoreCase modes fall back to lower-casing both strings before the
                    // substring test. Example: "Alpha" with Value "PH" gives true. Every other
                    // mode, including the culture-sensitive ones, uses string.Contains, which is
                    // ordinal.
                    if (comparison == StringComparison.CurrentCultureIgnoreCase ||
                        comparison == StringComparison.InvariantCultureIgnoreCase ||
                        comparison == StringComparison.OrdinalIgnoreCase)
                    {
                        return test.ToLower().Contains(Value.ToLower());
                    }
                    return test.Contains(Value);
                case ExtendedAttributeSearchComparison.In:
                case ExtendedAttributeSearchComparison.NotIn:
                    // Both In and NotIn return false for a blank Value or an empty split. When
                    // called through PerformGenericComparison, NotIn has already returned true for
                    // a blank Value.
                    if (string.IsNullOrWhiteSpace(Value))
                    {
                        return false;
                    }

                    var values = Helpers.ParseCsvLine(Value);
                    if (values.Length == 0)
                    {
                        return false;
                    }

                    // Each CSV part is compared whole, with no trimming. Example: Value "a,b" with
                    // test "b" gives In true and NotIn false.
                    var containsMatch = values.Any(part => part.Equals(test, comparison));

                    if (Comparison == ExtendedAttributeSearchComparison.In)
                    {
                        return containsMatch;
                    }

                    return !containsMatch;

                case ExtendedAttributeSearchComparison.Regex:
                    if (string.IsNullOrWhiteSpace(Value))
                    {
                        return false;
                    }

                    // Value is the regex pattern and test is the input. The match is not anchored,
                    // so it can occur anywhere in test. An invalid pattern makes Regex.Match throw
                    // ArgumentException.
                    var match = Regex.Match(test, Value);
                    return match.Success;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Only Equal and NotEqual apply. Value must be parseable by bool.Parse, otherwise a
        /// FormatException is thrown.
        /// </summary>
        public bool PerformComparison(bool test)
        {
            if (this.ValueType != ExtendedAttributeSearchValueType.Bool)
            {
                return false;
            }

            switch (Comparison)
            {
                case ExtendedAttributeSearchComparison.Equal:
                    return test == bool.Parse(Value);
                case ExtendedAttributeSearchComparison.NotEqual:
                    return test != bool.Parse(Value);
                default:
                    return false;
            }
        }

        public bool PerformComparison(DateTime test)
        {
            if (this.ValueType != ExtendedAttributeSearchValueType.DateTime)
            {
                return false;
            }

            // The DateTime Value is stored in utc time
            var value = new DateTime(long.Parse(Value), DateTimeKind.Utc);

            // Value is rebuilt as a UTC DateTime from its tick count. The comparisons use ticks
            // alone, so test should already be in UTC for the result to reflect real time order.
            // Example: Value ticks for noon UTC with LessThan is true for any test earlier than
            // noon UTC.
            switch (Comparison)
            {
                case ExtendedAttributeSearchComparison.GreaterThan:
                    return test > value;
                case ExtendedAttributeSearchComparison.GreaterThanOrEqualTo:
                    return test >= value;
                case ExtendedAttributeSearchComparison.LessThan:
                    return test < value;
                case ExtendedAttributeSearchComparison.LessThanOrEqualTo:
                    return test <= value;
                case ExtendedAttributeSearchComparison.Equal:
                    return value == test;
                case ExtendedAttributeSearchComparison.NotEqual:
                    return value != test;
                default:
                    return false;
            }

        }

        /// <summary>
        /// Same rules as the int overload, over the full long range. Value must parse as a long,
        /// otherwise long.Parse throws.
        /// </summary>
        public bool PerformComparison(long test)
        {
            if (this.ValueType != ExtendedAttributeSearchValueType.Long)
            {
                return false;
            }

            // Convert the long Value to a value
            var value = long.Parse(Value);

            switch (Comparison)
            {
                case ExtendedAttributeSearchComparison.GreaterThan:
                    return test > value;
                case ExtendedAttributeSearchComparison.GreaterThanOrEqualTo:
                    return test >= value;
                case ExtendedAttributeSearchComparison.LessThan:
                    return test < value;
                case ExtendedAttributeSearchComparison.LessThanOrEqualTo:
                    return test <= value;
                case ExtendedAttributeSearchComparison.Equal:
                    return value == test;
                case ExtendedAttributeSearchComparison.NotEqual:
                    return value != test;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Value is parsed with NumberStyles.Any and the invariant culture, matching
        /// BuildDoubleComparison. Ordering comparisons use the plain double operators, so a NaN on
        /// either side makes all four false.
        /// </summary>
        public bool PerformComparison(double test)
        {
            if (this.ValueType != ExtendedAttributeSearchValueType.Double)
            {
                return false;
            }

            // Convert the double Value to a value
            var value = double.Parse(Value, NumberStyles.Any, CultureInfo.InvariantCulture);

            switch (Comparison)
            {
                case ExtendedAttributeSearchComparison.GreaterThan:
                    return test > value;
                case ExtendedAttributeSearchComparison.GreaterThanOrEqualTo:
                    return test >= value;
                case ExtendedAttributeSearchComparison.LessThan:
                    return test < value;
                case ExtendedAttributeSearchComparison.LessThanOrEqualTo:
                    return test <= value;
                case ExtendedAttributeSearchComparison.Equal:
                    // Equal needs the absolute difference to be below 1e-323, and NotEqual needs
                    // it to be above. A difference exactly at that threshold, or a NaN difference,
                    // satisfies neither, so both return false.
                    return Math.Abs(value - test) < 1e-323;
                case ExtendedAttributeSearchComparison.NotEqual:
                    return Math.Abs(value - test) > 1e-323;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Value is read with TimeSpan.Parse, e.g. "00:05:00" is five minutes, so a test of ten
        /// minutes with GreaterThan gives true. A malformed Value throws. Only TimeWindow terms are
        /// accepted, and PerformGenericComparison does not call this method.
        /// </summary>
        public bool PerformComparison(TimeSpan test)
        {
            if (this.ValueType != ExtendedAttributeSearchValueType.TimeWindow)
            {
                return false;
            }

            // Convert the TimeWindowMs Value to a value
            var value = TimeSpan.Parse(Value);

            switch (Comparison)
            {
                case ExtendedAttributeSearchComparison.GreaterThan:
                    return test > value;
                case ExtendedAttributeSearchComparison.GreaterThanOrEqualTo:
                    return test >= value;
                case ExtendedAttributeSearchComparison.LessThan:
                    return test < value;
                case ExtendedAttributeSearchComparison.LessThanOrEqualTo:
                    return test <= value;
                case ExtendedAttributeSearchComparison.Equal:
                    return value == test;
                case ExtendedAttributeSearchComparison.NotEqual:
                    return value != test;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Accepts only DatumType terms, and only Equal and NotEqual. Value must be a Guid that
        /// Guid.Parse accepts, otherwise it throws.
        /// </summary>
        public bool PerformComparison(Guid test)
        {
            if (this.ValueType != ExtendedAttributeSearchValueType.DatumType)
            {
                return false;
            }

            // Convert the Guid Value to a value
            var value = Guid.Parse(Value);

            switch (Comparison)
            {
                case ExtendedAttributeSearchComparison.Equal:
                    return test == value;
                case ExtendedAttributeSearchComparison.NotEqual:
                    return test != value;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Same parsing and comparison rules as PerformComparison(double), including the 1e-323
        /// equality threshold, but restricted to RadiusMeters terms.
        /// </summary>
        public bool PerformRadiusComparison(double test)
        {
            if (this.ValueType != ExtendedAttributeSearchValueType.RadiusMeters)
            {
                return false;
            }

            // Convert the double Value to a value
            var value = double.Parse(Value, NumberStyles.Any, CultureInfo.InvariantCulture);

            switch (Comparison)
            {
                case ExtendedAttributeSearchComparison.GreaterThan:
                    return test > value;
                case ExtendedAttributeSearchComparison.GreaterThanOrEqualTo:
                    return test >= value;
                case ExtendedAttributeSearchComparison.LessThan:
                    return test < value;
                case ExtendedAttributeSearchComparison.LessThanOrEqualTo:
                    return test <= value;
                case ExtendedAttributeSearchComparison.Equal:
                    return Math.Abs(value - test) < 1e-323;
                case ExtendedAttributeSearchComparison.NotEqual:
                    return Math.Abs(value - test) > 1e-323;
                default:
                    return false;
            }
        }
    }

    /// <summary>
    /// Thrown by the Build* methods before any term is created, when the requested comparison is
    /// not in the supported set for the value type.
    /// </summary>
    public class InvalidSearchComparisonException : Exception
    {
        public InvalidSearchComparisonException(
            ExtendedAttributeSearchComparison comparison,
            ExtendedAttributeSearchValueType ty)
            : base(FormatMessage(comparison, ty))
        { }

        private static string FormatMessage(
            ExtendedAttributeSearchComparison comparison,
            ExtendedAttributeSearchValueType ty)
        {
            // The message shows the value type's enum name, and the comparison as the text
            // ExtendedAttributeSearchComparisonSqlStrings returns for it rather than its enum
            // name.
            return $"Type: {ty} does not support search comparison {ExtendedAttributeSearchComparisonSqlStrings.GetSearchStringForType(comparison)}";
        }
    }
}
