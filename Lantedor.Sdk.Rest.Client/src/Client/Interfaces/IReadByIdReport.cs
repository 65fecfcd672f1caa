using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// Represents a report returned from a 'Lantedor.Omnicast.Fields.ReadById' SymbolRef.
	/// </summary>
	public interface IReadByIdReport : IBaseReport
	{
		/// <summary>
		/// The unique Read ID. <see langword="null"/> if not using it as a report query filter.
		/// </summary>
		Guid? ReadId { get; set; }
		/// <summary>
		/// The retention of the read.
		///
		/// <see langword="null"/> if not using it as a report query filter.
		/// </summary>
		TimeSpan? ReadRetention { get; set; }
		/// <summary>
		/// The images to retrieve.
		/// <para>
		///	"LprImage" - Retrieve the LPR image.
		/// </para>
		/// <para>
		///	"OverviewImage" - Retrieve the overview image.
		///	"TireImage" - Retrieve the tire image.
		/// </para>
		///
		/// <para>
		///	"ContextImage" - Retrieve the context image.
		/// </para>
		/// </summary>
		string RetrieveImagesOptions { get; set; }
		/// <summary>
		/// The source of the read. This should be the private Guid of the Lantedor Route Assistant role.
		/// </summary>
		List<Guid> Sources { get; }
	}
}
