using Lantedor.Sdk.Rest.Client.Attributes;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Rest proxies the calls made to SMA Federation Services with Reverse Tunneling Enabled interface
    /// </summary>
    public interface IReverseTunnelClientRoleEntity : IRoleEntity
    {
        /// <summary>
        /// Set or Get the global encryption mode for the tunneled connections.
        /// </summary>
        [Field("EncryptionMode")]
        string EncryptionMode { get; set; }

        /// <summary>
        /// Path to the private key file.
        /// </summary>
        [Field("KeyFile")]
        string KeyFile { get; }

        /// <summary>
        /// Set the global encryption mode for the tunneled connections.
        /// </summary>
        [Field("RemoteEncryptionMode")]
        string RemoteEncryptionMode { get; }

    }
}
