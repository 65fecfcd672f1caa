using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// Represents a service that enables to create an API rest connection
	/// </summary>
	public interface IRestConnectionService : IRestService
	{
		/// <summary>
		/// Allow for user impersonation
		/// </summary>
		bool AllowImpersonate { get; set; }
		/// <summary>
		/// An App name given for debug purposes.
		/// </summary>
		string DebugAppName { get; set; }
		/// <summary>
		/// Rest Connection
		/// </summary>
		Lantedor.Sdk.Rest.Client.Connection.IRestConnection Rest { get; }
		/// <summary>
		/// Support Differential Filters
		/// </summary>
		bool SupportDifferentialFilters { get; set; }
		/// <summary>
		/// Add an additional header to our connection
		/// </summary>
		void AddAdditionalHeader(string headerKey,string headerValue, bool normalized = true);
		/// <summary>
		/// Get Server Admin Streamer
		/// </summary>
		Lantedor.Sdk.Rest.Client.Connection.ServerAdminStreamers.ServerAdminStreamerBase GetServerAdminStreamer();
	}
}
