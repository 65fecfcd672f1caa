using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Reports
{
    /// <summary>
    /// Typed view of the rows of the correlation extended-field report, one FieldResult per row.
    /// </summary>
    public class CorrelationExtendedFieldReportResult : ReportResult, ICorrelationExtendedFieldReportResult
    {
        public List<IFieldResult> FieldResults { get; protected set; }

        public CorrelationExtendedFieldReportResult()
        {
        }

        public CorrelationExtendedFieldReportResult(JObject obj) : base(obj)
        {
        }

        public override IList<IReportInstanceResult> GetResults()
        {
            // Throws if called before a reply has been parsed, because FieldResults stays null
            // until ParseSpecificResponse runs.
            return FieldResults.Cast<IReportInstanceResult>().ToList();
        }

        protected override void ParseSpecificResponse(JObject body)
        {
            // The column map ties each column name to its position, so every row below is read by
            // name rather than by a fixed index.
            var columnDic = GetColumn(body);
            var rows = GetRows(body);
            // Rebuilt on every parse, so parsing a second reply replaces the earlier rows instead
            // of adding to them.
            FieldResults = new List<IFieldResult>();
            foreach (var row in rows)
            {
                // One record per row. A column the reply lacks is read through GetSafeValue, by
                // name, for each field.
                var result = new FieldResult
                {
                    OriginalId = GetSafeValue<string>("OriginalId", row, columnDic),
                    SourceRole = GetSafeValue<Guid>("SourceRole", row, columnDic),
                    DataType = GetSafeValue<Guid>("DataType", row, columnDic),
                    Key = GetSafeValue<string>("Key", row, columnDic),
                    Content = GetSafeValue<string>("Content", row, columnDic),

                };
                FieldResults.Add(result);
            }
        }

        /// <summary>
        /// Contains the extended field data.
        /// </summary>
        public class FieldResult : ReportInstanceResult, IFieldResult
        {
            /// <summary>
            /// Gets the id of the object in the report data source (for example, correlation report extended field).
            /// </summary>
            public string OriginalId { get; set; }


            /// <summary>
            /// Gets the role of the source that provided this extended field ID (for example, Event Finder).
            /// </summary>
            public Guid SourceRole { get; set; }


            /// <summary>
            /// Gets the data type of the source that provided this extended field.
            /// </summary>
            public Guid DataType { get; set; }

            /// <summary>
            /// Gets the identifier for this type of extended field.
            /// </summary>
            public string Key { get; set; }

            /// <summary>
            /// Gets the serialized content of the extended field.
            /// </summary>
            public string Content { get; set; }
        }
    }
}
