using Lantedor.Sdk.Rest.Client.Helpers;
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// Ping sub-result.
	/// </summary>
	public interface IPingSubResult : IFieldObject
	{
		/// <summary>
		/// AuthenticationScheme.
		/// </summary>
		string AuthenticationScheme { get; set; }
		/// <summary>
		/// AuthenticationSuccesful.
		/// </summary>
		bool AuthenticationSuccesful { get; set; }
		/// <summary>
		/// HttpConnectionSuccessful.
		/// </summary>
		bool HttpConnectionSuccessful { get; set; }
		/// <summary>
		/// HttpSupported.
		/// </summary>
		bool HttpSupported { get; set; }
		/// <summary>
		/// PingDelay.
		/// </summary>
		int PingDelay { get; set; }
		/// <summary>
		/// PingFailureReason.
		/// </summary>
		string PingFailureReason { get; set; }
		/// <summary>
		/// PingSuccessful.
		/// </summary>
		bool PingSuccessful { get; set; }
		/// <summary>
		/// ServerId.
		/// </summary>
		Guid ServerId { get; set; }
		/// <summary>
		/// TcpConnectionEndPoint.
		/// </summary>
		string TcpConnectionEndPoint { get; set; }
		/// <summary>
		/// TcpConnectionSuccessful.
		/// </summary>
		bool TcpConnectionSuccessful { get; set; }
		/// <summary>
		/// TcpSupported.
		/// </summary>
		bool TcpSupported { get; set; }
	}
}
