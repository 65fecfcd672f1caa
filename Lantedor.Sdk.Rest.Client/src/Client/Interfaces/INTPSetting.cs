using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents a NTP settings.
    /// </summary>
    public interface INTPSetting : IFieldObject
    {
        /// <summary>
        /// Gets or sets the poll timeout of the NTP settings.
        /// </summary>
        int? PollTimeout { get; set; }

        /// <summary>
        /// Gets or sets the port of the NTP settings.
        /// </summary>
        int? Port { get; set; }

        /// <summary>
        /// Gets or sets the server of the NTP settings.
        /// </summary>
        string? Server { get; set; }
    }
}
