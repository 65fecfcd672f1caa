using Lantedor.Sdk.Rest.Client.Attributes;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Role entity for the health monitoring role
    /// </summary>
    public interface IHealthMonitoringRoleEntity : IRoleEntity
    {
    }
}
