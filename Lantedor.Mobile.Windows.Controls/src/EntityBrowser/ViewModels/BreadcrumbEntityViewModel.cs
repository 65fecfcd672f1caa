/*
 * Keeps a breadcrumb trail for browsing entities, with a root item labelled by the role's
 * directory friendly name or by the name of the system configuration entity. NavigateTo can
 * rebuild the trail from the entity's chain of parent areas and then adds the entity as the
 * selected item.
 */
using Lantedor.Client.Enums;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Mobile.UI;
using Lantedor.Mobile.Windows.Controls.Controls.ViewModels;
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace;
using Lantedor.Workspace.Data;
using System.Collections.Specialized;

namespace Lantedor.Mobile.Windows.Controls.EntityBrowser.ViewModels
{
    public class BreadcrumbEntityViewModel : BreadcrumbViewModel
    {
        private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;
        private readonly IRoleAdvancedSettingsService _roleAdvancedSettingsService;
        public BreadcrumbEntityViewModel(IWorkspaceSecurityCenterClient workspaceSecurityCenterClient, IRoleAdvancedSettingsService roleAdvancedSettingsService, ICommandBuilder commandBuilder) : base(commandBuilder)
        {
            _workspaceSecurityCenterClient = workspaceSecurityCenterClient;
            _roleAdvancedSettingsService = roleAdvancedSettingsService;
            RootImage = Icons.Home.GetIcon(true);
        }

        private readonly Guid _rootEntityId = Guids.SystemConfiguration;

        public async override Task OnNavigatedTo(NavigationParameters parameters)
        {
            await base.OnNavigatedTo(parameters);

            // When navigating back the root name is not looked up again, so the earlier value
            // stays.
            if (parameters.IsNavigatingBack)
                return;

            // A role-level friendly name takes priority; the entity is fetched only when none is
            // set, and a null result leaves RootName unchanged.
            if (_roleAdvancedSettingsService.TryGetValue(AdvancedSettingDefinitions.DirectoryFriendlyName.Name, out string friendlyName))
            {
                RootName = friendlyName;
            }
            else
            {
                var dir = await _workspaceSecurityCenterClient.GetEntityAsync<IEntity>(_rootEntityId, nameof(IEntity.Name));
                if (dir != null)
                {
                    RootName = dir.Name;
                }
            }
        }

        public async Task NavigateTo(IEntity entity, bool getParents)
        {
            if (entity is null)
                return;

            if (getParents)
            {
                // With getParents the trail is cleared and rebuilt; without it the entity is just
                // appended to the existing trail.
                BreadcrumbItems.Clear();

                var recursiveParents = await entity.GetRecursiveParentAreaAsync();
                if (recursiveParents != null)
                {
                    if (recursiveParents.Any())
                    {
                        // GetParents returns null for an empty collection, but the Any() check
                        // above makes sure that never reaches Select.
                        BreadcrumbItems.AddRange(GetParents(recursiveParents.ToList()).Select(x => new BreadcrumbItem(x.Id, x.Name)), NotifyCollectionChangedAction.Add);
                    }
                }
            }

            var itemSelected = new BreadcrumbItem(entity.Id, entity.Name, true);

            AddBreadcrumbItem(itemSelected);

            OnSelectBreadcrumbItem.Invoke(itemSelected);
        }

        /// <summary>
        /// For example, if the first returned node A has parent B, and B's parent is the
        /// SystemConfigurations node, Parent collects [A, B] and the list is reversed to [B, A],
        /// giving a trail B, A, entity.
        /// </summary>
        private IEnumerable<IEntityNode> GetParents(IReadOnlyCollection<IEntityNode> recursiveParents)
        {
            if (recursiveParents is null || !recursiveParents.Any())
                return null;

            List<IEntityNode> parentNames = new();
            Parent(recursiveParents.First(), ref parentNames);

            if (parentNames.Any())
                parentNames.Reverse();

            return parentNames;
        }

        private void Parent(IEntityNode parent, ref List<IEntityNode> parentNames)
        {
            // The walk follows only the first parent area of each node and stops at the
            // SystemConfigurations node or at a node with no parent areas; that last node is not
            // added.
            if (parent.EntityType != "SystemConfigurations" && parent.Areas != null && parent.Areas.Any())
            {
                parentNames.Add(parent);
                Parent(parent.Areas.First(), ref parentNames);
            }
        }
    }
}
