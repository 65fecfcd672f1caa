using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// Permit restriction definition.
	/// </summary>
	public interface IPermitRestriction : IFieldObject
	{
		/// <summary>
		/// Days that apply to this restriction at the specified hours.
		/// </summary>
		string Days { get; set; }
		/// <summary>
		/// Hours that apply to this restriction at the specified days.
		///
		///	Hours format: HHH-HHH.
		///	E.g. H1-2,H5-6.
		/// </summary>
		string Hours { get; set; }
		/// <summary>
		/// Unique identifier of this permit restriction.
		/// </summary>
		int Id { get; set; }
		/// <summary>
		/// Permits that are subject to this restriction.
		/// </summary>
		IList<Guid> Permits { get; set; }
		/// <summary>
		/// Valid period of time for this restriction.
		///
		///	Validity range format: MM/DD-MM/DD.
		///	E.g. 04/03-04/09.
		/// </summary>
		string ValidityRange { get; set; }
	}
}
