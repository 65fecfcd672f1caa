/*
 * Carries the stateful datum that was updated, fixed at construction.
 */
using Lantedor.Mobile.Interfaces.Data;
using System;

namespace Lantedor.Mobile.Interfaces.Services;

public sealed class DatumUpdatedEventArgs : EventArgs
{
	public DatumUpdatedEventArgs(IStatefulDatum datum)
	{
		Datum = datum;
	}

	public IStatefulDatum Datum { get; }
}
