// Stands in for the phone and MAUI's Android platform: what the device says about itself.
using Lantedor.Mobile.Core.Services;

namespace Lantedor.Host.DeviceServices;

/// <summary>
/// The host describes itself: a desktop system named "Host" at the running system's version.
/// </summary>
public sealed class HostDeviceInfoService : IDeviceInfoService
{
    public DeviceOS DeviceOS => DeviceOS.Desktop;

    public Version OSVersion => Environment.OSVersion.Version;

    public string Name => "Host";
}
