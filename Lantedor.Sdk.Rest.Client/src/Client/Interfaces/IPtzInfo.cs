using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// IPtzInfo interface.
	/// </summary>
	public interface IPtzInfo : IFieldObject
	{
		/// <summary>
		/// Id.
		/// </summary>
		int Id { get; set; }
		/// <summary>
		/// Name.
		/// </summary>
		string Name { get; set; }
	}
}
