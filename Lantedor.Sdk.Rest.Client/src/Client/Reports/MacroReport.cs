/*
 * Describes the macro report query for v2/reports/Macros. It adds no parameters of its own, and
 * its results come back as a MacroReportResult through the client's generic QueryAsync.
 */
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using System.Text;

namespace Lantedor.Sdk.Rest.Client.Client.Reports
{
    public class MacroReport : BaseReport, IMacroReport
    {
        public MacroReport() : base("v2/reports/Macros")
        {
            // Streaming is turned off for this report, so setting EnableStreamedResponse to true
            // throws NotSupportedException.
            SupportStreamedResponse = false;
        }

        public async Task<IMacroReportResult> QueryAsync(ISecurityCenterClient client, CancellationToken? token = null)
        {
            return await client.QueryAsync<MacroReportResult>(this, token);
        }

        /// <summary>
        /// Only the base parameters are written, because the override adds nothing of its own.
        /// </summary>
        internal override void BuildQuery(ref StringBuilder query)
        {
            base.BuildQuery(ref query);
        }
    }
}
