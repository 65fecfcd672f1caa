using Lantedor.Sdk.Rest.Client.Attributes;
using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// Represents the read-only properties available to a wearable camera. Created or described in an entitlement report.
	/// </summary>
	public interface IWearableCamera : Lantedor.Sdk.Rest.Client.Helpers.IFieldObject
	{
		/// <summary>
		/// Gets or sets the unique identifier of the entity.
		/// </summary>
		System.Guid Id { get; set; }

		/// <summary>
		/// Gets or sets the last confirmed pin of the wearable camera.
		/// </summary>
		string LastConfirmedPin { get; set; }

		/// <summary>
		/// Gets or sets the manufacturer of the wearable camera.
		/// </summary>
		string Manufacturer { get; set; }

		/// <summary>
		/// Gets or sets the model of the wearable camera.
		/// </summary>
		string Model { get; set; }

		/// <summary>
		/// Gets or sets the name of the wearable camera.
		/// </summary>
		string Name { get; set; }

		/// <summary>
		/// Gets or sets the list of pins.
		/// </summary>
		System.Collections.Generic.IList<string> PinList { get; set; }

		/// <summary>
		/// Gets or sets the serial number of the wearable camera.
		/// </summary>
		string SerialNumber { get; set; }


	}
}
