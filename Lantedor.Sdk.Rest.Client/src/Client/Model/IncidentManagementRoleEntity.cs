using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;


// ReSharper disable once CheckNamespace
namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// Role entity for the incident management role
    /// </summary>
    [EntityType(typeof(IIncidentManagementRoleEntity), typeof(IncidentManagementRoleEntity))]
    public class IncidentManagementRoleEntity : RoleEntity, IIncidentManagementRoleEntity
    {
        /// <summary>
        /// Adds no fields of its own; everything comes from RoleEntity.
        /// </summary>
        public IncidentManagementRoleEntity() { }

        /// <summary>
        /// Wraps an existing entity as an incident management role.
        /// </summary>
        public IncidentManagementRoleEntity(IEntity source) : base(source) { }
    }
}
