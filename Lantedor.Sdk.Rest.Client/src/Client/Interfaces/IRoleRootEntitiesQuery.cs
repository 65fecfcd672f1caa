using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Interface defining RoleRootEntities Query parameters.
    /// </summary>
    public interface IRoleRootEntitiesQuery : IRootEntitiesQuery
    {
        /// <summary>
        /// The entity type list need to retrieved.
        /// </summary>
        List<string> EntityTypes { get; }

        /// <summary>
        /// The role type id list need to retrieved.
        /// </summary>
        List<Guid> RoleTypeIds { get; }
    }
}
