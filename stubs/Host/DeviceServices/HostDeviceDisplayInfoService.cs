// Stands in for the phone and MAUI's Android platform: the screen's size and orientation.
using Lantedor.Mobile.Core.Services;

namespace Lantedor.Host.DeviceServices;

/// <summary>
/// The host's screen is MAUI's main display (a portrait phone screen on the host), which is never
/// turned.
/// </summary>
public sealed class HostDeviceDisplayInfoService : IDeviceDisplayInfoService
{
    public event EventHandler<DisplayInfo> DisplayInfoChanged
    {
        add { }
        remove { }
    }

    public DisplayInfo CurrentDisplayInfo => DeviceDisplay.Current.MainDisplayInfo;
}
