using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;
using Lantedor.Client.Extensions;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Plugins.Correlation.Searching;
using Newtonsoft.Json;

namespace Lantedor.Mobile.Correlation.Common;

/// <summary>
/// Basic data class to encapsulate Correlation search term parameters and their displayed properties.
/// </summary>
public class CorrelationSupportedSearchParameter : ICorrelationSupportedSearchParameter
{
    /// <summary>
    /// Constructor for default creation
    /// </summary>
    public CorrelationSupportedSearchParameter()
    {
        FieldName = string.Empty;
        DisplayName = string.Empty;
        IsDisplayed = false;
        // A default parameter is a String type with no comparisons until
        // SetSearchComparisonsForType is called.
        ValueType = ExtendedAttributeSearchValueType.String.ToString();
        SupportedComparisons = [];
        AdditionalMetadata = null;
    }

    /// <summary>
    /// Constructor from plugin data and set additional metadata to none
    /// </summary>
    public CorrelationSupportedSearchParameter(SupportedExtendedAttributeSearchTerm parameter)
    {
        FieldName = parameter.SearchValueFieldName;
        DisplayName = parameter.SearchValueDisplayName;
        IsDisplayed = parameter.IsDisplayed;
        // A value type with no mapping becomes an empty string, which
        // GetSearchComparisonsForValueType rejects and ToPlugin turns into null.
        ValueType = Convert(parameter.ExtendedAttributeSearchValueType) ?? string.Empty;
        List<string> conditions = [];
        foreach (var value in parameter.SupportedSearchComparisons)
        {
            // Comparisons without a string mapping are dropped, so the list can be shorter than
            // the plugin's.
            var comparison = Convert(value);
            if (!string.IsNullOrEmpty(comparison))
            {
                conditions.Add(comparison!);
            }
        }
        SupportedComparisons = conditions;
        AdditionalMetadata = null;
    }

    /// <inheritdoc />
    public override string ToString()
    {
        // The JSON form round-trips through OfJsonString and holds every public property.
        return JsonConvert.SerializeObject(this);
    }

    /// <summary>
    /// Helper method to construct the CorrelationSupportedSearchParameter from its Json representation within a string
    /// </summary>
    /// <param name="json">Json formated string</param>
    /// <returns>CorrelationSupportedSearchParameter</returns>
    public static CorrelationSupportedSearchParameter? OfJsonString(string json)
    {
        // Returns null for the JSON literal null; malformed JSON throws from the deserializer.
        return JsonConvert.DeserializeObject<CorrelationSupportedSearchParameter>(json);
    }

