/*
 * Describes the request for the correlation data-source listing. The constructor passes the route
 * to the base and turns on streamed responses. QueryAsync hands the report to the client and gets
 * the reply back as a CorrelationListDataSourceReportResult. It adds no query parameters beyond
 * the base ones.
 */
using System.Text;
using System.Threading.Tasks;
using System.Threading;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Sdk.Rest.Client.Client.Reports
{
    public class CorrelationListDataSourceReport : CorrelationQueryBaseReport, ICorrelationListDataSourceReport
    {
        public CorrelationListDataSourceReport() : base("v2/reports/CorrelationListDataSources")
        {
            SupportStreamedResponse = true;
        }

        public async Task<ICorrelationListDataSourceReportResult> QueryAsync(ISecurityCenterClient client,
            CancellationToken? token = null)

        {
            return await client.QueryAsync<CorrelationListDataSourceReportResult>(this, token);
        }


        internal override void BuildQuery(ref StringBuilder query)
        {
            base.BuildQuery(ref query);
        }
    }
}
