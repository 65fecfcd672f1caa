using Lantedor.Sdk.Rest.Client.Attributes;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// Provides the query settings to find video units.
	/// </summary>
	public interface IVideoUnitQuery : IEntityQuery
	{
		/// <summary>
		/// Gets or sets the address of the video units to be retrieved with the query.
		/// </summary>
		string Address { get; set; }


	}
}
