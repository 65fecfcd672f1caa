/*
 * Declares an empty interface for the software-zone activities report and the report class, which
 * sets the v2/reports/SoftwareZoneActivities path and turns on the streamed-response flag. Its
 * filters all come from ZoneActivitiesReport. QueryAsync decodes the reply as a zone-activities
 * report result.
 */
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ISoftwareZoneActivitiesReport: IZoneActivitiesReport
    {
        
    }
}
namespace Lantedor.Sdk.Rest.Client.Client.Reports
{
    public class SoftwareZoneActivitiesReport : ZoneActivitiesReport, ISoftwareZoneActivitiesReport
    {
        public SoftwareZoneActivitiesReport() : base("v2/reports/SoftwareZoneActivities")
        {
            SupportStreamedResponse = true;
        }

        public async Task<IZoneActivitiesReportResult> QueryAsync(ISecurityCenterClient client, CancellationToken? token = null)
        {
            return await client.QueryAsync<ZoneActivitiesReportResult>(this, token);
        }

        /// <summary>
        /// Writes only the inherited zone-activities parameters.
        /// </summary>
        internal override void BuildQuery(ref StringBuilder query)
        {
            base.BuildQuery(ref query);
        }
    }
}
