/*
 * Adds an optional ReturnOnlyGroups filter after the shared root-entities parameters. There is
 * only a path-taking constructor, so derived queries such as the cardholder and user ones supply
 * their own endpoint.
 */
using System.Text;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Sdk.Rest.Client.Queries
{
    public class GroupRootEntitiesQuery : RootEntitiesQuery, IGroupRootEntitiesQuery
    {
        #region Interface IGroupRootEntitiesQuery

        #region Properties

        public bool? ReturnOnlyGroups { get; set; }

        #endregion

        #region Methods

        #endregion

        #endregion

        public GroupRootEntitiesQuery(string baseQuery) : base(baseQuery) { }

        public override void BuildQuery(ref StringBuilder query)
        {
            PrepareQuery();

            base.BuildQuery(ref query);
            QueryHelper.BuildNullableElem(ref query, nameof(ReturnOnlyGroups), ReturnOnlyGroups);
        }
    }
}
