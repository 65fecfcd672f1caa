using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// Represents a report returned from a 'Lantedor.Omnicast.Fields.Read' SymbolRef
	/// </summary>
	public interface IReadReport : IBaseReport
	{
		/// <summary>
		/// Return only hits in the query results.
		///
		/// <see langword="null"/> if not using it as a report query filter.
		/// </summary>
		bool? IsHit { get; set; }
		/// <summary>
		/// Return only protected reads in the query results.
		///
		/// <see langword="null"/> if not using it as a report query filter.
		/// </summary>
		bool? IsProtected { get; set; }
		/// <summary>
		/// Order result by read timestamp in ascending order.
		///
		/// <see langword="null"/> if not using it as a report query filter.
		/// </summary>
		bool? OrderResultByTimestampAscending { get; set; }
		/// <summary>
		/// Match plate numbers partially.
		///
		/// <see langword="null"/> if not using it as a report query filter.
		/// </summary>
		bool? PartialMatchPlates { get; set; }
		/// <summary>
		/// The string of characters contained in the plates.
		/// </summary>
		List<string> Plates { get; }
		/// <summary>
		/// The unique read ids.
		/// </summary>
		List<Guid> ReadIds { get; }
		/// <summary>
		/// The images to retrieve:
		/// <para>
		///	"LprImage" - Retrieve the LPR image.
		/// </para>
		/// <para>
		///	"ContextImage" - Retrieve the context image.
		/// </para>
		/// <para>
		///	"OverviewImage" - Retrieve the overview image.
		///	"TireImage" - Retrieve the tire image.
		/// </para>
		/// </summary>
		string RetrieveImagesOptions { get; set; }
		/// <summary>
		/// The rules to use to match the read. It should contain a list of rule GUIDs.
		/// </summary>
		List<Guid> Rules { get; }
		/// <summary>
		/// The source of the read. Should contain an entity GUID that represents the Lantedor Patroller role.
		/// </summary>
		List<Guid> Sources { get; }
		/// <summary>
		/// The groups of the parking patrollers the read originated from.
		/// </summary>
		List<Guid> Units { get; }
		/// <summary>
		/// The usergroup the user is in. It should contain a user group GUIDs.
		/// </summary>
		List<Guid> Usergroups { get; }
		/// <summary>
		/// The user that performed the read. It should contain user GUIDs.
		/// </summary>
		List<Guid> Users { get; }
	}
}
