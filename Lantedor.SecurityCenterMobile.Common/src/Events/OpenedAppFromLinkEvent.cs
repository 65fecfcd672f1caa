using Lantedor.Mobile.Core.Events;

namespace Lantedor.SecurityCenterMobile.Common.Events;

/// <summary>
/// Published with the link the application was opened from.
/// </summary>
public sealed class OpenedAppFromLinkEvent : BroadcastEvent<string>
{
}
