/*
 * A broadcast event whose payload is a list of received SDK events. The payload is built either
 * from one event, wrapped in a new one-item list, or from an existing list, which is stored as
 * given.
 */
using Lantedor.Mobile.Core.Events;
using Lantedor.Sdk.Rest.Client.Client.Event;
using System.Collections.Generic;

namespace Lantedor.Mobile.Interfaces.Services;

public class EventReceivedEvent : BroadcastEvent<EventReceivedEventData>;

public class EventReceivedEventData
{
	public EventReceivedEventData(EventBase @event)
	{
		Events = new List<EventBase> { @event };
	}

	public EventReceivedEventData(IList<EventBase> events)
	{
		Events = events;
	}

	public IList<EventBase> Events { get; }
}
