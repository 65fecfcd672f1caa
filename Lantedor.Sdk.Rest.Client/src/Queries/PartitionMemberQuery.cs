/*
 * Extends the entity search for v2/Query/PartitionMembers with an optional Partition Guid and a
 * NotInPartition flag. Both are appended after the EntityQuery parameters, so the entity filters
 * such as Fields and paging apply too.
 */
using System;
using System.Text;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Sdk.Rest.Client.Queries
{
    public class PartitionMemberQuery : EntityQuery, IPartitionMemberQuery
    {
        #region Interface IPartitionMemberQuery

        #region Properties

        public bool? NotInPartition { get; set; }

        public Guid? Partition { get; set; }

        #endregion

        #region Methods

        #endregion

        #endregion

        public PartitionMemberQuery() : base("v2/Query/PartitionMembers") { }

        public override void BuildQuery(ref StringBuilder query)
        {
            // Fields is normalized here and again inside EntityQuery.BuildQuery.
            PrepareQuery();
            base.BuildQuery(ref query);
            QueryHelper.BuildNullableElem(ref query, nameof(NotInPartition), NotInPartition);
            QueryHelper.BuildNullableElem(ref query, nameof(Partition), Partition);
        }
    }
}
