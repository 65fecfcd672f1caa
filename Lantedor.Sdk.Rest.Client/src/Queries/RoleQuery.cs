/*
 * Runs the entity search against v2/Entities/Roles with no filters beyond those of EntityQuery.
 * Only the endpoint path differs.
 */
using System.Text;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Sdk.Rest.Client.Queries
{
    public class RoleQuery : EntityQuery, IRoleQuery
    {
        #region Interface IRoleQuery

        #region Properties

        #endregion

        #region Methods

        #endregion

        #endregion

        public RoleQuery() : base("v2/Entities/Roles") { }

        public override void BuildQuery(ref StringBuilder query)
        {
            PrepareQuery();
            base.BuildQuery(ref query);
        }
    }
}
