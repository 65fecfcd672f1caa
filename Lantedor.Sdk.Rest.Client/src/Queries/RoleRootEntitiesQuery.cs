/*
 * Builds the role root-entities request for v2/RootEntities/Roles, adding entity-type and
 * role-type lists after the RootEntitiesQuery parameters. These two lists are declared here
 * because RootEntitiesQuery has no such filters. They start empty and are filled in place, since
 * their setters are protected.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Sdk.Rest.Client.Queries
{
    public class RoleRootEntitiesQuery : RootEntitiesQuery, IRoleRootEntitiesQuery
    {
        #region Interface IRoleRootEntitiesQuery

        #region Properties

        public List<string> EntityTypes { get; protected set; } = new List<string>();

        public List<Guid> RoleTypeIds { get; protected set; } = new List<Guid>();

        #endregion

        #region Methods

        #endregion

        #endregion

        public RoleRootEntitiesQuery() : base("v2/RootEntities/Roles") { }

        public override void BuildQuery(ref StringBuilder query)
        {
            PrepareQuery();

            base.BuildQuery(ref query);
            QueryHelper.BuildElemList(ref query, nameof(EntityTypes), EntityTypes);
            QueryHelper.BuildElemList(ref query, nameof(RoleTypeIds), RoleTypeIds);
        }
    }
}
