using Lantedor.Sdk.Rest.Client.Attributes;
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// Represents the read-only properties available to a VisibleLayer. Created or described in a Map Designer entity.
	/// </summary>
	public interface IVisibleLayer : Lantedor.Sdk.Rest.Client.Helpers.IFieldObject
	{
		/// <summary>
		/// Gets or sets the guid of the entity that is a layer of a map.
		/// </summary>
		System.Guid Id { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the layer is displayed in the map.
		/// </summary>
		bool IsDisplayed { get; set; }

		/// <summary>
		/// Gets or sets the z-index of a layer in a map.
		/// </summary>
		int ZIndex { get; set; }


	}
}
