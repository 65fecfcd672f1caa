/*
 * Defines the visitor-activities report on the v2/reports/VisitorActivities path. It derives
 * straight from BaseReport, so it takes none of the access-control filters. Unlike the other
 * reports, it turns the streamed-response flag off, and QueryAsync decodes the reply as a
 * visitor-activities result.
 */
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IVisitorActivitiesReport: IBaseReport
    {
        
    }
}
namespace Lantedor.Sdk.Rest.Client.Client.Reports
{
    public class VisitorActivitiesReport: BaseReport, IVisitorActivitiesReport
    {
        public VisitorActivitiesReport() : base("v2/reports/VisitorActivities")
        {
            SupportStreamedResponse = false;
        }

        public async Task<IVisitorActivitiesReportResult> QueryAsync(ISecurityCenterClient client, CancellationToken? token = null)
        {
            return await client.QueryAsync<VisitorActivitiesReportResult>(this, token);
        }

        /// <summary>
        /// Only the base report parameters are written.
        /// </summary>
        internal override void BuildQuery(ref StringBuilder query)
        {
            base.BuildQuery(ref query);
        }
    }
}
