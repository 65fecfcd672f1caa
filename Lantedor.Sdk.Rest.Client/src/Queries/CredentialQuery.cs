namespace Lantedor.Sdk.Rest.Client.Queries
{
    using Lantedor.Sdk.Rest.Client.Client.Interfaces;
    using Lantedor.Sdk.Rest.Client.Helpers;
    using System;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// Query for Credentials.
    /// </summary>
    public class CredentialQuery : EntityQuery, ICredentialQuery
    {
        /// <summary>
        /// Assigned
        /// </summary>
        public bool? Assigned { get; set; }
        /// <summary>
        /// Credential Type.
        /// </summary>
        public string CredentialType { get; set; }
        /// <summary>
        /// Credential Type Order.
        /// </summary>
        public string CredentialTypeOrder { get; set; }
        /// <summary>
        /// Expiration Time End
        /// </summary>
        public DateTime? ExpirationTimeEnd { get; set; }
        /// <summary>
        /// Expiration Time Start.
        /// </summary>
        public DateTime? ExpirationTimeStart { get; set; }
        /// <summary>
        /// Access Status Filter.
        /// </summary>
        public List<string> AccessStatus { get; protected set; } = new List<string>();
        /// <summary>
        /// Unique Credential Ids.
        /// </summary>
        public List<string> CredentialUniqueIds { get; protected set; } = new List<string>();

        /// <summary>
        /// Constructor
        /// </summary>
        public CredentialQuery()
            : base("v2/Entities/Credentials")
        {
        }

        /// <summary>
        /// Builds the query string from this object.
        /// </summary>
        public override void BuildQuery(ref StringBuilder query)
        {
            PrepareQuery();
            base.BuildQuery(ref query);
            // Assigned is nullable so an unset filter stays distinct from false.
            QueryHelper.BuildNullableElem<bool>(ref query, "Assigned", Assigned);
            QueryHelper.BuildElemList<string>(ref query, "AccessStatus", AccessStatus);
            QueryHelper.BuildNullableElem<DateTime>(ref query, "ExpirationTimeStart", ExpirationTimeStart);
            QueryHelper.BuildNullableElem<DateTime>(ref query, "ExpirationTimeEnd", ExpirationTimeEnd);
            QueryHelper.BuildElem(ref query, "CredentialType", CredentialType);
            QueryHelper.BuildElem(ref query, "CredentialTypeOrder", CredentialTypeOrder);
            // Unique ids are passed as strings, unlike the Guid lists used by other queries.
            QueryHelper.BuildElemList<string>(ref query, "CredentialUniqueIds", CredentialUniqueIds);
        }
    }
}
