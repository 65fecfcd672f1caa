/*
 * Common report query options: getter-only lists for column and expansion filters, nullable
 * options that stay null until set, and an event for streamed results.
 */
using System;
using System.Collections.Generic;
using System.Security.AccessControl;
using Lantedor.Sdk.Rest.Client.Client.Args;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	public interface IBaseReport
	{
		event EventHandler<StreamedResultReceivedArgs> StreamedResultReceived;

		List<string> ColumnFilter { get; }

		string CultureName { get; set; }

		bool? EntityLookup { get; set; }

		List<Guid> ExcludedExpansionEntities { get; }

		List<Guid> IncludedExpansionEntities { get; }

		int? MaxResultsCount { get; set; }

		string SortOrder { get; set; }

		string SourceTimeZoneId { get; set; }

		DateTime? TimeEnd { get; set; }

		int? Timeout { get; set; }

		DateTime? TimeStart { get; set; }

		/// <summary>
		/// SupportStreamedResponse can only be read, while EnableStreamedResponse is assigned by
		/// the caller.
		/// </summary>
		bool SupportStreamedResponse { get; }
		bool EnableStreamedResponse { get; set; }
	}
}
