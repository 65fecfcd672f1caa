/*
 * Report result that returns its camera sequences as a get-only list.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ICameraSequenceReportResult : IReportResult
    {
        List<ICameraSequence> Sequences { get; }
    }
}
