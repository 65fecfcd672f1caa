namespace Lantedor.Mobile.Correlation.Components.Widgets;

using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Workspace;

/// <summary>
/// The DrawerContext responsible for the automation drawer element.
/// </summary>
internal sealed class AutomationDrawerContext : DrawerContextBase
{
    /// <summary>
    /// Initializes a new instance of <see cref="AutomationDrawerContext"/> class.
    /// </summary>
    public AutomationDrawerContext(IWorkspace? workspace, IWorkspaceSecurityCenterClient? workspaceSecurityCenterClient, IWidgetViewContext context, IResourcesProviderService resourcesProviderService, IThreadService threadService) : base(workspace, workspaceSecurityCenterClient, context, resourcesProviderService, threadService)
    {
    }

    /// <inheritdoc />
    public override IEntitiesPrivileges GetMainEntitiesPrivileges(IList<object> items)
    {
        // The drawer demands no privileges whatever items are passed in, so it always opens
        // regardless of the user's rights.
        return new EntitiesPrivileges() { RequireNoPrivileges = true };
    }
}
