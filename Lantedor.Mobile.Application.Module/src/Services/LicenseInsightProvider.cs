/*
 * Reports the workspace client's license details as seven named string values under the "License"
 * category, returned in an already-completed task.
 */
using Lantedor.Mobile.Interfaces.Services;

namespace Lantedor.Mobile.Application.Services;

internal class LicenseInsightProvider : IInsightProvider
{
    private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;

    public LicenseInsightProvider(IWorkspaceSecurityCenterClient workspaceSecurityCenterClient)
    {
        _workspaceSecurityCenterClient = workspaceSecurityCenterClient;
    }

    public string Category
    {
        get => "License";
    }

    public Task<IReadOnlyDictionary<string, string>> GetInsightsAsync()
    {
        Dictionary<string, string> result = [];

        // Read once, so every entry comes from the same object, which may be null.
        var licensingDetail = _workspaceSecurityCenterClient.LicenseDetails;

        // If no details exist, the null-conditional chain skips ToString, so each key is still
        // added, with a null value.
        result.Add("AccessControl", licensingDetail?.AccessControlEnabled.ToString());
        result.Add("AutoVu", licensingDetail?.AutoVuEnabled.ToString());
        result.Add("PackageName", licensingDetail?.PackageName);
        result.Add("PlanManager", licensingDetail?.PlanManagerBasic.ToString());
        result.Add("SystemId", licensingDetail?.SystemId);
        result.Add("Video", licensingDetail?.VideoEnabled.ToString());
        result.Add("MissionControl", licensingDetail?.MissionControlEnabled.ToString());

        return Task.FromResult<IReadOnlyDictionary<string, string>>(result);
    }
}
