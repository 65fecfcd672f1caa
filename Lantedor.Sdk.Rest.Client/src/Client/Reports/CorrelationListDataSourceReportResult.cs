/*
 * Turns a correlation data-source listing reply into SourceResult objects, one per row.
 * ParseSpecificResponse fills SourceResults from the response body, and GetResults exposes the
 * same rows through the shared IReportInstanceResult interface. The parameterless constructor sets
 * nothing, so SourceResults stays null until a parse has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Reports
{
    public class CorrelationListDataSourceReportResult : ReportResult, ICorrelationListDataSourceReportResult
    {
        public List<ISourceResult> SourceResults { get; protected set; }

        public CorrelationListDataSourceReportResult()
        {
        }

        public CorrelationListDataSourceReportResult(JObject obj) : base(obj)
        {
        }

        /// <summary>
        /// Builds a new list on each call, so changes to the returned list don't reach
        /// SourceResults; Cast throws ArgumentNullException while SourceResults is still null.
        /// </summary>
        public override IList<IReportInstanceResult> GetResults()
        {
            return SourceResults.Cast<IReportInstanceResult>().ToList();
        }

        protected override void ParseSpecificResponse(JObject body)
        {
            // The column map is built once per body and reused by every row lookup below.
            var columnDic = GetColumn(body);
            var rows = GetRows(body);
            // A fresh list on each parse, so parsing again replaces the rows instead of appending
            // to them.
            SourceResults = new List<ISourceResult>();
            foreach (var row in rows)
            {
                // Each property is read by its column name, with a type argument that matches the
                // property. Descriptive fields such as SupportedSearchParameters,
                // SupportedExtendedFields, ReportColumns and Capabilities stay as the raw strings
                // from the reply and are not parsed further here.
                var result = new SourceResult
                {
                    DataType = GetSafeValue<Guid>("DataType", row, columnDic),
                    SourceRole = GetSafeValue<Guid>("SourceRole", row, columnDic),
                    DataTypeName = GetSafeValue<string>("DataTypeName", row, columnDic),
                    IsDynamic = GetSafeValue<bool>("IsDynamic", row, columnDic),
                    IsEventDriven = GetSafeValue<bool>("IsEventDriven", row, columnDic),
                    SupportsCorrelation = GetSafeValue<bool>("SupportsCorrelation", row, columnDic),
                    SupportedSearchParameters = GetSafeValue<string>("SupportedSearchParameters", row, columnDic),
                    Descriptor = GetSafeValue<string>("Descriptor", row, columnDic),
                    SupportedExtendedFields = GetSafeValue<string>("SupportedExtendedFields", row, columnDic),
                    StateManagement = GetSafeValue<string>("StateManagement", row, columnDic),
                    GeofenceMapId = GetSafeValue<Guid>("GeofenceMapId", row, columnDic),
                    Version = GetSafeValue<int>("Version", row, columnDic),
                    ReportColumns = GetSafeValue<string>("ReportColumns", row, columnDic),
                    RequiredExpansionTypes = GetSafeValue<string>("RequiredExpansionTypes", row, columnDic),
                    IsEnabled = GetSafeValue<bool>("IsEnabled", row, columnDic),
                    IsInitiallyEnabled = GetSafeValue<bool>("IsInitiallyEnabled", row, columnDic),
                    Capabilities = GetSafeValue<string>("Capabilities", row, columnDic),

                };
                SourceResults.Add(result);
            }
        }

        /// <summary>
        /// One data-source row; every property is a plain settable value that ParseSpecificResponse
        /// above fills from the matching column.
        /// </summary>
        public class SourceResult : ReportInstanceResult, ISourceResult
        {
            public Guid DataType { get; set; }

            public Guid SourceRole { get; set; }

            public string DataTypeName { get; set; }

            public bool IsDynamic { get; set; }

            public bool IsEventDriven { get; set; }

            public bool SupportsCorrelation { get; set; }

            public string SupportedSearchParameters { get; set; }

            public string Descriptor { get; set; }

            public string SupportedExtendedFields { get; set; }

            public string StateManagement { get; set; }

            public Guid GeofenceMapId { get; set; }

            public int Version { get; set; }

            public string ReportColumns { get; set; }

            public string RequiredExpansionTypes { get; set; }

            public bool IsEnabled { get; set; }

            public bool IsInitiallyEnabled { get; set; }

            public string Capabilities { get; set; }
        }
    }
}
