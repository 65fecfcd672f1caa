/*
 * Exposes an event that delivers incoming incident events to subscribers.
 */
using Lantedor.Mobile.MissionControl.Models;

namespace Lantedor.Mobile.MissionControl.Services;

public interface IIncidentEventsReceiver
{
    event EventHandler<IncidentEvent> IncidentEventReceived;
}
