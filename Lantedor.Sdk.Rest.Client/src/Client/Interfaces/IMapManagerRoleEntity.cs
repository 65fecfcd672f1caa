using Lantedor.Sdk.Rest.Client.Attributes;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// IMapManagerRoleEntity defines the interface for a map manager role entity, extending IRoleEntity.
    /// </summary>
    public interface IMapManagerRoleEntity : IRoleEntity
    {
        /// <summary>
        /// Gets or sets the cache location.
        /// </summary>
        [Field(nameof(CacheLocation))]
        string CacheLocation { get; set; }

        /// <summary>
        /// Gets or sets the connection port.
        /// </summary>
        [Field(nameof(ConnectionPort))]
        int ConnectionPort { get; set; }

        /// <summary>
        /// Gets or sets the default map identifier.
        /// </summary>
        [Field(nameof(DefaultMapId))]
        System.Guid DefaultMapId { get; set; }
    }
}
