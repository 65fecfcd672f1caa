using Lantedor.Sdk.Rest.Client.Client.Args;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using System.Text;

namespace Lantedor.Sdk.Rest.Client.Client.Reports
{
    public abstract class BaseReport : IBaseReport
    {
        /// <summary>
        /// Streaming is off unless it is explicitly enabled.
        /// </summary>
        bool m_enableStreamedResponse = false;

        /// <summary>
        /// Use to fire event with a new received sub result.
        /// </summary>
        public event EventHandler<StreamedResultReceivedArgs>? StreamedResultReceived;
        
        string m_baseQuery;
        /// <summary>
        /// Use culture information for the localization of the reports. When not specified, Server culture used.
        /// </summary>
        public string? CultureName { get; set; }
        /// <summary>
        /// When true, create entity names lookup table to help resolve entities's guid.
        /// </summary>
        public bool? EntityLookup { get; set; }
        /// <summary>
        /// Limit the number of result send by the server, use to avoid system overload.
        /// </summary>
        public int? MaxResultsCount { get; set; }
        /// <summary>
        /// Columns Filter
        /// </summary>
        public List<string> ColumnFilter { get; protected set; } = new List<string>();
        /// <summary>
        /// List of entities to exclude from expansion.
        /// </summary>
        public List<Guid> ExcludedExpansionEntities { get; protected set; } = new List<Guid>();
        /// <summary>
        /// List of entities to include in expansion.
        /// </summary>
        public List<Guid> IncludedExpansionEntities { get; protected set; } = new List<Guid>();
        public string? SortOrder { get; set; }
        public string? SourceTimeZoneId { get; set; }
        public DateTime? TimeEnd { get; set; }
        public int? Timeout { get; set; }
        public DateTime? TimeStart { get; set; }

        /// <summary>
        /// If true, the report support streaming.
        /// </summary>
        public bool SupportStreamedResponse { get; protected set; }

        /// <summary>
        /// Enable streaming of the report result.
        /// Result will return in multiple packet.
        /// </summary>
        public bool EnableStreamedResponse
        {
            get => m_enableStreamedResponse;
            set
            {
                // Only turning streaming on is checked. Setting it to false is always allowed,
                // even when streaming is unsupported.
                if (!SupportStreamedResponse && value)
                    throw new NotSupportedException();

                m_enableStreamedResponse = value;
            }
        }

        /// <summary>
        /// Return base url.
        /// </summary>
        public string BaseQuery => m_baseQuery;

        /// <summary>
        /// Fire received sub result event.
        /// </summary>
        /// <param name="result"></param>
        internal void FireSubResult(ReportResult result)
        {
            // Does nothing when there are no subscribers.
            StreamedResultReceived?.Invoke(this, new StreamedResultReceivedArgs(result));
        }

        /// <summary>
        /// baseQuery is the relative report path, e.g. "v2/reports/Macros". It is stored once and
        /// never changes.
        /// </summary>
        protected BaseReport(string baseQuery)
        {
            m_baseQuery = baseQuery;
        }

        /// <summary>
        /// Common parameters are appended first. Each subclass calls base before adding its own, so
        /// the order is always base, then camera, then report-specific.
        /// </summary>
        internal virtual void BuildQuery(ref StringBuilder query)
        {
            // The "?" is always appended, so a report with no parameters set still yields a path
            // such as "v2/reports/Macros?".
            query.Append($"{m_baseQuery}?");
            QueryHelper.BuildElem(ref query, "CultureName", CultureName);
            QueryHelper.BuildNullableElem(ref query, "MaxResultsCount", MaxResultsCount);
            QueryHelper.BuildNullableElem(ref query, "TimeStart", TimeStart);
            QueryHelper.BuildNullableElem(ref query, "TimeEnd", TimeEnd);
            QueryHelper.BuildNullableElem(ref query, "EntityLookup", EntityLookup);
            QueryHelper.BuildElem(ref query, "SortOrder", SortOrder);
            QueryHelper.BuildElemList(ref query, "ExcludedExpansionEntities", ExcludedExpansionEntities);
            QueryHelper.BuildElemList(ref query, "IncludedExpansionEntities", IncludedExpansionEntities);
            QueryHelper.BuildNullableElem(ref query, "Timeout", Timeout);
            QueryHelper.BuildElem(ref query, "SourceTimeZoneId", SourceTimeZoneId);
            QueryHelper.BuildElemList(ref query, "ColumnFilter", ColumnFilter);
        }
    }
}
