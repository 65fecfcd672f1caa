/*
 * Report result that returns field results as a get-only list.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ICorrelationExtendedFieldReportResult : IReportResult
    {
        List<IFieldResult> FieldResults { get; }
    }
}
