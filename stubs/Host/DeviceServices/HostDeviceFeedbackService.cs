// Stands in for the phone and MAUI's Android platform: the system click sound.
using Lantedor.Mobile.Core.Services;

namespace Lantedor.Host.DeviceServices;

/// <summary>
/// The host has no system sound to play.
/// </summary>
public sealed class HostDeviceFeedbackService : IDeviceFeedbackService
{
    public void PlaySystemSound()
    {
    }
}
