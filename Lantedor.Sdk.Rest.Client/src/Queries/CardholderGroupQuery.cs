namespace Lantedor.Sdk.Rest.Client.Queries
{
    using Client.Interfaces;
    using Helpers;
    using System.Text;

    /// <summary>
    /// Query for Cardholder Group
    /// </summary>
    public class CardholderGroupQuery : EntityQuery, ICardholderGroupQuery
    {
        /// <summary>
        /// Gets or sets whether to get the escort card holder groups. <see cref="IInstanceOf.InstanceOf"/>.    
        /// </summary>        
        public bool? CanEscort { get; set; }

        /// <summary>
        /// Gets or sets whether to skip card holder groups and return visitor groups only or not. <see cref="IInstanceOf.InstanceOf"/>.
        /// </summary>
        public bool? VisitorGroupsOnly { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public CardholderGroupQuery()
            : base("v2/Entities/CardholderGroups")
        {
        }

        /// <summary>
        /// Builds the query string from this object.
        /// </summary>
        public override void BuildQuery(ref StringBuilder query)
        {
            PrepareQuery();
            base.BuildQuery(ref query);
            // Nullable flags are passed as they are, so a filter left null can be told apart from
            // an explicit false.
            QueryHelper.BuildNullableElem<bool>(ref query, "VisitorGroupsOnly", VisitorGroupsOnly);
            QueryHelper.BuildNullableElem<bool>(ref query, "CanEscort", CanEscort);
        }
    }
}
