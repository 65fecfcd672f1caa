using Lantedor.Sdk.Rest.Client.Helpers;
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// IProtectVideo interface.
	/// </summary>
	public interface IProtectVideo : IFieldObject
	{
		/// <summary>
		/// Start date and time of a video reservation.
		/// </summary>
		DateTime Start { get; set; }
		/// <summary>
		/// Ending date and time of a video reservation. Newly created reservations that have an end date in the past are removed at creation.
		/// </summary>
		DateTime Stop { get; set; }
		/// <summary>
		/// Duration of the reservation in seconds.
		/// </summary>
		int? Duration { get; set; }
		/// <summary>
		/// Protect.
		/// </summary>
		bool Protect { get; set; }
	}
}
