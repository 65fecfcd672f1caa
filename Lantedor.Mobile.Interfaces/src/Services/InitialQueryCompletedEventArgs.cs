/*
 * Carries the stateful datums reported when the initial query completes, kept as the very list
 * passed in.
 */
using Lantedor.Mobile.Interfaces.Data;
using System;
using System.Collections.Generic;

namespace Lantedor.Mobile.Interfaces.Services;

public sealed class InitialQueryCompletedEventArgs : EventArgs
{
	public InitialQueryCompletedEventArgs(IList<IStatefulDatum> datums)
	{
		Datums = datums;
	}

	public IList<IStatefulDatum> Datums { get; }
}
