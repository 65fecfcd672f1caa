using Lantedor.Sdk.Rest.Client.Attributes;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents the Media Gateway role entity interface.
    /// </summary>
    public interface IMediaGatewayRoleEntity : IRoleEntity
    {
        /// <summary>
        /// Gets or sets the HTTP port for the Media Gateway.
        /// </summary>
        [Field(nameof(HttpPort))]
        int HttpPort { get; set; }

        /// <summary>
        /// Gets or sets the HTTPS port for the Media Gateway.
        /// </summary>
        [Field(nameof(HttpsPort))]
        int HttpsPort { get; set; }

        /// <summary>
        /// Gets or sets the Listen port for the Media Gateway.
        /// </summary>
        [Field(nameof(ListenPort))]
        int ListenPort { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the RTSP (Real-Time Streaming Protocol) is enabled for the Media
        /// Gateway.
        /// </summary>
        [Field(nameof(RtspEnabled))]
        bool RtspEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use secure server communication.
        /// </summary>
        [Field(nameof(SecureServer))]
        bool SecureServer { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use default ports for HTTP and HTTPS communication.
        /// </summary>
        [Field(nameof(UseDefaultPorts))]
        bool UseDefaultPorts { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use RTSPS (Real-Time Streaming Protocol Secure) communication.
        /// </summary>
        [Field(nameof(UseRtsps))]
        bool UseRtsps { get; set; }

        /// <summary>
        /// Gets or sets the web application path for the Media Gateway.
        /// </summary>
        [Field(nameof(WebApplicationPath))]
        string WebApplicationPath { get; set; }
    }
}
