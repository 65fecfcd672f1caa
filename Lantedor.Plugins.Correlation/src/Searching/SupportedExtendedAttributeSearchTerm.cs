/*
 * Describes one attribute a correlation search can filter on: its field key, its value type, the
 * comparisons allowed for that type, a display name and whether it is shown. Each static Build
 * method sets the fields and then calls SetSearchComparisonsForType, which refills the comparison
 * list from GetSearchComparisonsForValueType. Categorical terms pack their name and quoted
 * category list into the field key through TagParser.FormatTag, and TryParseCategorical reads them
 * back with the same tag pattern. Instances persist as a five-column table row, with comparisons
 * stored as comma-joined integers, and as JSON through ToString and OfJsonString.
 */
using Lantedor.Plugins.Correlation.Contracts;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

namespace Lantedor.Plugins.Correlation.Searching
{
    [DataContract]
    public sealed class SupportedExtendedAttributeSearchTerm : IDatatableBasedModel, IExtensibleDataObject
    {
        #region Constructors

        /// <summary>
        /// The defaults give an empty comparison list with the String type. The list only reflects
        /// the type once SetSearchComparisonsForType runs.
        /// </summary>
        public SupportedExtendedAttributeSearchTerm() {
            SupportedSearchComparisons = new List<ExtendedAttributeSearchComparison>();
            SearchValueFieldName = string.Empty;
            ExtendedAttributeSearchValueType = ExtendedAttributeSearchValueType.String;
            SearchValueDisplayName = string.Empty;
            IsDisplayed = false;
            PaddedLength = 0;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Holds data contract members this type does not know, so they survive a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Gets a string key for the search filter.
        /// </summary>
        [DataMember]
        public string SearchValueFieldName { get; private set; }

        /// <summary>
        /// Gets the type of search value.
        /// </summary>
        [DataMember]
        public ExtendedAttributeSearchValueType ExtendedAttributeSearchValueType { get; private set; }

        /// <summary>
        /// Gets the supported search comparisons for search.
        /// </summary>
        [DataMember]
        public List<ExtendedAttributeSearchComparison> SupportedSearchComparisons { get; private set; }

        [DataMember]
        public string SearchValueDisplayName { get; private set; }

        [DataMember]
        public bool IsDisplayed { get; private set; }

        /// <summary>
        /// PaddedLength has no DataMember attribute and is absent from the table row. Only
        /// BuildIntString sets it, and GetDataRow and Populate do not carry it.
        /// </summary>
        public int PaddedLength { get; private set; }

        #endregion

        #region Methods

        public void SetSearchComparisonsForType() {
            // Clearing first makes the call replace the list rather than append to it. The source
            // is a lazy iterator, so for an unlisted type the exception comes from inside AddRange
            // after the clear, which leaves the list empty.
            SupportedSearchComparisons.Clear();

            SupportedSearchComparisons.AddRange(GetSearchComparisonsForValueType(ExtendedAttributeSearchValueType));
        }

        /// <summary>
        /// Returns true only when the field key parses as a tag whose name is Categorical. Take
        /// &lt;Categorical:Color&gt;"red","blue": name becomes Color, and categories is the payload
        /// "red","blue" as split by Helpers.ParseCsvLine.
        /// </summary>
        public bool TryParseCategorical(out string name, out string[] categories) {
            // parse the tag
            name = null;
            categories = null;
            // The parser sets name to an empty string before any check. On a false return name is
            // therefore empty rather than null, while categories stays null.
            if (!TagParser.TryParseComplexExtendedAttributeSearchFieldTag(SearchValueFieldName, out ComplexExtendedAttributeSearchFieldTag tag, out name, out string fieldPayload)) {
                return false;
            }

            // Check if it is the correct tag.
            if (tag != ComplexExtendedAttributeSearchFieldTag.Categorical) {
                return false;
            }

            categories = Helpers.ParseCsvLine(fieldPayload);
            return true;
        }

        /// <summary>
        /// Maps a value type to its allowed comparisons in the order yielded. Numeric and date
        /// types get equality plus four ordering comparisons, time window and radius get only upper
        /// bounds, and frequency gets only lower bounds.
        /// </summary>
        public static IEnumerable<ExtendedAttributeSearchComparison> GetSearchComparisonsForValueType(ExtendedAttributeSearchValueType ty) {
            switch (ty) {
                case ExtendedAttributeSearchValueType.String:
                    yield return ExtendedAttributeSearchComparison.Equal;
                    yield return ExtendedAttributeSearchComparison.NotEqual;
                    yield return ExtendedAttributeSearchComparison.Like;
                    yield return ExtendedAttributeSearchComparison.In;
                    yield return ExtendedAttributeSearchComparison.NotIn;
                    yield break;

                case ExtendedAttributeSearchValueType.Int:
                case ExtendedAttributeSearchValueType.Long:
                case ExtendedAttributeSearchValueType.Double:
                case ExtendedAttributeSearchValueType.DateTime:
                    yield return ExtendedAttributeSearchComparison.Equal;
                    yield return ExtendedAttributeSearchComparison.NotEqual;
                    yield return ExtendedAttributeSearchComparison.GreaterThan;
                    yield return ExtendedAttributeSearchComparison.GreaterThanOrEqualTo;
                    yield return ExtendedAttributeSearchComparison.LessThan;
                    yield return ExtendedAttributeSearchComparison.LessThanOrEqualTo;
                    yield break;

                case ExtendedAttributeSearchValueType.TimeWindow:
                case ExtendedAttributeSearchValueType.RadiusMeters:
                    yield return ExtendedAttributeSearchComparison.LessThan;
                    yield return ExtendedAttributeSearchComparison.LessThanOrEqualTo;
                    yield break;

                case ExtendedAttributeSearchValueType.Frequency:
                    yield return ExtendedAttributeSearchComparison.GreaterThanOrEqualTo;
                    yield return ExtendedAttributeSearchComparison.GreaterThan;
                    yield break;

                case ExtendedAttributeSearchValueType.Bool:
                case ExtendedAttributeSearchValueType.DatumType:
                    yield return ExtendedAttributeSearchComparison.Equal;
                    yield return ExtendedAttributeSearchComparison.NotEqual;
                    yield break;

                case ExtendedAttributeSearchValueType.Region:
                    yield return ExtendedAttributeSearchComparison.In;
                    yield return ExtendedAttributeSearchComparison.NotIn;
                    yield break;

                case ExtendedAttributeSearchValueType.Entity:
                case ExtendedAttributeSearchValueType.Categorical:
                    yield return ExtendedAttributeSearchComparison.Equal;
                    yield return ExtendedAttributeSearchComparison.NotEqual;
                    yield return ExtendedAttributeSearchComparison.In;
                    yield return ExtendedAttributeSearchComparison.NotIn;
                    yield break;

                // Because this is an iterator, the exception is raised when enumeration begins,
                // not when the method is called.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        #endregion

        #region IDatabaseModel Impl

        public object[] GetDataRow(JsonSerializerSettings jsonSettings) {
            // Each comparison is written as its underlying integer, so comparisons whose values
            // are 2 and 5 become the column text "2,5".
            var termsJsonString = SupportedSearchComparisons.Select(a => $"{(int)a}");

            string commaAppended = string.Join(",", termsJsonString);

            // Element order must agree with ColumnTypes and with the indexes in Populate.
            return new object[] { SearchValueFieldName, (int)ExtendedAttributeSearchValueType, commaAppended, SearchValueDisplayName, IsDisplayed };
        }

        public void Populate(IDatatableModelLoader loader, JsonSerializerSettings jsonSettings) {
            // Column 2 holds the comma-joined integers written by GetDataRow. Each piece is parsed
            // and cast back to a comparison, which keeps the stored order.
            var comparisonTypes = loader.GetString(2).Split(',');

            // Assign Values.
            SearchValueFieldName = loader.GetString(0);
            ExtendedAttributeSearchValueType = (ExtendedAttributeSearchValueType)loader.GetInt(1);
            SupportedSearchComparisons = comparisonTypes.Select(int.Parse).Select(a => (ExtendedAttributeSearchComparison)a).ToList();
            SearchValueDisplayName = loader.GetString(3);
            IsDisplayed = loader.GetBool(4);
        }

        /// <summary>
        /// The names match the property names, and their order matches GetDataRow and Populate. The
        /// comparison list is a string column because it is stored as joined integers.
        /// </summary>
        public IList<DataColumnSettings> ColumnTypes {
            get {
                var m = new List<DataColumnSettings>();

                m.Add(new DataColumnSettings("SearchValueFieldName", typeof(string)));
                m.Add(new DataColumnSettings("ExtendedAttributeSearchValueType", typeof(int)));
                m.Add(new DataColumnSettings("SupportedSearchComparisons", typeof(string)));
                m.Add(new DataColumnSettings("SearchValueDisplayName", typeof(string)));
                m.Add(new DataColumnSettings("IsDisplayed", typeof(bool)));

                return m;
            }
        }

        #endregion

        public override string ToString() {
            // Serializes with Json.NET's default settings; OfJsonString reads such text back.
            return JsonConvert.SerializeObject(this);
        }

        public static SupportedExtendedAttributeSearchTerm OfJsonString(string json) {
            return JsonConvert.DeserializeObject<SupportedExtendedAttributeSearchTerm>(json);
        }

        public static SupportedExtendedAttributeSearchTerm BuildCategorical(string name, string[] categories, string displayName, bool displayed) {
            // The field key becomes <Categorical:name> followed by the categories, each wrapped in
            // double quotes and joined by commas. For the name Color with red and blue this gives
            // <Categorical:Color>"red","blue".
            var formattedName = TagParser.FormatTag(ComplexExtendedAttributeSearchFieldTag.Categorical, name, string.Join(",", categories.Select(c => "\"" + c + "\"")));

            // Parsing the formatted key back checks that the name survived the tag pattern. A name
            // with characters other than letters, digits and spaces either breaks the match or
            // changes the parsed name, and in both cases the method throws. The comparison ignores
            // case.
            if (!TagParser.TryParseComplexExtendedAttributeSearchFieldTag(formattedName, out var catTag, out var categoricalName, out var cats) || !categoricalName.Equals(name, StringComparison.OrdinalIgnoreCase)) {
                throw new ArgumentException("Field name format is invalid (likely contains invalid characters)", nameof(name));
            }

            var attr = new SupportedExtendedAttributeSearchTerm() {
                SearchValueFieldName = formattedName,
                ExtendedAttributeSearchValueType = ExtendedAttributeSearchValueType.Categorical,
                SearchValueDisplayName = displayName,
                IsDisplayed = displayed
            };

            // The Categorical type allows Equal, NotEqual, In and NotIn.
            attr.SetSearchComparisonsForType();
            return attr;
        }

        public static SupportedExtendedAttributeSearchTerm BuildEntity(string name, string displayName, bool displayed) {
            var attr = new SupportedExtendedAttributeSearchTerm() {
                SearchValueFieldName = name,
                ExtendedAttributeSearchValueType = ExtendedAttributeSearchValueType.Entity,
                SearchValueDisplayName = displayName,
                IsDisplayed = displayed
            };

            attr.SetSearchComparisonsForType();
            return attr;
        }

        /// <summary>
        /// Works like BuildString but also records paddedLength. The type stays String, so the term
        /// gets the string comparisons.
        /// </summary>
        public static SupportedExtendedAttributeSearchTerm BuildIntString(string name, string displayName, bool displayed, int paddedLength) {
            var attr = new SupportedExtendedAttributeSearchTerm() {
                SearchValueFieldName = name,
                ExtendedAttributeSearchValueType = ExtendedAttributeSearchValueType.String,
                SearchValueDisplayName = displayName,
                IsDisplayed = displayed,
                PaddedLength = paddedLength
            };

            attr.SetSearchComparisonsForType();
            return attr;
        }

        public static SupportedExtendedAttributeSearchTerm BuildString(string name, string displayName, bool displayed) {
            var attr = new SupportedExtendedAttributeSearchTerm() {
                SearchValueFieldName = name,
                ExtendedAttributeSearchValueType = ExtendedAttributeSearchValueType.String,
                SearchValueDisplayName = displayName,
                IsDisplayed = displayed
            };

            attr.SetSearchComparisonsForType();
            return attr;
        }

        public static SupportedExtendedAttributeSearchTerm BuildInt(string name, string displayName, bool displayed) {
            var attr = new SupportedExtendedAttributeSearchTerm() {
                SearchValueFieldName = name,
                SearchValueDisplayName = displayName,
                IsDisplayed = displayed,
                ExtendedAttributeSearchValueType = ExtendedAttributeSearchValueType.Int
            };

            attr.SetSearchComparisonsForType();
            return attr;
        }

        public static SupportedExtendedAttributeSearchTerm BuildLong(string name, string displayName, bool displayed) {
            var attr = new SupportedExtendedAttributeSearchTerm() {
                SearchValueFieldName = name,
                SearchValueDisplayName = displayName,
                IsDisplayed = displayed,
                ExtendedAttributeSearchValueType = ExtendedAttributeSearchValueType.Long
            };

            attr.SetSearchComparisonsForType();
            return attr;
        }

        public static SupportedExtendedAttributeSearchTerm BuildDouble(string name, string displayName, bool displayed) {
            var attr = new SupportedExtendedAttributeSearchTerm() {
                SearchValueFieldName = name,
                SearchValueDisplayName = displayName,
                IsDisplayed = displayed,
                ExtendedAttributeSearchValueType = ExtendedAttributeSearchValueType.Double
            };

            attr.SetSearchComparisonsForType();
            return attr;
        }

        public static SupportedExtendedAttributeSearchTerm BuildDateTime(string name, string displayName, bool displayed) {
            var attr = new SupportedExtendedAttributeSearchTerm() {
                SearchValueFieldName = name,
                SearchValueDisplayName = displayName,
                IsDisplayed = displayed,
                ExtendedAttributeSearchValueType = ExtendedAttributeSearchValueType.DateTime
            };

            attr.SetSearchComparisonsForType();
            return attr;
        }

        public static SupportedExtendedAttributeSearchTerm BuildBool(string name, string displayName, bool displayed) {
            var attr = new SupportedExtendedAttributeSearchTerm() {
                SearchValueFieldName = name,
                SearchValueDisplayName = displayName,
                IsDisplayed = displayed,
                ExtendedAttributeSearchValueType = ExtendedAttributeSearchValueType.Bool
            };

            attr.SetSearchComparisonsForType();
            return attr;
        }

        /// <summary>
        /// Fixed terms such as this one use the same text for the field key and the display name;
        /// the caller only chooses whether the term is displayed.
        /// </summary>
        public static SupportedExtendedAttributeSearchTerm BuildFrequency(bool displayed) {
            var s = new SupportedExtendedAttributeSearchTerm() {
                ExtendedAttributeSearchValueType = ExtendedAttributeSearchValueType.Frequency,
                IsDisplayed = displayed,
                SearchValueDisplayName = "Frequency",
                SearchValueFieldName = "Frequency"
            };

            s.SetSearchComparisonsForType();
            return s;
        }

        public static SupportedExtendedAttributeSearchTerm BuildDatumType(bool displayed) {
            var s = new SupportedExtendedAttributeSearchTerm() {
                ExtendedAttributeSearchValueType = ExtendedAttributeSearchValueType.DatumType,
                IsDisplayed = displayed,
                SearchValueDisplayName = "Data Type",
                SearchValueFieldName = "Data Type"
            };

            s.SetSearchComparisonsForType();
            return s;
        }

        /// <summary>
        /// RadiusMeters allows only LessThan and LessThanOrEqualTo, so a radius can only be bounded
        /// from above.
        /// </summary>
        public static SupportedExtendedAttributeSearchTerm BuildRadius(bool displayed) {
            var attr = new SupportedExtendedAttributeSearchTerm() {
                ExtendedAttributeSearchValueType = ExtendedAttributeSearchValueType.RadiusMeters,
                IsDisplayed = displayed,
                SearchValueDisplayName = "Radius",
                SearchValueFieldName = "Radius"
            };

            attr.SetSearchComparisonsForType();
            return attr;
        }

        public static SupportedExtendedAttributeSearchTerm BuildTimeWindow(bool displayed) {
            var attr = new SupportedExtendedAttributeSearchTerm() {
                ExtendedAttributeSearchValueType = ExtendedAttributeSearchValueType.TimeWindow,
                IsDisplayed = displayed,
                SearchValueDisplayName = "Time Window",
                SearchValueFieldName = "Time Window"
            };

            attr.SetSearchComparisonsForType();
            return attr;
        }

        public static SupportedExtendedAttributeSearchTerm BuildRegion(bool displayed) {
            var attr = new SupportedExtendedAttributeSearchTerm() {
                ExtendedAttributeSearchValueType = ExtendedAttributeSearchValueType.Region,
                IsDisplayed = displayed,
                SearchValueDisplayName = "Region",
                SearchValueFieldName = "Region"
            };

            attr.SetSearchComparisonsForType();
            return attr;
        }

        #region Equality Members

        /// <summary>
        /// Compares type, display name, the displayed flag and field key, then checks that each
        /// comparison list contains every entry of the other. Order and duplicates therefore do not
        /// matter: [Equal, Like] equals [Like, Equal, Like]. PaddedLength is not compared.
        /// </summary>
        public override bool Equals(object obj) {
            if (!(obj is SupportedExtendedAttributeSearchTerm that)) {

                return false;
            }

            return that.ExtendedAttributeSearchValueType == ExtendedAttributeSearchValueType &&
                   that.SearchValueDisplayName.Equals(SearchValueDisplayName) &&
                   that.IsDisplayed == IsDisplayed &&
                   that.SearchValueFieldName.Equals(SearchValueFieldName) &&
                   that.SupportedSearchComparisons.TrueForAll(i => SupportedSearchComparisons.Contains(i)) &&
                   SupportedSearchComparisons.TrueForAll(j => that.SupportedSearchComparisons.Contains(j));
        }

        protected bool Equals(SupportedExtendedAttributeSearchTerm other) {
            return string.Equals(SearchValueFieldName, other.SearchValueFieldName) && ExtendedAttributeSearchValueType == other.ExtendedAttributeSearchValueType && other.IsDisplayed == IsDisplayed && string.Equals(SearchValueDisplayName, other.SearchValueDisplayName) && Equals(SupportedSearchComparisons, other.SupportedSearchComparisons);
        }

        public override int GetHashCode() {
            // A null name hashes as 0 instead of throwing.
            var fieldNameHash = SearchValueFieldName?.GetHashCode() ?? 0;
            var displayNameHash = SearchValueDisplayName?.GetHashCode() ?? 0;
            var isDisplayedHash = IsDisplayed.GetHashCode();

            var result = fieldNameHash;

            result = (result * 397) ^ (int)ExtendedAttributeSearchValueType;
            result = (result * 397) ^ displayNameHash;
            result = (result * 397) ^ isDisplayedHash;
            // Comparisons are hashed as a set, as Equals compares them, so order and duplicates
            // do not change the hash.
            result = (result * 397) ^ (SupportedSearchComparisons?.Distinct().Aggregate(0, (h, c) => h ^ c.GetHashCode()) ?? 0);

            return result;
        }
        #endregion
    }

    /// <summary>
    /// Builds and parses field keys of the form &lt;tag:name&gt;payload, which categorical terms
    /// use.
    /// </summary>
    internal static class TagParser
    {
        /// <summary>
        /// The pattern has an optional tag and a required name, each made of letters, digits and
        /// spaces, and a value that runs from after the closing bracket to the end of the line. The
        /// match is not anchored, so it is taken at the first position where it succeeds.
        /// </summary>
        private static readonly Regex GroupMatchRegex = new Regex("<(?'tag'[ A-Za-z0-9]+)?(:(?'name'[ A-Za-z0-9]+))>(?'value'.*)", RegexOptions.Compiled);

        public static bool TryParseComplexExtendedAttributeSearchFieldTag(string input, out ComplexExtendedAttributeSearchFieldTag tag, out string fieldName, out string fieldPayload) {
            // The outputs get defaults first, so on a false return tag still reads Categorical and
            // both strings are empty. Only the return value tells success.
            tag = ComplexExtendedAttributeSearchFieldTag.Categorical;
            fieldName = string.Empty;
            fieldPayload = string.Empty;

            if (string.IsNullOrWhiteSpace(input)) {
                return false;
            }

            // The input is trimmed before matching, so surrounding whitespace is ignored.
            var result = GroupMatchRegex.Match(input.Trim());

            // Invalid search field tag.
            if (!result.Success) {
                return false;
            }

            // Begin parse.
            var tagValue = result.Groups["tag"].Value;
            fieldName = result.Groups["name"].Value;
            fieldPayload = result.Groups["value"].Value;

            // The tag text is trimmed and compared with each enum member's name ignoring case, so
            // "categorical" and " Categorical " both resolve. An absent or unknown tag falls
            // through to false even when the pattern matched.
            foreach (var exType in Enum.GetValues(typeof(ComplexExtendedAttributeSearchFieldTag)).OfType<ComplexExtendedAttributeSearchFieldTag>()) {
                var matchString = tagValue.Trim().ToLower();
                if (!string.Equals(matchString, exType.ToString("G"), StringComparison.OrdinalIgnoreCase)) {
                    continue;
                }

                tag = exType;
                return true;
            }

            return false;
        }

        public static string FormatTag(ComplexExtendedAttributeSearchFieldTag tag, string name, string payload) {
            // The G format writes the enum member name, so Categorical with the name Color and the
            // payload x gives <Categorical:Color>x. TryParseComplexExtendedAttributeSearchFieldTag
            // reads that back as long as the name fits the pattern.
            return $"<{tag:G}:{name}>{payload}";
        }
    }
}
