using Lantedor.Mobile.Core.Events;

namespace Lantedor.SecurityCenterMobile.Common.Events;

/// <summary>
/// Published when the screen's size, density or orientation changes.
/// </summary>
public sealed class DeviceDisplayInfoChangedEvent : BroadcastEvent<DisplayInfo>
{
}
