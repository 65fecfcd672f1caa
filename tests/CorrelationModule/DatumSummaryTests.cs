/*
 * Tests mobile datum templating and correlation report parsing. A templator is built over a
 * registration service holding a single registration and a localizer that returns its input
 * unchanged. The shared Role and Type ids tie each datum to that registration. Other tests convert
 * a recorded source result into a plugin registration, and parse a report body into datums by
 * column name.
 */
using Lantedor.Mobile.Correlation.Common;
using Lantedor.Mobile.Correlation.Services;
using Lantedor.Plugins.Correlation.DatumVisualization.Contracts;
using Lantedor.Plugins.Correlation.Models;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Reports;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DatumDescriptor = Lantedor.Plugins.Correlation.Models.DatumDescriptor;

namespace Lantedor.Tests.CorrelationModule;

public class DatumSummaryTests
{
    private static readonly Guid Role = Guid.NewGuid();
    private static readonly Guid Type = Guid.NewGuid();

    /// <summary>
    /// Returns a list holding only the given registration on every call and never raises
    /// RegistrationsChanged.
    /// </summary>
    private sealed class OneRegistration(DatasourceRegistration registration) : IRegistrationService
    {
        public event EventHandler RegistrationsChanged { add { } remove { } }

        public List<DatasourceRegistration> ListRegistrations() => [registration];
    }

    /// <summary>
    /// Leaves every input untouched with replaced set to false, resolves no key and offers no
    /// cultures, so no localization alters the output.
    /// </summary>
    private sealed class NoTranslation : IDatumLocalizer
    {
        public Task<(bool replaced, string output)> LocalizeAsync(string input, string language = "", CancellationToken cancellation = default)
            => Task.FromResult((false, input));

        public Task<string> ResolveKeyAsync(string key, string language = "", CancellationToken cancellation = default)
            => Task.FromResult<string>(null);

        public bool IsQuerying => false;

        public IReadOnlyList<System.Globalization.CultureInfo> Cultures => [];
    }

    [Fact]
    public void Summary_falls_back_when_the_expression_licence_is_refused()
    {
        // Title and description use the Expression prefix, which evaluation refuses, while the
        // field uses the Property prefix, which reads a datum value directly.
        var descriptor = new DatumDescriptor
        {
            Title = "<Expression>Rounds + \" rounds\"",
            Description = "<Expression>Caliber.ToUpper()",
            Fields = [new("Rounds", "<Property>Rounds")],
            IsVisible = true,
        };
        // The descriptor is stored as a JSON string, so the templator has to deserialize it before
        // applying it.
        var registration = new DatasourceRegistration
        {
            PluginId = Role,
            PluginDatasourceType = Type,
            PluginDatatypeName = "Gunshot",
            Descriptor = JsonConvert.SerializeObject(descriptor),
            SupportedSearchTerms = [],
        };
        var templator = new XamarinDatumTemplator(new OneRegistration(registration), null, new NoTranslation());
        var datum = new CorrelatedDatum
        {
            SourceRole = Role,
            CorrelatedDatumType = Type,
            SourceId = "1",
            Location = new GeoCoordinate(45.5, -73.6),
            AdditionalParameters = new Dictionary<string, string> { ["Rounds"] = "3", ["Caliber"] = "9mm" },
        };

        var (title, description, fields) = templator.GetViewForDatum(datum);

        // The title shows the kind of datum, the description its raw expression; plain fields
        // still show their values.
        Assert.Equal("Gunshot", title.Value);
        Assert.Equal("Caliber.ToUpper()", description.Value);
        var field = Assert.Single(fields);
        // The field's value comes from the datum's Rounds entry even though both expressions
        // failed.
        Assert.Equal(("Rounds", "3"), (field.Header, field.Value));
    }

    [Fact]
    public void A_source_whose_extended_fields_are_the_json_null_is_still_listed()
    {
        // Answers is keyed by member name, and property getters use the runtime's get_ prefix.
        var (source, calls) = Recorder.Create<ISourceResult>();
        calls.Answers["get_DataTypeName"] = _ => "Gunshot";
        // This is the four-character JSON text "null", not a C# null reference.
        calls.Answers["get_SupportedExtendedFields"] = _ => "null";

        var registration = new DataSourceRegistration(source).ToPlugin();

        Assert.Equal("Gunshot", registration.PluginDatatypeName);
        // The JSON null becomes an empty key list instead of an exception or a null collection.
        Assert.Empty(registration.SupportedExtendedInformationKeys);
    }

    [Fact]
    public void Datums_are_read_from_the_rows_of_a_correlation_report()
    {
        // With a $$ raw string only doubled braces interpolate, so the single braces stay literal
        // JSON. The columns are out of the usual order, so the parser must match row cells to
        // columns by name, and AdditionalParameters is JSON nested inside a string.
        var body = JObject.Parse($$"""
        {
          "Successful": true, "LastResult": true,
          "Results": [ {
            "Columns": [ { "Name": "Longitude" }, { "Name": "SourceId" }, { "Name": "DataType" }, { "Name": "SourceRole" },
                         { "Name": "TimestampUtc" }, { "Name": "Latitude" }, { "Name": "AdditionalParameters" } ],
            "Rows": [ [ -73.6, "7", "{{Type}}", "{{Role}}", "2024-05-01T09:00:00Z", 45.5, "{\"Rounds\":\"3\"}" ] ]
          } ]
        }
        """);
        var result = new MobileCorrelatedDatumReportResult();

        result.Load(body);

        var datum = new Datum(Assert.Single(result.DatumResults));
        Assert.Equal((Type, Role, "7"), (datum.DataType, datum.SourceRole, datum.SourceId));
        // Longitude sits in the first column and latitude in the sixth, yet both land in the right
        // properties.
        Assert.Equal((45.5, -73.6), (datum.Location.Latitude, datum.Location.Longitude));
        Assert.Equal("3", datum.AdditionalParameters["Rounds"]);
    }

    [Fact]
    public async Task A_source_with_an_empty_type_name_does_not_stop_the_other_datums()
    {
        // An empty type name and no descriptor for the registered type.
        var registration = new DatasourceRegistration
        {
            PluginId = Role,
            PluginDatasourceType = Type,
            PluginDatatypeName = "",
            SupportedSearchTerms = [],
        };
        var templator = new XamarinDatumTemplator(new OneRegistration(registration), null, new NoTranslation());
        // This local function hides the Datum type inside this method only.
        CorrelatedDatum Datum(Guid type, string id) => new()
        {
            SourceRole = Role,
            CorrelatedDatumType = type,
            SourceId = id,
            Location = new GeoCoordinate(45.5, -73.6),
            AdditionalParameters = new Dictionary<string, string>(),
        };

        // The first datum has the registered, empty-named type. The second has a type that no
        // registration knows.
        var formatted = await templator.EvaluateAsync([Datum(Type, "1"), Datum(Guid.NewGuid(), "2")]);

        // Only datum 2 comes out: the empty-named registration drops its own datum without
        // stopping the others.
        Assert.Equal("2", Assert.Single(formatted).Datum.SourceId);
    }
}
