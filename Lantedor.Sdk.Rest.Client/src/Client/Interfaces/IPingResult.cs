using Lantedor.Sdk.Rest.Client.Helpers;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// Ping result.
	/// </summary>
	public interface IPingResult : IFieldObject
	{
		/// <summary>
		/// Operation has been executed.
		/// </summary>
		bool Executed { get; set; }
		/// <summary>
		/// Ping failure reason.
		/// </summary>
		string PingFailureReason { get; set; }
		/// <summary>
		/// Individual ping results.
		/// </summary>
		IList<IPingSubResult> Results { get; set; }
	}
}
