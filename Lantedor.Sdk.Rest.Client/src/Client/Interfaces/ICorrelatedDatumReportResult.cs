/*
 * Report result that returns datum results as a get-only list.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ICorrelatedDatumReportResult : IReportResult
    {
        List<IDatumResult> DatumResults { get; }
    }
}
