/*
 * Extends IRoleEntity with address, port, credentials, playback and parent-area settings. The
 * Field attribute binds each member to a field of the same name.
 */
using Lantedor.Sdk.Rest.Client.Attributes;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IFederationBaseRoleEntity : IRoleEntity
    {
        [Field("DefaultParentArea")]
        System.Guid DefaultParentArea { get; set; }


        [Field("EnablePlayback")]
        bool EnablePlayback { get; set; }


        [Field("IP")]
        string IP { get; set; }


        [Field("Password")]
        string Password { get; set; }


        [Field("Port")]
        int Port { get; set; }


        /// <summary>
        /// StatusDescription and StreamingVersion have getters only, so this interface can read
        /// them but not set them.
        /// </summary>
        [Field("StatusDescription")]
        string StatusDescription { get; }

        [Field("StreamingVersion")]
        int StreamingVersion { get; }


        [Field("Username")]
        string Username { get; set; }
    }
}
