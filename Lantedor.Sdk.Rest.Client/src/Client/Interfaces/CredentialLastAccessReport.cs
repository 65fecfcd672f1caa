/*
 * Defines the credential last-access report on the v2/reports/CredentialLastAccess path. It offers
 * the same cardholder, group, door, elevator and credential filters as the cardholder reports,
 * added after the access-control ones. QueryAsync passes the report to the client and decodes the
 * reply as a custom report result.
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
    public class CredentialLastAccessReport : AccessControlReport, ICredentialLastAccessReport
    {
        public List<Guid> Cardholders { get; protected set; } = new List<Guid>();
        public List<Guid> CardholderGroups { get; protected set; } = new List<Guid>();
        public List<Guid> Doors { get; protected set; } = new List<Guid>();
        public List<Guid> Elevators { get; protected set; } = new List<Guid>();
        public List<Guid> Credentials { get; protected set; } = new List<Guid>();

        public CredentialLastAccessReport() : base("v2/reports/CredentialLastAccess")
        {
            SupportStreamedResponse = true;
        }

        /// <summary>
        /// Returns whatever the client's generic QueryAsync yields for CustomReportResult; a null
        /// token is passed through unchanged.
        /// </summary>
        public async Task<ICustomReportResult> QueryAsync(ISecurityCenterClient client, CancellationToken? token = null)
        {
            return await client.QueryAsync<CustomReportResult>(this, token);
        }
        /// <summary>
        /// The inherited parameters are written first, then the five ID lists in the fixed order
        /// doors, elevators, cardholders, groups, credentials.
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
