/*
 * A timezone event from a camera that adds a description, an int value and the encoder device
 * Guid.
 */
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	public interface ICameraEvent : ITimezoneEvent
	{
		string EventDescription { get; set; }

		int Value { get; set; }

		Guid VideoEncoderDevice { get; set; }
	}
}
