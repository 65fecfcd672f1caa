/*
 * View model for the multiple-entities widget. SetManagedItem fills Identity from the polygon's
 * own entity and Links from its linked areas, then sets the header to the total count. Each row
 * carries a command that calls OnCommandSelectItemExecutedAsync with that row's entity id.
 * Selecting an area opens the map page for the area's link, while selecting any other entity
 * raises a navigation request through the base class. Errors during selection are logged and not
 * rethrown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Controls;
using Lantedor.Mobile.Windows.Controls.Converters;
using Lantedor.Mobile.Windows.Controls.Widgets.ViewModels;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Maps.Components.Widgets.ViewModels
{
    public sealed class MultipleEntitiesWidgetViewModel : WidgetViewModel
    {
        private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;
        private readonly INavigationService _navigationService;

        /// <summary>
        /// One shared converter produces each row's icon as a string.
        /// </summary>
        private readonly EntityToIconConverter _entityToIconConverter = new();

        private ActionableDataItem _identity;
        public ActionableDataItem Identity
        {
            get => _identity;
            set => SetProperty(ref _identity, value);
        }

        private bool _hasIdentity;
        public bool HasIdentity
        {
            get => _hasIdentity;
            set => SetProperty(ref _hasIdentity, value);
        }

        /// <summary>
        /// GetSecondaryEntities fills this with one row per linked area whose Link is not empty.
        /// </summary>
        private ObservableCollection<ActionableDataItem> _links = new();
        public ObservableCollection<ActionableDataItem> Links
        {
            get => _links;
            set => SetProperty(ref _links, value);
        }

        public MultipleEntitiesWidgetViewModel(
            IWorkspaceSecurityCenterClient workspaceSecurityCenterClient,
            IPageDialogService pageDialogService,
            IExternalModuleActionService<DrawerContext> externalModuleActionService,
            INavigationService navigationService,
            ILogger<MultipleEntitiesWidgetViewModel> logger,
            ICommandBuilder commandBuilder)
            : base(workspaceSecurityCenterClient, pageDialogService, externalModuleActionService, logger, commandBuilder)
        {
            _workspaceSecurityCenterClient = workspaceSecurityCenterClient;
            _navigationService = navigationService;
        }

        public override async Task SetManagedItem(object managedItem, IEntitiesPrivileges entitiesPrivileges)
        {
            // Items that are not both an entity map object and a polygon skip the rows and header,
            // but still reach the base call below.
            if (managedItem is IEntityMapObject entityMapObject && managedItem is IPolygonMapObject polygonEntity)
            {
                HasIdentity = GetMainEntity(entityMapObject);

                await GetSecondaryEntities(polygonEntity);

                // Example: an identity plus two link rows gives a header of the STR_ENTITIES text
                // followed by (3).
                var entitiesNum = HasIdentity ? Links.Count + 1 : Links.Count;

                Header = $"{ResourcesProvider.GetString("STR_ENTITIES", false)} ({entitiesNum})";
            }

            await base.SetManagedItem(managedItem, entitiesPrivileges);
        }

        public async Task OnCommandSelectItemExecutedAsync(Guid? navigationRowItemLink)
        {
            // A row without an id does nothing.
            if (navigationRowItemLink == null)
            {
                return;
            }

            try
            {
                var entity = await _workspaceSecurityCenterClient.GetEntityAsync<IEntity>(navigationRowItemLink.Value);

                // An area navigates to the map it links to, and every other entity goes through
                // OnNavigationRequested. A null result matches neither case, so nothing happens.
                switch (entity)
                {
                    case IAreaEntity areaEntity:
                        await RedirectToMap(areaEntity);
                        break;
                    case IEntity otherType:
                        OnNavigationRequested(new List<object> { entity });
                        break;
                }

            }
            catch (Exception e)
            {
                Logger.LogError(e, "Error trying to navigate from MultipleEntitiesDrawer");
            }
        }

        /// <summary>
        /// Sets Identity and returns true only when the map object wraps an entity. Otherwise it
        /// returns false and Identity keeps its previous value.
        /// </summary>
        private bool GetMainEntity(IEntityMapObject entityMapObject)
        {
            var mainEntity = entityMapObject.Entity;

            if (mainEntity == null)
            {
                return false;
            }

            Identity = CreateNavigationRowDataItem(mainEntity);

            return true;
        }

        private async Task GetSecondaryEntities(IPolygonMapObject polygonMapObject)
        {
            // All linked areas are fetched in one call through the security center client, not
            // through the entity cache.
            var links = await _workspaceSecurityCenterClient
                .GetEntitiesAsync<IAreaEntity>(polygonMapObject.Links);

            foreach (var linkEntity in links)
            {
                // Areas with an empty Link are skipped, which matches how the builder counts valid
                // links.
                if (linkEntity.Link != Guid.Empty)
                {
                    var linkWrapper = CreateNavigationRowDataItem(linkEntity);
                    Links.Add(linkWrapper);
                }
            }
        }

        private ActionableDataItem CreateNavigationRowDataItem<TEntityType>(TEntityType entity) where TEntityType : class, IEntity
        {
            var icon = _entityToIconConverter.Convert(entity, typeof(string), null, System.Globalization.CultureInfo.InvariantCulture);
            var identity = new ActionableDataItem(entity.Name)
            {
                Icon = (string)icon,
                Command = CreateCommand(() => OnCommandSelectItemExecutedAsync(entity.Id))
            };
            return identity;
        }

        private async Task RedirectToMap(IAreaEntity areaEntity)
        {
            // The map page opens only if the area's Link is non-empty and resolves to an entity.
            // The fetch runs before the empty check, so it is made even for an empty Link.
            var linkEntity = await _workspaceSecurityCenterClient.GetEntityAsync<IEntity>(areaEntity.Link);

            if (linkEntity == null || areaEntity.Link == Guid.Empty)
            {
                return;
            }

            var pageParameters = new MapParameters
            {
                MapId = areaEntity.Link
            };

            await _navigationService.NavigateAsync(Lantedor.Mobile.Interfaces.Pages.Map.Id, pageParameters);
        }
    }
}
