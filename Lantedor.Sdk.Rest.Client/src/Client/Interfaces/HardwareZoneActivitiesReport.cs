/*
 * Declares an empty interface for the hardware-zone activities report and the report class itself.
 * The class only sets the v2/reports/HardwareZoneActivities path and turns on the
 * streamed-response flag. All filtering comes from ZoneActivitiesReport, and QueryAsync decodes
 * the reply as an access-control report result.
 */
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IHardwareZoneActivitiesReport: IZoneActivitiesReport
    {
        
    }
}
namespace Lantedor.Sdk.Rest.Client.Client.Reports
{
    public class HardwareZoneActivitiesReport: ZoneActivitiesReport, IHardwareZoneActivitiesReport
    {
        public HardwareZoneActivitiesReport() : base("v2/reports/HardwareZoneActivities")
        {
            SupportStreamedResponse = true;
        }

        public async Task<IAccessControlReportResult> QueryAsync(ISecurityCenterClient client, CancellationToken? token = null)
        {
            return await client.QueryAsync<AccessControlReportResult>(this, token);
        }

        /// <summary>
        /// Adds nothing to the zone-activities parameters.
        /// </summary>
        internal override void BuildQuery(ref StringBuilder query)
        {
            base.BuildQuery(ref query);

        }
    }
}
