using Lantedor.Sdk.Rest.Client.Attributes;
using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// A zone activities report.
	/// </summary>
	public interface IZoneActivitiesReport : IAccessControlReport
	{
		/// <summary>
		/// List of zone to apply to the report.
		/// </summary>
		System.Collections.Generic.List<System.Guid> Zones { get; }


	}
}
