using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Workspace;

namespace Lantedor.Mobile.AlprImageManager.Components.Widgets.PermitSelection
{
    /// <summary>
    /// Drawer context of the parking permit selection: the selection model is shown as it is and
    /// needs no privilege.
    /// </summary>
    public sealed class PermitSelectionDrawerContext : DrawerContextBase
    {
        public PermitSelectionDrawerContext(IWorkspace workspace, IWorkspaceSecurityCenterClient workspaceSecurityCenterClient, IWidgetViewContext context, IResourcesProviderService resourcesProviderService, IThreadService threadService)
            : base(workspace, workspaceSecurityCenterClient, context, resourcesProviderService, threadService)
        {
        }

        /// <inheritdoc />
        public override Task<IList<object>> GetMainEntitiesAsync(IList<object> entities)
        {
            // The permit selection is no entity, so it is passed through rather than looked up.
            return Task.FromResult(entities);
        }

        /// <inheritdoc />
        public override IEntitiesPrivileges GetMainEntitiesPrivileges(IList<object> items)
        {
            return new EntitiesPrivileges
            {
                RequireNoPrivileges = true,
            };
        }
    }
}
