using Lantedor.Sdk.Rest.Client.Attributes;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// Represents the read-only properties available to a zone activities report result.
	/// </summary>
	public interface IZoneActivitiesReportResult : IReportResult
	{
		/// <summary>
		/// List of zone event.
		/// </summary>
		System.Collections.Generic.List<IZoneEvent> Events { get; }


	}
}
