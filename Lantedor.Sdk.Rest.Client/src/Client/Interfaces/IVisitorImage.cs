using Lantedor.Sdk.Rest.Client.Attributes;
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// Represents the read-only properties available to a visitor image.
	/// </summary>
	public interface IVisitorImage : Lantedor.Sdk.Rest.Client.Helpers.IFieldObject
	{
		/// <summary>
		/// Gets or sets the guid value of a visitor.
		/// </summary>
		System.Guid GuidValue { get; set; }

		/// <summary>
		/// Gets or sets the base-64 encoded image data.
		/// </summary>
		string Data { get; set; }


	}
}
