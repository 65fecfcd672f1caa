using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// Representation of a report instance result.
	/// </summary>
	public interface IReportInstanceResult
	{
		/// <summary>
		/// Transform the result into an equivalent JSON object.
		/// </summary>
		IFieldObject ToJson();
	}
}
