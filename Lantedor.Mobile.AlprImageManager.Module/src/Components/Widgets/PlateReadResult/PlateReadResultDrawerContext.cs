using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Workspace;

namespace Lantedor.Mobile.AlprImageManager.Components.Widgets.PlateReadResult
{
    /// <summary>
    /// Represents a list widget drawer context.
    /// </summary>
    public sealed class PlateReadResultDrawerContext : DrawerContextBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PlateReadResultDrawerContext" /> class.
        /// </summary>
        /// <param name="workspace">
        /// A <see cref="IWorkspace" /> instance.
        /// </param>
        /// <param name="workspaceSecurityCenterClient">
        /// An <see cref="IWorkspaceSecurityCenterClient" /> instance.
        /// </param>
        /// <param name="context">
        /// A <see cref="IWidgetViewContext" /> instance.
        /// </param>
        /// <param name="resourcesProviderService">
        /// A <see cref="IResourcesProviderService" /> instance.
        /// </param>
        /// <param name="threadService">
        /// A <see cref="IThreadService" /> instance.
        /// </param>
        public PlateReadResultDrawerContext(IWorkspace workspace, IWorkspaceSecurityCenterClient workspaceSecurityCenterClient, IWidgetViewContext context, IResourcesProviderService resourcesProviderService, IThreadService threadService)
            : base(workspace, workspaceSecurityCenterClient, context, resourcesProviderService, threadService)
        {
        }

        /// <inheritdoc />
        public override Task<IList<object>> GetMainEntitiesAsync(IList<object> entities)
        {
            // The entities are passed through unchanged, and the same list instance is returned.
            return Task.FromResult(entities);
        }

        /// <inheritdoc />
        public override IEntitiesPrivileges GetMainEntitiesPrivileges(IList<object> items)
        {
            // The result drawer requires no privileges, so its content is shown to any signed-in
            // user.
            return new EntitiesPrivileges
            {
                RequireNoPrivileges = true,
            };
        }
    }
}
