namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Describes the device the application runs on. The platform head registers the implementation.
    /// </summary>
    public interface IDeviceInfoService
    {
        /// <summary>
        /// Gets the operating system family.
        /// </summary>
        DeviceOS DeviceOS { get; }

        /// <summary>
        /// Gets the version of the operating system.
        /// </summary>
        Version OSVersion { get; }

        /// <summary>
        /// Gets the name the user gave the device.
        /// </summary>
        string Name { get; }
    }
}
