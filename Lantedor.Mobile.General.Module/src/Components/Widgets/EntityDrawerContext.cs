using System.Collections.Generic;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Workspace;

namespace Lantedor.Mobile.General.Components.Widgets;

/// <summary>
/// Drawer of an alarm, a macro or a web page: the entity itself, which needs no privilege to be
/// shown (its widget checks what the user may do with it).
/// </summary>
public sealed class EntityDrawerContext : DrawerContextBase
{
    public EntityDrawerContext(IWorkspace workspace, IWorkspaceSecurityCenterClient workspaceSecurityCenterClient, IWidgetViewContext context,
        IResourcesProviderService resourcesProviderService, IThreadService threadService)
        : base(workspace, workspaceSecurityCenterClient, context, resourcesProviderService, threadService)
    {
    }

    public override IEntitiesPrivileges GetMainEntitiesPrivileges(IList<object> items) => new EntitiesPrivileges { RequireNoPrivileges = true };
}
