/*
 * Drawer context for datum widgets: from the items under a selection it keeps only those
 * implementing IDatumMapObject as the drawer's main entities, and it asks for no privileges to
 * show them. DatumWidgetBuilder creates it and initializes it.
 */
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Correlation.Maps;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace;

namespace Lantedor.Mobile.Correlation.Components.Widgets;

public sealed class DatumDrawerContext : DrawerContextBase
{
    public DatumDrawerContext(IWorkspace workspace, IWorkspaceSecurityCenterClient workspaceSecurityCenterClient, IWidgetViewContext context, IResourcesProviderService resourcesProviderService, IThreadService threadService) : base(workspace, workspaceSecurityCenterClient, context, resourcesProviderService, threadService)
    {
    }

    public override Task<IList<object>?> GetMainEntitiesAsync(IList<object>? items)
    {
        // Null or empty input yields null rather than an empty list. Non-empty input that holds no
        // datum object yields an empty list.
        if (items == null || !items.Any())
        {
            return Task.FromResult<IList<object>?>(null);
        }

        var datums = new List<object>();

        foreach (var item in items)
        {
            if (item is IDatumMapObject)
            {
                datums.Add(item);
            }
        }

        return Task.FromResult<IList<object>?>(datums);
    }

    /// <summary>
    /// Each call returns a new EntitiesPrivileges with RequireNoPrivileges set, whatever the items
    /// are.
    /// </summary>
    public override IEntitiesPrivileges GetMainEntitiesPrivileges(IList<object>? items) => new EntitiesPrivileges { RequireNoPrivileges = true };

}
