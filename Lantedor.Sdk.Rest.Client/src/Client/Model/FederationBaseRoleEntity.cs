using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;


// ReSharper disable once CheckNamespace
namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// Registers this class as the concrete type for IFederationBaseRoleEntity.
    /// </summary>
    [EntityType(typeof(IFederationBaseRoleEntity), typeof(FederationBaseRoleEntity))]
    public class FederationBaseRoleEntity : RoleEntity, IFederationBaseRoleEntity
    {
        /// <summary>
        /// In a federation, the cameras imported into a federation connection are placed in this area if they do not already belong to a FederationCameraGroup.
        /// </summary>
        [Field("DefaultParentArea")]
        public System.Guid DefaultParentArea { get=>GetField<System.Guid>(); set => SetField(value); }
        /// <summary>
        /// Enable playback
        /// </summary>
        [Field("EnablePlayback")]
        public bool EnablePlayback { get=>GetField<bool>(); set => SetField(value); }
        /// <summary>
        /// The IP address of the remote Federation host.
        /// </summary>
        [Field("IP")]
        public string IP { get=>GetField(); set => SetField(value); }
        /// <summary>
        /// Stored and sent as a plain string field like every other property.
        /// </summary>
        [Field("Password")]
        public string Password { get=>GetField(); set => SetField(value); }
        /// <summary>
        /// The exposed port on the remote Federation host.
        /// </summary>
        [Field("Port")]
        public int Port { get=>GetField<int>(); set => SetField(value); }
        /// <summary>
        /// Read-only on the client: it has no setter, so it only reflects what the server reports.
        /// </summary>
        [Field("StatusDescription")]
        public string StatusDescription { get=>GetField(); }
        /// <summary>
        /// Read-only, like StatusDescription; the server sets it.
        /// </summary>
        [Field("StreamingVersion")]
        public int StreamingVersion { get=>GetField<int>(); }
        [Field("Username")]
        public string Username { get=>GetField(); set => SetField(value); }

        // ReSharper disable once UnusedMember.Global
        public FederationBaseRoleEntity() { }

        /// <summary>
        /// Wraps an existing entity so its federation settings can be read through the typed
        /// properties.
        /// </summary>
        public FederationBaseRoleEntity(IEntity source) : base(source) { }
    }
}
