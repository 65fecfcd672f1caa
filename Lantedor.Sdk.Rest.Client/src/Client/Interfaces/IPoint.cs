using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// Represents a point
	/// </summary>
	public interface IPoint : IFieldObject
	{
		/// <summary>
		/// X position
		/// </summary>
		double X { get; set; }
		/// <summary>
		/// Y position
		/// </summary>
		double Y { get; set; }
	}
}
