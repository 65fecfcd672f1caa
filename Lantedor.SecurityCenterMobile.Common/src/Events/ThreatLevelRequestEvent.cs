using Lantedor.Mobile.Core.Events;
using Lantedor.SecurityCenterMobile.Common.Models;

namespace Lantedor.SecurityCenterMobile.Common.Events;

/// <summary>
/// Published when the threat level asks the application to take its colour (or to drop it).
/// </summary>
public sealed class ThreatLevelRequestEvent : BroadcastEvent<ThreatLevelRequest>
{
}
