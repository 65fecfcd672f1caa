using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using System;

// ReSharper disable once CheckNamespace
namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// Role entity for the Map Manager Role
    /// </summary>
    [EntityType(typeof(IMapManagerRoleEntity), typeof(MapManagerRoleEntity))]
    public class MapManagerRoleEntity : RoleEntity, IMapManagerRoleEntity
    {
        // ReSharper disable once UnusedMember.Global
        public MapManagerRoleEntity() { }

        /// <summary>
        /// Wraps an existing entity so map settings can be read through the typed properties below.
        /// </summary>
        public MapManagerRoleEntity(IEntity source) : base(source) { }

        /// <summary>
        /// The cache location on the server filesystem
        /// </summary>
        [Field("CacheLocation")]
        public string CacheLocation { get => GetField(); set => SetField(value); }

        /// <summary>
        /// Web service port for web client use only
        /// </summary>
        [Field("ConnectionPort")]
        public int ConnectionPort { get => GetField<int>(); set => SetField(value); }

        /// <summary>
        /// The default map id to load. Set to <see cref="Guid.Empty"/> to clear
        /// </summary>
        [Field("DefaultMapId")]
        public Guid DefaultMapId { get => GetField<Guid>(); set => SetField(value); }
    }
}
