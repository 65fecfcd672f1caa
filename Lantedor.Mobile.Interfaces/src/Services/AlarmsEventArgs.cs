/*
 * Event args that carry a list of alarm instances. The abstract base stores the list once in its
 * protected constructor. Three sealed subclasses tag that list as acknowledged, loaded or
 * triggered, so handlers tell the cases apart by type.
 */
using System;
using System.Collections.Generic;

namespace Lantedor.Mobile.Interfaces.Services;

public abstract class AlarmsEventArgs : EventArgs
{
	protected AlarmsEventArgs(IList<IAlarmInstance> instances)
	{
		Instances = instances;
	}

	public IList<IAlarmInstance> Instances { get; }
}

public sealed class AcknowledgedEventArgs : AlarmsEventArgs
{
	public AcknowledgedEventArgs(IList<IAlarmInstance> instances) : base(instances)
	{
	}
}

public sealed class LoadedEventArgs : AlarmsEventArgs
{
	public LoadedEventArgs(IList<IAlarmInstance> instances) : base(instances)
	{
	}
}

public sealed class TriggeredEventArgs : AlarmsEventArgs
{
	public TriggeredEventArgs(IList<IAlarmInstance> instances) : base(instances)
	{
	}
}
