// Stands in for the phone and MAUI's Android platform: the system click sound and vibration.
using Lantedor.Mobile.Core.Services;

namespace Lantedor.Host.DeviceServices;

/// <summary>
/// The host has no system sound to play and no vibrator.
/// </summary>
public sealed class HostDeviceFeedbackService : IDeviceFeedbackService
{
    public void PlaySystemSound()
    {
    }

    public void Vibrate()
    {
    }
}
