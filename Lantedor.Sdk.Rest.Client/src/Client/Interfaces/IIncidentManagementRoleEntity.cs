using Lantedor.Sdk.Rest.Client.Attributes;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Role entity for the incident management role
    /// </summary>
    public interface IIncidentManagementRoleEntity : IRoleEntity
    {
    }
}
