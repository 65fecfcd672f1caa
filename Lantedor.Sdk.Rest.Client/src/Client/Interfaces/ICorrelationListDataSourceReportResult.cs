/*
 * Report result that returns source results as a get-only list.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ICorrelationListDataSourceReportResult : IReportResult
    {
        List<ISourceResult> SourceResults { get; }
    }
}
