/*
 * Report result whose camera event rows come as a get-only list.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ICameraEventReportResult : IReportResult
    {
        List<ICameraEventResult> Events { get; }
    }
}
