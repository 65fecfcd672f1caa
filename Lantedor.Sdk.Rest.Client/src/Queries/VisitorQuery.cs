/*
 * Extends the entity search for v2/Entities/Visitors with name, phone, access-status, date-range,
 * cardholder-group and escort filters. BuildQuery writes the EntityQuery parameters first and then
 * these in a fixed order. Scalar filters are nullable values or strings, so unset ones stay null.
 * The three lists start empty and are filled in place, because their setters are protected.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Sdk.Rest.Client.Queries
{
    public class VisitorQuery : EntityQuery, IVisitorQuery
    {
        #region Interface IVisitorQuery

        #region Properties

        public List<string> AccessStatus { get; protected set; } = new List<string>();

        public DateTime? ActivationTimeEnd { get; set; }

        public DateTime? ActivationTimeStart { get; set; }

        public List<Guid> CardholderGroups { get; protected set; } = new List<Guid>();

        public DateTime? ExpirationTimeEnd { get; set; }

        public DateTime? ExpirationTimeStart { get; set; }

        public List<Guid> Escorts { get; protected set; } = new List<Guid>();

        public string FirstName { get; set; }

        public string FirstNameOrder { get; set; }

        public string FullName { get; set; }

        public string LastName { get; set; }

        public string LastNameOrder { get; set; }

        public string MobilePhoneNumber { get; set; }

        public string QueryClauseComparisonMode { get; set; }

        #endregion

        #region Methods

        #endregion

        #endregion

        public VisitorQuery() : base("v2/Entities/Visitors") { }

        public override void BuildQuery(ref StringBuilder query)
        {
            PrepareQuery();

            base.BuildQuery(ref query);
            QueryHelper.BuildElemList(ref query, nameof(AccessStatus), AccessStatus);
            // Each date range is written as start and then end. The two bounds are independent
            // nullables, so a range can have only one side set, e.g. ActivationTimeStart alone.
            QueryHelper.BuildNullableElem(ref query, nameof(ActivationTimeStart), ActivationTimeStart);
            QueryHelper.BuildNullableElem(ref query, nameof(ActivationTimeEnd), ActivationTimeEnd);
            QueryHelper.BuildNullableElem(ref query, nameof(ExpirationTimeStart), ExpirationTimeStart);
            QueryHelper.BuildNullableElem(ref query, nameof(ExpirationTimeEnd), ExpirationTimeEnd);
            QueryHelper.BuildElem(ref query, nameof(FirstName), FirstName);
            QueryHelper.BuildElem(ref query, nameof(FirstNameOrder), FirstNameOrder);
            QueryHelper.BuildElem(ref query, nameof(LastName), LastName);
            QueryHelper.BuildElem(ref query, nameof(LastNameOrder), LastNameOrder);
            // FullName is written on its own next to the separate first-name and last-name
            // filters; the code does not relate them.
            QueryHelper.BuildElem(ref query, nameof(FullName), FullName);
            QueryHelper.BuildElem(ref query, nameof(MobilePhoneNumber), MobilePhoneNumber);
            QueryHelper.BuildElem(ref query, nameof(QueryClauseComparisonMode), QueryClauseComparisonMode);
            // The Guid lists go last, after every string filter.
            QueryHelper.BuildElemList(ref query, nameof(CardholderGroups), CardholderGroups);
            QueryHelper.BuildElemList(ref query, nameof(Escorts), Escorts);
        }
    }
}
