/*
 * Notification args keyed by a unique id. The abstract base holds the id, and two subclasses add
 * either the SDK action or the SDK event behind the notification. Unlike the other args in this
 * namespace, the base does not derive from EventArgs.
 */
using Lantedor.Sdk.Rest.Client.Client.Action;
using Lantedor.Sdk.Rest.Client.Client.Args;
using Lantedor.Sdk.Rest.Client.Client.Event;
using Microsoft.Extensions.Logging;
using System;

namespace Lantedor.Mobile.Interfaces.Services;

public abstract class NotificationEventArgs
{
	protected NotificationEventArgs(Guid uniqueId)
	{
		UniqueId = uniqueId;
	}

	public Guid UniqueId { get; }
}

public class ActionNotificationEventArgs : NotificationEventArgs
{
	public ActionNotificationEventArgs(Guid uniqueId, ActionBase actionBase) : base(uniqueId)
	{
		Action = actionBase;
	}

	public ActionBase Action { get; }
}

public class EventNotificationEventArgs : NotificationEventArgs
{
	public EventNotificationEventArgs(Guid uniqueId, EventBase eventBase) : base(uniqueId)
	{
		Event = eventBase;
	}

	public EventBase Event { get; }
}
