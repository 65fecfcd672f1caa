using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;


// ReSharper disable once CheckNamespace
namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// Role entity for the health monitoring role
    /// </summary>
    [EntityType(typeof(IHealthMonitoringRoleEntity), typeof(HealthMonitoringRoleEntity))]
    public class HealthMonitoringRoleEntity : RoleEntity, IHealthMonitoringRoleEntity
    {
        /// <summary>
        /// Adds no fields of its own; everything comes from RoleEntity.
        /// </summary>
        public HealthMonitoringRoleEntity() { }

        /// <summary>
        /// Wraps an existing entity as a health monitoring role.
        /// </summary>
        public HealthMonitoringRoleEntity(IEntity source) : base(source) { }
    }
}
