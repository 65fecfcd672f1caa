/*
 * Collects the privileges the LPR drawer needs for its items. The only thing the context adds to
 * DrawerContextBase is this method, which adds a request with the LPR unit privilege set for each
 * LPR unit entity and a request with the patroller privilege set for each patroller entity, all
 * into a single EntitiesPrivileges result.
 */
using System.Collections.Generic;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interface;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace;
using Lantedor.Workspace.SecurityCenterClient;

namespace Lantedor.Mobile.AutoVu.Components.Widgets
{
    public sealed class LprUnitDrawerContext : DrawerContextBase
    {
        public LprUnitDrawerContext(IWorkspace workspace, IWorkspaceSecurityCenterClient workspaceSecurityCenterClient, IWidgetViewContext context, IResourcesProviderService resourcesProviderService, IThreadService threadService)
            : base(workspace, workspaceSecurityCenterClient, context, resourcesProviderService, threadService)
        {
        }

        public override IEntitiesPrivileges GetMainEntitiesPrivileges(IList<object> items)
        {
            var result = new EntitiesPrivileges();

            foreach (var item in items)
            {
                // The LPR unit test comes first, so an item implementing both interfaces is
                // requested only with LPR unit privileges. Items of other types are skipped, and
                // an empty list yields an empty result.
                if (item is ILprUnitEntity lprUnitEntity)
                {
                    result.AddRequest(lprUnitEntity, PrivilegeHelper.LprUnitPrivileges);
                }
                else if (item is IPatrollerEntity patrollerEntity)
                {
                    result.AddRequest(patrollerEntity, PrivilegeHelper.PatrollerPrivileges);
                }
            }

            return result;
        }
    }
}
