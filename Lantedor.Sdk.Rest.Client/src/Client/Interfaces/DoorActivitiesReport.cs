/*
 * Describes a door activity query for the DoorActivities endpoint. It has four entity filter
 * lists, and callers fill them in place. QueryAsync sends the report through the client's generic
 * QueryAsync and gets typed access-control events back. BuildQuery writes the inherited parameters
 * first and these lists after them.
 */
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Reports
{
    /// <summary>
    /// Door activity query; unlike the cardholder reports it carries no elevator filter.
    /// </summary>
    public class DoorActivitiesReport : AccessControlReport, IDoorActivitiesReport
    {
        /// <summary>
        /// Starts empty rather than null, and the protected setter means callers add items to the
        /// existing list.
        /// </summary>
        public List<Guid> Cardholders { get; protected set; } = new List<Guid>();
        public List<Guid> CardholderGroups { get; protected set; } = new List<Guid>();
        public List<Guid> Doors { get; protected set; } = new List<Guid>();
        public List<Guid> Credentials { get; protected set; } = new List<Guid>();

        /// <summary>
        /// The endpoint path is passed up to BaseReport.
        /// </summary>
        public DoorActivitiesReport() : base("v2/reports/DoorActivities")
        {
            SupportStreamedResponse = true;
        }

        /// <summary>
        /// Results are typed access-control events.
        /// </summary>
        public async Task<IAccessControlReportResult> QueryAsync(ISecurityCenterClient client, CancellationToken? token = null)
        {
            return await client.QueryAsync<AccessControlReportResult>(this, token);
        }
        /// <summary>
        /// Base filters first, then door, cardholder, group and credential lists.
        /// </summary>
        internal override void BuildQuery(ref StringBuilder query)
        {
            // Must run first so the base and access-control parameters come before the
            // door-specific lists.
            base.BuildQuery(ref query);
            QueryHelper.BuildElemList(ref query, "Doors", Doors);
            QueryHelper.BuildElemList(ref query, "Cardholders", Cardholders);
            QueryHelper.BuildElemList(ref query, "CardholderGroups", CardholderGroups);
            QueryHelper.BuildElemList(ref query, "Credentials", Credentials);
        }
    }
}
