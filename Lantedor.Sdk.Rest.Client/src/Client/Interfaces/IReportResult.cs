using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// Representation of a report result.
	/// </summary>
	public interface IReportResult
	{
		/// <summary>
		/// Entity lookup.
		/// </summary>
		Dictionary<Guid, string> EntityLookup { get; }
		/// <summary>
		/// Error type.
		/// </summary>
		string Error { get; set; }
		/// <summary>
		/// Error message.
		/// </summary>
		string ErrorMessage { get; set; }
		/// <summary>
		/// Error severity.
		/// </summary>
		string ErrorSeverity { get; set; }
		/// <summary>
		/// Last result.
		///
		///	Indicates whether the result needs to be paged or not.
		/// </summary>
		bool LastResult { get; set; }
		/// <summary>
		/// Source.
		/// </summary>
		Guid Source { get; set; }
		/// <summary>
		/// Successful or not.
		/// </summary>
		bool Successful { get; set; }
		/// <summary>
		/// Sub results.
		/// </summary>
		IEnumerable<ISubResult> SubResults { get; }
		/// <summary>
		/// Column info in the result.
		/// </summary>
		IEnumerable<IColumnInfo> ColumnInfo { get; }
	}
}
