/*
 * Drawer context for incident widgets: from the items under a selection it keeps only
 * IncidentMapObject instances as main entities, and it requires no privileges to show them.
 * IncidentWidgetBuilder creates it and runs its initialization.
 */
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Correlation.Maps;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Workspace;
using System.Xml.Serialization;

namespace Lantedor.Mobile.Correlation.Components.Widgets;

public sealed class IncidentDrawerContext : DrawerContextBase
{
    public IncidentDrawerContext(IWorkspace workspace, IWorkspaceSecurityCenterClient workspaceSecurityCenterClient, IWidgetViewContext context, IResourcesProviderService resourcesProviderService, IThreadService threadService) : base(workspace, workspaceSecurityCenterClient, context, resourcesProviderService, threadService)
    {
    }

    public override Task<IList<object>?> GetMainEntitiesAsync(IList<object>? items)
    {
        // Null or empty input returns null rather than an empty list. Non-empty input that holds
        // no incident still returns an empty list.
        if (items == null || !items.Any())
        {
            return Task.FromResult<IList<object>?>(null);
        }

        var incidents = new List<object>();

        foreach (var item in items)
        {
            // The test is against the concrete IncidentMapObject class, so items of any other type
            // are dropped.
            if (item is IncidentMapObject)
            {
                incidents.Add(item);
            }
        }

        return Task.FromResult<IList<object>?>(incidents);
    }

    /// <summary>
    /// Each call returns a new EntitiesPrivileges with RequireNoPrivileges set, whatever the items
    /// are.
    /// </summary>
    public override IEntitiesPrivileges GetMainEntitiesPrivileges(IList<object>? items) => new EntitiesPrivileges { RequireNoPrivileges = true };
}
