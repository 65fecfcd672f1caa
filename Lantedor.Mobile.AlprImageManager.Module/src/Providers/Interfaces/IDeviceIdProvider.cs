namespace Lantedor.Mobile.AlprImageManager.Providers.Interfaces;

/// <summary>
/// Defines a contract for retrieving a unique identifier for the current device.
/// </summary>
public interface IDeviceIdProvider
{
    /// <summary>
    /// Retrieves the unique identifier for the current device.
    /// </summary>
    /// <returns>A string representing the device's unique identifier.</returns>
    string GetDeviceId();
}
