// Stands in for the phone and MAUI's Android platform: the phone's animation setting.
using Lantedor.Mobile.Windows.Controls.Helpers;

namespace Lantedor.Host.AppDevice;

/// <summary>
/// A text screen shows no animation: animations are off, as on a phone with them turned off.
/// </summary>
public sealed class HostAnimationSettings : IAnimationSettings
{
    public bool AnimationsEnabled => false;
}
