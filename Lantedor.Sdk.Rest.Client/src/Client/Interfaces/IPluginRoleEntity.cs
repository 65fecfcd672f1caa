using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// Represents a plugin that is running in an Omnicast role.
	/// </summary>
	public interface IPluginRoleEntity : IRoleEntity
	{
		/// <summary>
		/// Get Database Configuration
		/// </summary>
		[FieldValidFlags(FieldPermission.Update)]
		Task<IDatabaseConnectionInfo> GetDatabaseConfigurationAsync();
		/// <summary>
		/// Set database scripts.
		/// </summary>
		Task<IRestResponse> SetDatabaseScriptsAsync(IDatabaseScript value, CancellationToken? token = null);
		/// <summary>
		/// Set diagnostic list.
		/// </summary>
		Task<IRestResponse> SetDiagnosticListAsync(List<IRoleDiagnostic> value, CancellationToken? token = null);
		/// <summary>
		/// Free slot.
		///
		///	Opens a connection request.
		/// </summary>
		Task<IRestResponse> FreeSlotAsync(string groupId, string slotId, CancellationToken? token = null);
		/// <summary>
		/// Modify license item.
		/// </summary>
		Task<IRestResponse> ModifyLicenseItemAsync(string item, int count, string tag, CancellationToken? token = null);
		/// <summary>
		/// Get Plugin Role Config
		/// </summary>
		Task<IPluginRoleConfig> GetPluginRoleConfigAsync();
		/// <summary>
		/// Reserve slot.
		///
		///	Opens a connection request.
		/// </summary>
		Task<IRestResponse> ReserveSlotAsync(int maxCountAllowed, string groupId, string slotId, CancellationToken? token = null);
		/// <summary>
		/// Get a list of role agent application.
		/// </summary>
		Task<ObservableCollection<IRoleAgentApplication>> GetRoleAgentApplicationsAsync();
		/// <summary>
		/// Get a free agent slot.
		/// </summary>
		Task<ISlotInfo> GetFreeSlotAsync(string id);
		/// <summary>
		/// Start Open ID server.
		/// </summary>
		Task<IRestResponse> StartOpenIdServerAsync(string applicationPath, string authCallbackUri, int port, CancellationToken? token = null);
	}
}
