/*
 * Describes a query for the v2/reports/IntrusionInput endpoint, with streamed responses on. It
 * adds an intrusion input id filter to the inherited event filters, and its results are parsed as
 * IntrusionDetectionReportResult.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Reports
{
    public class IntrusionInputReport : IntrusionDetectionReport, Interfaces.IIntrusionInputReport
    {
        public List<Guid> IntrusionInputs { get; protected set; } = new();

        public IntrusionInputReport() : base("v2/reports/IntrusionInput")
        {
            SupportStreamedResponse = true;
        }

        public new async Task<Interfaces.IIntrusionDetectionReportResult> QueryAsync(Interfaces.ISecurityCenterClient client, CancellationToken? token = null)
        {
            return await client.QueryAsync<IntrusionDetectionReportResult>(this, token);
        }

        /// <summary>
        /// Called after the BaseReport and event-range parameters, so the input ids are written
        /// last.
        /// </summary>
        internal override void BuildQuery(ref StringBuilder query)
        {
            base.BuildQuery(ref query);

            Helpers.QueryHelper.BuildElemList(ref query, "IntrusionInputs", this.IntrusionInputs);
        }
    }
}
