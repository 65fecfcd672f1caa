/*
 * Narrows an intrusion detection report to chosen intrusion unit IDs, then runs it through a
 * Security Center client to get a result.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IIntrusionUnitReport : Interfaces.IIntrusionDetectionReport
    {
        /// <summary>
        /// There is no setter, so IDs are added to the existing list.
        /// </summary>
        List<Guid> IntrusionUnits { get; }

        Task<Interfaces.IIntrusionDetectionReportResult> QueryAsync(Interfaces.ISecurityCenterClient client, CancellationToken? token = null);
    }
}
