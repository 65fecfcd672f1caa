using Lantedor.Sdk.Rest.Client.Helpers;
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// Represents the PTZ priority of a user for a PTZ
	/// </summary>
	public interface IPtzPriority : IFieldObject
	{
		/// <summary>
		/// The PTZ server or the virtual servers.
		/// </summary>
		Guid Task { get; set; }
		/// <summary>
		/// The Priority of the user on a PTZ in the range from 1 (lowest) to 255 (highest).
		/// </summary>
		int Priority { get; set; }
	}
}
