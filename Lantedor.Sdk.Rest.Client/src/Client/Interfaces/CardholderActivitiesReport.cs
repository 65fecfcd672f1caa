/*
 * Defines the cardholder-activities report on the v2/reports/CardholderActivities path. It adds
 * door, elevator, cardholder, cardholder-group and credential ID filters to the access-control
 * ones. A caller fills the lists and then calls QueryAsync, which hands the report to the client
 * and decodes the reply as an access-control report result.
 */
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Reports
{
    public class CardholderActivitiesReport : AccessControlReport, ICardholderActivitiesReport
    {
        public List<Guid> Cardholders { get; protected set; } = new List<Guid>();
        public List<Guid> CardholderGroups { get; protected set; } = new List<Guid>();
        public List<Guid> Doors { get; protected set; } = new List<Guid>();
        public List<Guid> Elevators { get; protected set; } = new List<Guid>();
        public List<Guid> Credentials { get; protected set; } = new List<Guid>();

        public CardholderActivitiesReport() : base("v2/reports/CardholderActivities")
        {
            SupportStreamedResponse = true;
        }

        /// <summary>
        /// Delegates entirely to the client's generic QueryAsync, passing this report and
        /// forwarding a null token as is.
        /// </summary>
        public async Task<IAccessControlReportResult> QueryAsync(ISecurityCenterClient client, CancellationToken? token = null)
        {
            return await client.QueryAsync<AccessControlReportResult>(this, token);
        }
        /// <summary>
        /// Runs the access-control step first, so areas and events precede the door, elevator,
        /// cardholder, group and credential filters in the builder.
        /// </summary>
        internal override void BuildQuery(ref StringBuilder query)
        {
            base.BuildQuery(ref query);
            QueryHelper.BuildElemList(ref query, "Doors", Doors);
            QueryHelper.BuildElemList(ref query, "Elevators", Elevators);
            QueryHelper.BuildElemList(ref query, "Cardholders", Cardholders);
            QueryHelper.BuildElemList(ref query, "CardholderGroups", CardholderGroups);
            QueryHelper.BuildElemList(ref query, "Credentials", Credentials);
        }
    }
}
