/*
 * Wraps an SDK event passed to preprocessing handlers. Handled starts false and is settable, so a
 * handler can flag the event as dealt with for whoever raised it.
 */
using Lantedor.Sdk.Rest.Client.Client.Event;
using System;

namespace Lantedor.Mobile.Interfaces.Services;

public sealed class PreprocessEventArgs : EventArgs
{
	public PreprocessEventArgs(EventBase @event)
	{
		Event = @event;
	}

	public EventBase Event { get; }

	public bool Handled { get; set; }
}
