/*
 * Intrusion detection report narrowed by lists of initiator and intrusion area Guids and queried
 * through a client.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IIntrusionAreaReport : Interfaces.IIntrusionDetectionReport
    {
        /// <summary>
        /// Both lists are get-only, so criteria are added to the existing lists.
        /// </summary>
        List<Guid> Initiators { get; }

        List<Guid> IntrusionAreas { get; }

        Task<Interfaces.IIntrusionDetectionReportResult> QueryAsync(Interfaces.ISecurityCenterClient client, CancellationToken? token = null);
    }
}
