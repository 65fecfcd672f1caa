/*
 * Exposes a media gateway role's HTTP, HTTPS and listen ports, its RTSP, RTSPS, secure-server and
 * default-port switches, and its web application path as typed properties. Each property holds no
 * backing field of its own: it reads and writes through the inherited GetField and SetField, under
 * a key string equal to the property's name.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    using Lantedor.Sdk.Rest.Client.Attributes;
    using Lantedor.Sdk.Rest.Client.Client.Interfaces;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// The EntityType attribute pairs the IMediaGatewayRoleEntity interface with this concrete
    /// class.
    /// </summary>
    [EntityType(typeof(IMediaGatewayRoleEntity), typeof(MediaGatewayRoleEntity))]
    public class MediaGatewayRoleEntity : RoleEntity, IMediaGatewayRoleEntity
    { 
        [Field("HttpPort")]
        public int HttpPort
        { 
            get
            {
                // The getter and setter use the same key string, so a rename of one must be
                // mirrored in the other, or reads will no longer see what writes stored.
                return GetField<int>("HttpPort");
            }
            set
            {
                SetField(value, "HttpPort");
            }
        }

        [Field("HttpsPort")]
        public int HttpsPort
        { 
            get
            {
                return GetField<int>("HttpsPort");
            }
            set
            {
                SetField(value, "HttpsPort");
            }
        }

        [Field("ListenPort")]
        public int ListenPort
        { 
            get
            {
                return GetField<int>("ListenPort");
            }
            set
            {
                SetField(value, "ListenPort");
            }
        }

        [Field("RtspEnabled")]
        public bool RtspEnabled
        { 
            get
            {
                return GetField<bool>("RtspEnabled");
            }
            set
            {
                SetField(value, "RtspEnabled");
            }
        }

        [Field("SecureServer")]
        public bool SecureServer
        { 
            get
            {
                return GetField<bool>("SecureServer");
            }
            set
            {
                SetField(value, "SecureServer");
            }
        }

        [Field("UseDefaultPorts")]
        public bool UseDefaultPorts
        { 
            get
            {
                return GetField<bool>("UseDefaultPorts");
            }
            set
            {
                SetField(value, "UseDefaultPorts");
            }
        }

        [Field("UseRtsps")]
        public bool UseRtsps
        { 
            get
            {
                return GetField<bool>("UseRtsps");
            }
            set
            {
                SetField(value, "UseRtsps");
            }
        }

        [Field("WebApplicationPath")]
        public string? WebApplicationPath
        { 
            get
            {
                // The string property uses the untyped GetField overload rather than GetField<T>,
                // and returns string? so a null value can pass through.
                return GetField("WebApplicationPath");
            }
            set
            {
                SetField(value, "WebApplicationPath");
            }
        }


        /// <summary>
        /// The parameterless constructor starts an empty entity; the other passes an existing
        /// IEntity to the RoleEntity base constructor, which decides how that source is used.
        /// </summary>
        public MediaGatewayRoleEntity() {
        }

        public MediaGatewayRoleEntity(IEntity source) : base(source) {
        }

    }

    
}
