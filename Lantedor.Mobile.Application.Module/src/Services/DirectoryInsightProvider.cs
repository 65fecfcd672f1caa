/*
 * Collects directory and version details from the role information service, the workspace client
 * and the security center service into seven fixed string entries under the "Directory
 * Information" category. Each value is read when GetInsightsAsync runs, so the result reflects the
 * session state at that moment and nothing is kept between calls.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Application.Services;

internal class DirectoryInsightProvider : IInsightProvider
{
    private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;
    private readonly ISecurityCenterService _securityCenterService;
    private readonly IRoleInformationService _roleInformationService;

    public string Category => "Directory Information";

    public DirectoryInsightProvider(
        IWorkspaceSecurityCenterClient workspaceSecurityCenterClient,
        ISecurityCenterService securityCenterService,
        IRoleInformationService roleInformationService)
    {
        _securityCenterService = securityCenterService;
        _workspaceSecurityCenterClient = workspaceSecurityCenterClient;
        _roleInformationService = roleInformationService;
    }

    public Task<IReadOnlyDictionary<string, string>> GetInsightsAsync()
    {
        // A missing value is replaced by a readable "... not found" text so these four keys still
        // carry something useful. The directory also counts as missing when it is empty, while the
        // three versions are only checked for null.
        string directory = string.IsNullOrEmpty(_roleInformationService.Directory) ? "Directory not found" : _roleInformationService.Directory;
        string scVersion = _roleInformationService.SecurityCenterVersion == null ? "SecurityCenterVersion not found" : _roleInformationService.SecurityCenterVersion.ToString();
        string rsVersion = _roleInformationService.RestVersion == null ? "RestVersion not found" : _roleInformationService.RestVersion.ToString();
        string mVersion = _workspaceSecurityCenterClient.MobileVersion == null ? "MobileVersion not found" : _workspaceSecurityCenterClient.MobileVersion.ToString();

        var directoryInformation = new Dictionary<string, string>
        {
            {"Directory", directory},
            {"SecurityCenterVersion", scVersion},
            {"RestVersion", rsVersion},
            {"MobileVersion", mVersion},
            {"PreventRedirection", _workspaceSecurityCenterClient.PreventRedirection.ToString()},
            {"IsLoggedOn", _securityCenterService.IsLoggedOn.ToString()},
            {"InboxSizePerUser", _workspaceSecurityCenterClient.InboxSizePerUser.ToString()},
        };

        return Task.FromResult<IReadOnlyDictionary<string, string>>(directoryInformation);
    }
}
