using Lantedor.Sdk.Rest.Client.Attributes;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// Represents the read-only properties available to a visitor activities report result.
	/// </summary>
	public interface IVisitorActivitiesReportResult : IReportResult
	{
		/// <summary>
		/// A list containing instances of <see cref="IVisitor" /> that represent the visitor within the visitor log report. 
		/// </summary>
		System.Collections.Generic.List<IVisitor> Visitors { get; }


	}
}
