/*
 * Builds the user root-entities request for v2/RootEntities/Users. It has no filters of its own,
 * so it writes the ReturnOnlyGroups filter from GroupRootEntitiesQuery after the shared
 * root-entities parameters.
 */
using System.Text;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Sdk.Rest.Client.Queries
{
    public class UserRootEntitiesQuery : GroupRootEntitiesQuery, IUserRootEntitiesQuery
    {
        #region Interface IUserRootEntitiesQuery

        #region Properties

        #endregion

        #region Methods

        #endregion

        #endregion

        public UserRootEntitiesQuery() : base("v2/RootEntities/Users") { }

        public override void BuildQuery(ref StringBuilder query)
        {
            PrepareQuery();
            base.BuildQuery(ref query);
        }
    }
}
