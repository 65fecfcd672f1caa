/*
 * Pairs a received SDK event with the stateful datum it concerns. Both are set once in the
 * constructor and cannot change afterwards.
 */
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Sdk.Rest.Client.Client.Event;
using System;

namespace Lantedor.Mobile.Interfaces.Services;

public sealed class DatumEventReceivedEventArgs : EventArgs
{
	public DatumEventReceivedEventArgs(EventBase @event, IStatefulDatum datum)
	{
		Event = @event;
		Datum = datum;
	}

	public IStatefulDatum Datum { get; }

	public EventBase Event { get; }
}
