namespace Lantedor.Sdk.Rest.Client.Queries
{
    using Lantedor.Sdk.Rest.Client.Client.Interfaces;
    using Lantedor.Sdk.Rest.Client.Helpers;
    using System;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// Query for Cardholders
    /// </summary>
    public class CardholderQuery : EntityQuery, ICardholderQuery
    {
        /// <summary>
        /// Activation Time End.
        /// </summary>
        public DateTime? ActivationTimeEnd { get; set; }
        /// <summary>
        /// Activation Time Start.
        /// </summary>
        public DateTime? ActivationTimeStart { get; set; }
        /// <summary>
        /// Can this person escort.
        /// </summary>
        public bool? CanEscort { get; set; }
        /// <summary>
        /// Expiration Time End.
        /// </summary>
        public DateTime? ExpirationTimeEnd { get; set; }
        /// <summary>
        /// Expiration Time Start.
        /// </summary>
        public DateTime? ExpirationTimeStart { get; set; }
        /// <summary>
        /// First Name.
        /// </summary>
        public string FirstName { get; set; }
        /// <summary>
        /// First Name Order.
        /// </summary>
        public string FirstNameOrder { get; set; }
        /// <summary>
        /// Full Name.
        /// </summary>
        public string FullName { get; set; }
        /// <summary>
        /// Last Name.
        /// </summary>
        public string LastName { get; set; }
        /// <summary>
        /// Last Name Order.
        /// </summary>
        public string LastNameOrder { get; set; }
        /// <summary>
        /// Mobile Phone Number.
        /// </summary>
        public string MobilePhoneNumber { get; set; }
        /// <summary>
        /// Query Clause Comparison Mode.
        /// </summary>
        public string QueryClauseComparisonMode { get; set; }
        /// <summary>
        /// Access Status.
        /// </summary>
        public List<string> AccessStatus { get; protected set; } = new List<string>();
        /// <summary>
        /// Cardholder Groups.
        /// </summary>
        public List<Guid> CardholderGroups { get; protected set; } = new List<Guid>();
        /// <summary>
        /// Escorts.
        /// </summary>
        public List<Guid> Escorts { get; protected set; } = new List<Guid>();

        /// <summary>
        /// Constructor
        /// </summary>
        public CardholderQuery()
            : base("v2/Entities/Cardholders")
        {
        }

        /// <summary>
        /// Builds the query string from this object.
        /// </summary>
        public override void BuildQuery(ref StringBuilder query)
        {
            // PrepareQuery must run before the base call so prepared values are written into the
            // query.
            PrepareQuery();
            base.BuildQuery(ref query);
            QueryHelper.BuildElemList<string>(ref query, "AccessStatus", AccessStatus);
            // Start and end of each time range are separate nullable values, so either bound can
            // be given alone.
            QueryHelper.BuildNullableElem<DateTime>(ref query, "ActivationTimeStart", ActivationTimeStart);
            QueryHelper.BuildNullableElem<DateTime>(ref query, "ActivationTimeEnd", ActivationTimeEnd);
            QueryHelper.BuildNullableElem<bool>(ref query, "CanEscort", CanEscort);
            QueryHelper.BuildNullableElem<DateTime>(ref query, "ExpirationTimeStart", ExpirationTimeStart);
            QueryHelper.BuildNullableElem<DateTime>(ref query, "ExpirationTimeEnd", ExpirationTimeEnd);
            // Names and ordering are plain strings passed to BuildElem as they stand.
            QueryHelper.BuildElem(ref query, "FirstName", FirstName);
            QueryHelper.BuildElem(ref query, "FirstNameOrder", FirstNameOrder);
            QueryHelper.BuildElem(ref query, "LastName", LastName);
            QueryHelper.BuildElem(ref query, "LastNameOrder", LastNameOrder);
            QueryHelper.BuildElem(ref query, "FullName", FullName);
            QueryHelper.BuildElem(ref query, "MobilePhoneNumber", MobilePhoneNumber);
            QueryHelper.BuildElem(ref query, "QueryClauseComparisonMode", QueryClauseComparisonMode);
            // Guid lists start empty and can only be replaced by derived classes, so callers add
            // items to the existing list.
            QueryHelper.BuildElemList<Guid>(ref query, "CardholderGroups", CardholderGroups);
            QueryHelper.BuildElemList<Guid>(ref query, "Escorts", Escorts);
        }
    }
}
