using Lantedor.Sdk.Rest.Client.Client.Args;
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// Exposes methods or properties used to send requests.
	/// </summary>
	public interface IRequestSource: ISecurityCenterService, IRestService
	{
		/// <summary>
		/// Occurs when request is received.
		/// </summary>
		event EventHandler<RequestReceivedArgs> RequestReceived;
	}
}