    /// <summary>
    /// Equality operator
    /// </summary>
    /// <param name="obj">Object to compare</param>
    /// <returns>true if all the search parameter properties are equal, false otherwise.</returns>
    public override bool Equals(object? obj)
    {
        if (obj is null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        // Exact type matching keeps a subclass instance from equalling a base instance.
        if (obj.GetType() != GetType())
        {
            return false;
        }

        return Equals((CorrelationSupportedSearchParameter)obj);
    }

    /// <inheritdoc />
    public bool Equals(ICorrelationSupportedSearchParameter item)
    {
        // Comparisons are compared as collections, while the hash uses only their count, so equal
        // objects always hash alike.
        return item.ValueType == ValueType
            && string.Equals(item.DisplayName, DisplayName)
            && item.IsDisplayed == IsDisplayed
            && string.Equals(item.FieldName, FieldName)
            && string.Equals(item.AdditionalMetadata, AdditionalMetadata)
            && SupportedComparisons.CollectionEquals(item.SupportedComparisons);
    }

    /// <summary>
    /// Hashcode operator
    /// </summary>
    /// <returns>Hashed value from the search parameter properties.</returns>
    public override int GetHashCode()
    {
        unchecked
        {
            var hashCode = FieldName?.GetHashCode() ?? 0;
            hashCode = (hashCode * 397) ^ (ValueType?.GetHashCode() ?? 0);
            hashCode = (hashCode * 397) ^ (DisplayName?.GetHashCode() ?? 0);
            hashCode = (hashCode * 397) ^ IsDisplayed.GetHashCode();
            // Only the count goes into the hash, so lists with the same length but different
            // entries collide, yet stay consistent with Equals.
            hashCode = (hashCode * 397) ^ (SupportedComparisons?.Count.GetHashCode() ?? 0);
            hashCode = (hashCode * 397) ^ (AdditionalMetadata?.GetHashCode() ?? 0);
            return hashCode;
        }
    }

    /// <summary>
    /// Equality operator
    /// </summary>
    /// <param name="lhs">left hand side object to compare</param>
    /// <param name="rhs">right hand side object to compare</param>
    /// <returns>true if both are null or equal, false otherwise.</returns>
    public static bool operator ==(CorrelationSupportedSearchParameter? lhs, CorrelationSupportedSearchParameter? rhs)
    {
        // Two nulls are equal; a null and a non-null are not.
        return lhs is null ? rhs is null : lhs.Equals((object?)rhs);
    }

    /// <summary>
    /// Difference operator
    /// </summary>
    /// <param name="lhs">left hand side object to compare</param>
    /// <param name="rhs">right hand side object to compare</param>
    /// <returns>true if the objects differ, false otherwise.</returns>
    public static bool operator !=(CorrelationSupportedSearchParameter? lhs, CorrelationSupportedSearchParameter? rhs)
    {
        return !(lhs == rhs);
    }
    /// <summary>
    /// Helper for the valid types of operator operands
    /// </summary>
    /// <param name="ty">Element type as string</param>
    /// <returns>Iterable of the string representation of compatible supported comparison terms</returns>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public static IEnumerable<string> GetSearchComparisonsForValueType(string ty)
    {
        // Matching is on exact, case-sensitive type names; any other string, including empty,
        // throws when the sequence is enumerated.
        switch (ty)
        {
            case nameof(ExtendedAttributeSearchValueType.String):
                yield return nameof(ExtendedAttributeSearchComparison.Equal);
                yield return nameof(ExtendedAttributeSearchComparison.NotEqual);
                yield return nameof(ExtendedAttributeSearchComparison.Like);
                yield return nameof(ExtendedAttributeSearchComparison.In);
                yield return nameof(ExtendedAttributeSearchComparison.NotIn);
                yield return nameof(ExtendedAttributeSearchComparison.Regex);
                break;
            case nameof(ExtendedAttributeSearchValueType.Int):
            case nameof(ExtendedAttributeSearchValueType.Long):
            case nameof(ExtendedAttributeSearchValueType.Double):
            case nameof(ExtendedAttributeSearchValueType.DateTime):
                yield return nameof(ExtendedAttributeSearchComparison.Equal);
                yield return nameof(ExtendedAttributeSearchComparison.NotEqual);
                yield return nameof(ExtendedAttributeSearchComparison.GreaterThan);
                yield return nameof(ExtendedAttributeSearchComparison.GreaterThanOrEqualTo);
                yield return nameof(ExtendedAttributeSearchComparison.LessThan);
                yield return nameof(ExtendedAttributeSearchComparison.LessThanOrEqualTo);
                break;
            case nameof(ExtendedAttributeSearchValueType.TimeWindow):
            case nameof(ExtendedAttributeSearchValueType.RadiusMeters):
                // Time windows and radii are upper bounds, so only less-than comparisons apply.
                yield return nameof(ExtendedAttributeSearchComparison.LessThan);
                yield return nameof(ExtendedAttributeSearchComparison.LessThanOrEqualTo);
                break;
            case nameof(ExtendedAttributeSearchValueType.Frequency):
                // Frequency is a lower bound, so only greater-than comparisons apply.
                yield return nameof(ExtendedAttributeSearchComparison.GreaterThanOrEqualTo);
                yield return nameof(ExtendedAttributeSearchComparison.GreaterThan);
                break;
            case nameof(ExtendedAttributeSearchValueType.Bool):
            case nameof(ExtendedAttributeSearchValueType.DatumType):
                yield return nameof(ExtendedAttributeSearchComparison.Equal);
                yield return nameof(ExtendedAttributeSearchComparison.NotEqual);
                break;
            case nameof(ExtendedAttributeSearchValueType.Region):
                yield return nameof(ExtendedAttributeSearchComparison.In);
                yield return nameof(ExtendedAttributeSearchComparison.NotIn);
                break;
            case nameof(ExtendedAttributeSearchValueType.Entity):
                yield return nameof(ExtendedAttributeSearchComparison.Equal);
                yield return nameof(ExtendedAttributeSearchComparison.NotEqual);
                yield return nameof(ExtendedAttributeSearchComparison.In);
                yield return nameof(ExtendedAttributeSearchComparison.NotIn);
                break;
            case nameof(ExtendedAttributeSearchValueType.Categorical):
                yield return nameof(ExtendedAttributeSearchComparison.Equal);
                yield return nameof(ExtendedAttributeSearchComparison.NotEqual);
                yield return nameof(ExtendedAttributeSearchComparison.In);
                yield return nameof(ExtendedAttributeSearchComparison.NotIn);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Set the comparison operator list from the value type
    /// </summary>
    public void SetSearchComparisonsForType()
    {
        // The list is cleared before enumeration starts, so an unknown ValueType leaves it empty
        // when the exception is thrown.
        SupportedComparisons.Clear();
        foreach (var opr in GetSearchComparisonsForValueType(ValueType))
        {
            SupportedComparisons.Add(opr);
        }
    }

    /// <summary>
    /// Build the plugin object for this supported searched parameter
    /// </summary>
    /// <returns>The SupportedExtendedAttributeSearchTerm for this object</returns>
    public SupportedExtendedAttributeSearchTerm? ToPlugin()
    {
        SupportedExtendedAttributeSearchTerm? term = null;

        // An unknown value type, or a Categorical field that fails to parse, gives null rather
        // than an exception.
        switch (ValueType)
        {
            case nameof(ExtendedAttributeSearchValueType.Bool):
                term = SupportedExtendedAttributeSearchTerm.BuildBool(FieldName, DisplayName, IsDisplayed);
                break;
            case nameof(ExtendedAttributeSearchValueType.Categorical):
                // For Categorical, FieldName carries both the name and the choices, e.g.
                // "<Categorical:Colors>Red,Blue" gives name "Colors" and choices "Red" and "Blue".
                if (TryParseCategoricalAttributeSearchFieldTag(FieldName, out var name, out var value))
                {
                    // The split is on commas with no trimming, so "Red, Blue" keeps a leading
                    // space in " Blue".
                    var valueSplit = value.Split(',');
                    term = SupportedExtendedAttributeSearchTerm.BuildCategorical(name, valueSplit, DisplayName, IsDisplayed);
                }
                break;
            case nameof(ExtendedAttributeSearchValueType.DateTime):
                term = SupportedExtendedAttributeSearchTerm.BuildDateTime(FieldName, DisplayName, IsDisplayed);
                break;
            case nameof(ExtendedAttributeSearchValueType.DatumType):
                // These builders take only the display flag, so FieldName and DisplayName are not
                // carried into the term.
                term = SupportedExtendedAttributeSearchTerm.BuildDatumType(IsDisplayed);
                break;
            case nameof(ExtendedAttributeSearchValueType.Double):
                term = SupportedExtendedAttributeSearchTerm.BuildDouble(FieldName, DisplayName, IsDisplayed);
                break;
            case nameof(ExtendedAttributeSearchValueType.Entity):
                term = SupportedExtendedAttributeSearchTerm.BuildEntity(FieldName, DisplayName, IsDisplayed);
                break;
            case nameof(ExtendedAttributeSearchValueType.Frequency):
                term = SupportedExtendedAttributeSearchTerm.BuildFrequency(IsDisplayed);
                break;
            case nameof(ExtendedAttributeSearchValueType.Int):
                term = SupportedExtendedAttributeSearchTerm.BuildInt(FieldName, DisplayName, IsDisplayed);
                break;
            case nameof(ExtendedAttributeSearchValueType.Long):
                term = SupportedExtendedAttributeSearchTerm.BuildLong(FieldName, DisplayName, IsDisplayed);
                break;
            case nameof(ExtendedAttributeSearchValueType.RadiusMeters):
                term = SupportedExtendedAttributeSearchTerm.BuildRadius(IsDisplayed);
                break;
            case nameof(ExtendedAttributeSearchValueType.Region):
                term = SupportedExtendedAttributeSearchTerm.BuildRegion(IsDisplayed);
                break;
            case nameof(ExtendedAttributeSearchValueType.String):
                term = SupportedExtendedAttributeSearchTerm.BuildString(FieldName, DisplayName, IsDisplayed);
                break;
            case nameof(ExtendedAttributeSearchValueType.TimeWindow):
                term = SupportedExtendedAttributeSearchTerm.BuildTimeWindow(IsDisplayed);
                break;
        }
        return term;
    }

    #region Properties

    /// <summary>
    /// The required search value field name.
    /// </summary>
    [Required]
    [MinLength(1)]
    public string FieldName { get; set; }

    /// <summary>
    /// The element type of the search parameter
    /// <seealso href="ExtendedAttributeSearchValueType"/>
    /// </summary>
    [Required]
    public string ValueType { get; set; }

    /// <summary>
    /// The list of all compatible supported operations with this parameter type
    /// <seealso href="ExtendedAttributeSearchComparison"/>
    /// </summary>
    public IList<string> SupportedComparisons { get; set; }

    /// <summary>
    /// The required search value display name.
    /// </summary>
    [Required]
    [MinLength(1)]
    public string DisplayName { get; set; }

    /// <summary>
    /// The flag indicating whether it's diaplayed or not in the client
    /// </summary>
    [Required]
    public bool IsDisplayed { get; set; }

    /// <summary>
    /// Any additional metadata.
    /// </summary>
    public string? AdditionalMetadata { get; set; }
    #endregion

    #region Helpers

    /// <summary>
    /// Convert the extended search comparison operations to a string for serialization, value description
    /// </summary>
    /// <param name="value">The comparison operator</param>
    /// <returns>String from mapped value or null</returns>
    private static string? Convert(ExtendedAttributeSearchComparison value)
    {
        switch (value)
        {
            case ExtendedAttributeSearchComparison.Equal:
                return nameof(ExtendedAttributeSearchComparison.Equal);
            case ExtendedAttributeSearchComparison.GreaterThan:
                return nameof(ExtendedAttributeSearchComparison.GreaterThan);
            case ExtendedAttributeSearchComparison.GreaterThanOrEqualTo:
                return nameof(ExtendedAttributeSearchComparison.GreaterThanOrEqualTo);
            case ExtendedAttributeSearchComparison.In:
                return nameof(ExtendedAttributeSearchComparison.In);
            case ExtendedAttributeSearchComparison.LessThan:
                return nameof(ExtendedAttributeSearchComparison.LessThan);
            case ExtendedAttributeSearchComparison.LessThanOrEqualTo:
                return nameof(ExtendedAttributeSearchComparison.LessThanOrEqualTo);
            case ExtendedAttributeSearchComparison.Like:
                return nameof(ExtendedAttributeSearchComparison.Like);
            case ExtendedAttributeSearchComparison.NotEqual:
                return nameof(ExtendedAttributeSearchComparison.NotEqual);
            case ExtendedAttributeSearchComparison.NotIn:
                return nameof(ExtendedAttributeSearchComparison.NotIn);
            case ExtendedAttributeSearchComparison.Regex:
                return nameof(ExtendedAttributeSearchComparison.Regex);
        }
        return null;
    }

    /// <summary>
    /// Convert the extended search attribute types to a string for serialization, value description
    /// </summary>
    /// <param name="value">The value type</param>
    /// <returns>String from mapped value or null</returns>
    private static string? Convert(ExtendedAttributeSearchValueType value)
    {
        switch (value)
        {
            case ExtendedAttributeSearchValueType.Bool:
                return nameof(ExtendedAttributeSearchValueType.Bool);
            case ExtendedAttributeSearchValueType.Categorical:
                return nameof(ExtendedAttributeSearchValueType.Categorical);
            case ExtendedAttributeSearchValueType.DateTime:
                return nameof(ExtendedAttributeSearchValueType.DateTime);
            case ExtendedAttributeSearchValueType.DatumType:
                return nameof(ExtendedAttributeSearchValueType.DatumType);
            case ExtendedAttributeSearchValueType.Double:
                return nameof(ExtendedAttributeSearchValueType.Double);
            case ExtendedAttributeSearchValueType.Entity:
                return nameof(ExtendedAttributeSearchValueType.Entity);
            case ExtendedAttributeSearchValueType.Frequency:
                return nameof(ExtendedAttributeSearchValueType.Frequency);
            case ExtendedAttributeSearchValueType.Int:
                return nameof(ExtendedAttributeSearchValueType.Int);
            case ExtendedAttributeSearchValueType.Long:
                return nameof(ExtendedAttributeSearchValueType.Long);
            case ExtendedAttributeSearchValueType.RadiusMeters:
                return nameof(ExtendedAttributeSearchValueType.RadiusMeters);
            case ExtendedAttributeSearchValueType.Region:
                return nameof(ExtendedAttributeSearchValueType.Region);
            case ExtendedAttributeSearchValueType.String:
                return nameof(ExtendedAttributeSearchValueType.String);
            case ExtendedAttributeSearchValueType.TimeWindow:
                return nameof(ExtendedAttributeSearchValueType.TimeWindow);
        }
        return null;
    }

    /// <summary>
    /// Regex for detecting short form of unwieldy categorical string payloads.
    /// Also provides a regex group collection to obtain the payloads.
    /// </summary>
    private static readonly Regex CategoricalGroupMatchRegex = new(@"<(?'tag'[ A-Za-z0-9]+)?(:(?'name'[ A-Za-z0-9]+))>(?'value'.*)", RegexOptions.Compiled);


    /// <summary>
    /// Parse categorical attribute search field tag into the named payload and list.
    /// </summary>
    /// <param name="input">e.g. "&lt;Categorical:AlertCategories&gt;Category X,Category Y,Category Z"</param>
    /// <param name="fieldName">The output field name: e.g. "AlertCategories"</param>
    /// <param name="fieldPayload">The categorical payload: e.g. "Category X,Category Y,Category Z" </param>
    /// <returns>
    /// True if the input is valid, false otherwise;
    /// </returns>
    private static bool TryParseCategoricalAttributeSearchFieldTag(string input, out string fieldName, out string fieldPayload)
    {
        const string Categorical = nameof(ExtendedAttributeSearchValueType.Categorical);
        fieldName = string.Empty;
        fieldPayload = string.Empty;

        if (string.IsNullOrWhiteSpace(input))
        {
            return false;
        }

        // Match the string against the regex.
        var match = CategoricalGroupMatchRegex.Match(input.Trim());

        // If no match, the input is invalid.
        if (!match.Success)
        {
            return false;
        }

        var tag = match.Groups["tag"].Value;
        fieldName = match.Groups["name"].Value;
        // The outputs are filled even when the tag check below fails, so callers must test the
        // return value.
        fieldPayload = match.Groups["value"].Value;

        // A missing tag gives an empty string, so "<:Colors>Red" is rejected; the tag is compared
        // ignoring case, so "<categorical:Colors>" passes.
        return string.Equals(Categorical, tag.ToString(), StringComparison.OrdinalIgnoreCase);
    }
    #endregion
}
