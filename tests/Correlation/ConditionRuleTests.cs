/*
 * Exercises correlation conditions, each evaluated against a root datum and an array of candidate
 * datums, returning one bool per candidate in the same order. The fixture has one Door root at a
 * fixed time and six candidates that each differ from the one full match in a single respect.
 * Tests cover And and Or composition, a frequency condition that judges the whole batch, an
 * unsupported comparison that throws, a JSON round trip with type names, and value equality of
 * search terms.
 */
using Lantedor.Plugins.Correlation.Models;
using Lantedor.Plugins.Correlation.Rules;
using Lantedor.Plugins.Correlation.Rules.ConditionTypes;
using Lantedor.Plugins.Correlation.Searching;
using Newtonsoft.Json;

namespace Lantedor.Tests.Correlation;

public class ConditionRuleTests
{
    /// <summary>
    /// Random per run; these ids are only compared with each other, never with fixed values.
    /// </summary>
    private static readonly Guid Plate = Guid.NewGuid();
    private static readonly Guid Door = Guid.NewGuid();
    /// <summary>
    /// A fixed UTC instant, so each candidate's minute offset gives a set time gap from the root.
    /// </summary>
    private static readonly DateTime Now = new DateTime(2024, 5, 1, 12, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// With no colour the dictionary is empty, so the datum lacks the Color key entirely rather
    /// than holding a null value.
    /// </summary>
    private static CorrelatedDatum Datum(Guid type, double lat, double lon, int minutes, string color = null) => new CorrelatedDatum
    {
        CorrelatedDatumType = type,
        Location = new GeoCoordinate(lat, lon),
        TimestampUtc = Now.AddMinutes(minutes),
        AdditionalParameters = color == null ? new Dictionary<string, string>() : new Dictionary<string, string> { ["Color"] = color }
    };

    // Plates within 1 km and 30 minutes of the root, coloured red; other types never match.
    private static AndCondition Rule() => new AndCondition
    {
        ChildConditions =
        {
            new DatumTypeValueCondition { Value = Plate, Comparison = ExtendedAttributeSearchComparison.Equal },
            new RadiusMetersValueCondition { Value = 1000, Comparison = ExtendedAttributeSearchComparison.LessThanOrEqualTo },
            new TimeWindowValueCondition { Value = TimeSpan.FromMinutes(30), Comparison = ExtendedAttributeSearchComparison.LessThan },
            new StringValueCondition { FieldName = "Color", Value = "red", Comparison = ExtendedAttributeSearchComparison.Equal }
        }
    };

    /// <summary>
    /// The root is a Door datum, yet candidate 0 still matches the Plate condition, so the type
    /// condition is tested on each candidate, not on the root.
    /// </summary>
    private static readonly CorrelatedDatum Root = Datum(Door, 45.5, -73.5, 0);

    /// <summary>
    /// The expected bool arrays in the tests below follow these positions, so adding or reordering
    /// entries changes every one of them.
    /// </summary>
    private static readonly CorrelatedDatum[] Tests =
    {
        Datum(Plate, 45.501, -73.5, 10, "red"),   // ~110 m, 10 min: match
        Datum(Door, 45.501, -73.5, 10, "red"),    // other type
        Datum(Plate, 45.6, -73.5, 10, "red"),     // ~11 km away
        Datum(Plate, 45.501, -73.5, -40, "red"),  // 40 min before
        Datum(Plate, 45.501, -73.5, 5, "blue"),   // wrong colour
        Datum(Plate, 45.501, -73.5, 5),           // no colour attribute
    };

    [Fact]
    public void And_rule_scoped_to_a_datum_type_matches_each_datum()
    {
        // Only index 0 passes all four children; each other index fails exactly one.
        Assert.Equal(new[] { true, false, false, false, false, false }, Rule().Evaluate(Root, Tests));
    }

    [Fact]
    public void Or_and_frequency_apply_to_the_batch()
    {
        var or = new OrCondition
        {
            ChildConditions =
            {
                new StringValueCondition { FieldName = "Color", Value = "blue", Comparison = ExtendedAttributeSearchComparison.Equal },
                new DatumTypeValueCondition { Value = Door, Comparison = ExtendedAttributeSearchComparison.Equal }
            }
        };
        // Index 1 matches as a Door and index 4 as blue. Index 5 has no Color key, so the string
        // condition is false for it.
        Assert.Equal(new[] { false, true, false, false, true, false }, or.Evaluate(Root, Tests));

        // The frequency condition counts the batch: six candidates satisfy six or more, so every
        // entry is true, and the first five give 5 < 6, so every entry is false.
        var atLeastSix = new FrequencyValueCondition { Value = 6, Comparison = ExtendedAttributeSearchComparison.GreaterThanOrEqualTo };
        Assert.All(atLeastSix.Evaluate(Root, Tests), Assert.True);
        Assert.All(atLeastSix.Evaluate(Root, Tests.Take(5).ToArray()), Assert.False);
    }

    [Fact]
    public void Unsupported_comparison_is_refused()
    {
        var radius = new RadiusMetersValueCondition { Value = 10, Comparison = ExtendedAttributeSearchComparison.GreaterThan };

        // A radius only supports the comparisons the rule uses, so GreaterThan throws instead of
        // returning false.
        Assert.Throws<InvalidSearchComparisonException>(() => radius.Evaluate(Root, Tests));
    }

    [Fact]
    public void Rule_survives_a_json_round_trip()
    {
        // Auto writes a type name wherever the runtime type differs from the declared one, which
        // lets the child list be rebuilt with its concrete condition types.
        var settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };
        var json = JsonConvert.SerializeObject(Rule(), settings);

        var loaded = JsonConvert.DeserializeObject<AndCondition>(json, settings);

        // The same expected array as the direct evaluation, so every child condition kept its
        // settings through serialization.
        Assert.Equal(new[] { true, false, false, false, false, false }, loaded.Evaluate(Root, Tests));
    }

    [Fact]
    public void Search_terms_equal_by_value_are_one_set_entry()
    {
        // Two separately built terms with equal arguments collapse into one set entry, so equality
        // and hashing are by value.
        var terms = new HashSet<SupportedExtendedAttributeSearchTerm>
        {
            SupportedExtendedAttributeSearchTerm.BuildString("Color", "Colour", true),
            SupportedExtendedAttributeSearchTerm.BuildString("Color", "Colour", true)
        };

        Assert.Single(terms);
    }
}
