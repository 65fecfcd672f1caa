using Lantedor.Sdk.Rest.Client.Helpers;
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// Public server.
	/// </summary>
	public interface IPublicServer : IFieldObject
	{
		/// <summary>
		/// Server ID.
		/// </summary>
		Guid ServerId { get; set; }
		/// <summary>
		/// Public endpoint.
		/// </summary>
		string PublicEndPoint { get; set; }
		/// <summary>
		/// Is proxy.
		/// </summary>
		bool IsProxy { get; set; }
	}
}
