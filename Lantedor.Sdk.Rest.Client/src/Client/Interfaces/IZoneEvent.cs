using Lantedor.Sdk.Rest.Client.Attributes;
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// Zone event related to a zone activities report.
	/// </summary>
	public interface IZoneEvent : IReportInstanceResult
	{
		/// <summary>
		/// The event id
		/// </summary>
		int EventId { get; set; }

		/// <summary>
		/// The UTC timestamp for this event.
		/// </summary>
		System.DateTime TimestampUtc { get; set; }

		/// <summary>
		/// The local timestamp for this event.
		/// </summary>
		System.DateTime TimestampLocal { get; set; }

		/// <summary>
		/// Timezone id for the local timestamp.
		/// </summary>
		string TimeZoneId { get; set; }

		/// <summary>
		/// The type of zone event.
		/// </summary>
		string EventType { get; set; }

		/// <summary>
		/// If the event is custom, the custom event id.
		/// </summary>
		int CustomEventId { get; set; }

		/// <summary>
		/// The zone concerned by this event.
		/// </summary>
		System.Guid ZoneId { get; set; }

		/// <summary>
		/// If the offline period is greater than 0 the event is not realtime.
		/// </summary>
		byte OfflinePeriod { get; set; }


	}
}
