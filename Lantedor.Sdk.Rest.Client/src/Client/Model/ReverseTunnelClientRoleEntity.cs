#nullable enable

using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// The connection entity of the remote machine definition
    /// </summary>
    [EntityType(typeof(IReverseTunnelClientRoleEntity), typeof(ReverseTunnelClientRoleEntity))]
    public class ReverseTunnelClientRoleEntity : RoleEntity, IReverseTunnelClientRoleEntity
    {
        /// <summary>
        /// Encryption mode this client role uses. It is the only field on this entity with a
        /// setter, so it is the only one a caller can change here.
        /// </summary>
        [Field("EncryptionMode")]
        public string EncryptionMode
        {
            get => GetField("EncryptionMode");
            set => SetField(value, "EncryptionMode");
        }

        /// <summary>
        /// Path to the role state file relative to the Reverse Tunnel Client
        /// </summary>
        [Field("KeyFile")]
        public string KeyFile => GetField("KeyFile");

        /// <summary>
        /// Read-only. The value comes from the server side, and this entity never writes it.
        /// </summary>
        [Field("RemoteEncryptionMode")]
        public string RemoteEncryptionMode => GetField("RemoteEncryptionMode");

        /// <summary>
        /// Create a new empty entity. This is meant to be used when creating a new entity.
        /// </summary>
        public ReverseTunnelClientRoleEntity()
        {
        }
        ///<inheritdoc cref="ReverseTunnelClientRoleEntity" />
        public ReverseTunnelClientRoleEntity(IEntity source) : base(source)
        {
        }
    }
}
