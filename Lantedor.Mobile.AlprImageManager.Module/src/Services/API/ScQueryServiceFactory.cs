namespace Lantedor.Mobile.AlprImageManager.Services.API;

using Lantedor.Mobile.AlprImageManager.Data;
using Lantedor.Mobile.AlprImageManager.Services.API.Interfaces;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging;

/// <summary>
/// Initializes a new instance of the <see cref="ScQueryServiceFactory"/> class.
/// </summary>
/// <param name="connectionDetails">SC Connection Information.</param>
/// <param name="scClient">A <see cref="IWorkspaceSecurityCenterClient"/> class instance.</param>
/// <param name="logger">A <see cref="ILogger{CategoryName}"/> class instance.</param>
internal sealed class ScQueryServiceFactory(ScConnectionDetails connectionDetails, IWorkspaceSecurityCenterClient scClient, ILogger<RestQueryService> logger) : IScQueryServiceFactory
{
	/// <summary>
	/// The IDs are copied once at construction, so changes to the connection details afterwards are
	/// not seen by services created later.
	/// </summary>
	private readonly Guid _clientId = connectionDetails.ClientId;
	private readonly Guid _roleId = connectionDetails.RoleId;
	private readonly IWorkspaceSecurityCenterClient _scClient = scClient;
	private readonly ILogger<RestQueryService> _logger = logger;

	/// <inheritdoc/>
	public IRestQueryService Create()
	{
		// A new query service is built on every Create call, all of them sharing the same client,
		// logger, role and client IDs.
		return new RestQueryService(this._scClient, this._logger, this._roleId, false, this._clientId);
	}
}
