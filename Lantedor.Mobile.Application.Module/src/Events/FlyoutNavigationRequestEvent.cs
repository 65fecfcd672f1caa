using System;
using Lantedor.Mobile.Core.Events;

namespace Lantedor.Mobile.Application.Events
{
    /// <summary>
    /// This event is raised to request a change page in the flyout from the App Host
    /// </summary>
    public sealed class FlyoutNavigationRequestEvent : BroadcastEvent<Guid>
    {
    }
}
