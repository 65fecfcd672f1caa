/*
 * Describes a query for the v2/reports/IntrusionArea endpoint, with streamed responses on. It adds
 * initiator and area id filters to the event id range and event types inherited from
 * IntrusionDetectionReport, and returns the shared IntrusionDetectionReportResult.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Reports
{
    public class IntrusionAreaReport : IntrusionDetectionReport, Interfaces.IIntrusionAreaReport
    {
        public List<Guid> Initiators { get; protected set; } = new();
        public List<Guid> IntrusionAreas { get; protected set; } = new();

        public IntrusionAreaReport() : base("v2/reports/IntrusionArea")
        {
            SupportStreamedResponse = true;
        }

        public new async Task<Interfaces.IIntrusionDetectionReportResult> QueryAsync(Interfaces.ISecurityCenterClient client, CancellationToken? token = null)
        {
            return await client.QueryAsync<IntrusionDetectionReportResult>(this, token);
        }

        /// <summary>
        /// Three layers write into the builder in order: BaseReport, then IntrusionDetectionReport,
        /// then these two lists.
        /// </summary>
        internal override void BuildQuery(ref StringBuilder query)
        {
            base.BuildQuery(ref query);

            Helpers.QueryHelper.BuildElemList(ref query, "Initiators", this.Initiators);
            Helpers.QueryHelper.BuildElemList(ref query, "IntrusionAreas", this.IntrusionAreas);
        }
    }
}
