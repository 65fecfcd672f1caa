using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Reports;

/// <summary>
/// Correlated datum report result, contains a list of instances
/// Do not use this class as a model, it is part of the SDK
/// </summary>
public class CorrelatedDatumReportResult : ReportResult, ICorrelatedDatumReportResult
{
    /// <summary>
    /// List of datum results
    /// </summary>
    public List<IDatumResult> DatumResults { get; protected set; }

    /// <summary>
    /// Default constructor needed to build object manually if needed
    /// </summary>
    public CorrelatedDatumReportResult()
    {
    }

    /// <summary>
    /// Constructor based on a body response which will fill all properties 
    /// </summary>
    /// <param name="obj">Body response</param>
    public CorrelatedDatumReportResult(JObject obj) :
        base(obj)
    {
    }

    /// <summary>
    /// Instance that have datum results
    /// </summary>
    public class DatumResult : ReportInstanceResult, IDatumResult
    {
        /// <inheritdoc cref="IDatumResult.SourceId"/>
        public string SourceId { get; set; }

        /// <inheritdoc cref="IDatumResult.DataType"/>
        public Guid DataType { get; set; }

        /// <inheritdoc cref="IDatumResult.SourceRole"/>
        public Guid SourceRole { get; set; }

        /// <inheritdoc cref="IDatumResult.TimestampUtc"/>
        public DateTime TimestampUtc { get; set; }

        /// <inheritdoc cref="IDatumResult.Latitude"/>
        public double Latitude { get; set; }

        /// <inheritdoc cref="IDatumResult.Longitude"/>
        public double Longitude { get; set; }

        /// <inheritdoc cref="IDatumResult.AdditionalParameters"/>
        public string AdditionalParameters { get; set; }
    }

    /// <inheritdoc cref="ReportResult.ParseSpecificResponse"/>
    protected override void ParseSpecificResponse(JObject body)
    {
        // Columns are matched by name, so the order of the server's columns does not matter.
        var columnsHeader = GetColumn(body);
        var rows = GetRows(body);

        // A fresh list per parse; zero rows give an empty list, not null.
        DatumResults = new List<IDatumResult>();

        foreach (var row in rows)
        {
            var datumResult = new DatumResult();

            // The property name doubles as the column name, so renaming a DatumResult property
            // breaks the mapping to the response column.
            datumResult.SourceId = GetSafeValue<string>(nameof(datumResult.SourceId), row, columnsHeader!);
            datumResult.DataType = GetSafeValue<Guid>(nameof(datumResult.DataType), row, columnsHeader!);
            datumResult.SourceRole = GetSafeValue<Guid>(nameof(datumResult.SourceRole), row, columnsHeader!);
            datumResult.TimestampUtc = GetSafeValue<DateTime>(nameof(datumResult.TimestampUtc), row, columnsHeader!);
            // Latitude and longitude are read as double; the value for a missing column depends on
            // GetSafeValue.
            datumResult.Latitude = GetSafeValue<double>(nameof(datumResult.Latitude), row, columnsHeader!);
            datumResult.Longitude = GetSafeValue<double>(nameof(datumResult.Longitude), row, columnsHeader!);
            datumResult.AdditionalParameters = GetSafeValue<string>(nameof(datumResult.AdditionalParameters), row, columnsHeader!);

            DatumResults.Add(datumResult);
        }
    }

    /// <inheritdoc cref="ReportResult.GetResults"/>
    public override IList<IReportInstanceResult> GetResults()
    {
        // DatumResults stays null on an instance that was never parsed, so this call throws in
        // that case.
        return DatumResults.Cast<IReportInstanceResult>().ToList();
    }
}
