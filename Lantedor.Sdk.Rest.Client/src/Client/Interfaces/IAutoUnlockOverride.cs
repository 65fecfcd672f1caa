/*
 * A field object for an unlock override window with start, end and an unlocking flag.
 */
using Lantedor.Sdk.Rest.Client.Helpers;
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	public interface IAutoUnlockOverride : IFieldObject
	{
		DateTime Start { get; set; }

		DateTime End { get; set; }

		bool IsUnlocking { get; set; }
	}
}
