/*
 * A recording mode entry with an id, a mode string and a schedule Guid that may be null.
 */
using Lantedor.Sdk.Rest.Client.Helpers;
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	public interface IAuxRecordingMode : IFieldObject
	{
		int Id { get; set; }

		string Mode { get; set; }

		Guid? ScheduleId { get; set; }
	}
}
