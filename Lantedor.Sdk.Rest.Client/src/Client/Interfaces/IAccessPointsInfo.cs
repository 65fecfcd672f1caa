using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Information that identifies access point device.
    /// </summary>
    public interface IAccessPointsInfo : IFieldObject
    {
        /// <summary>Gets or sets the device unique identifier.</summary>
        string DeviceId { get; set; }

        /// <summary>Gets or sets the access point side.</summary>
        string Side { get; set; }

        /// <summary>Gets or sets the type of access point device.</summary>
        string Type { get; set; }
    }
}
