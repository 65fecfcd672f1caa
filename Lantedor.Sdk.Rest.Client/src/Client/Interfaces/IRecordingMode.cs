using Lantedor.Sdk.Rest.Client.Helpers;
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// IRecordingMode interface.
	/// </summary>
	public interface IRecordingMode : IFieldObject
	{
		/// <summary>
		/// Id.
		/// </summary>
		int Id { get; set; }
		/// <summary>
		/// Schedule Id.
		/// </summary>
		Guid ScheduleId { get; set; }
		/// <summary>
		/// Mode.
		/// </summary>
		string Mode { get; set; }
	}
}
