/*
 * Builds the widget that shows the entities associated with a single map polygon. IsSupported
 * decides whether the widget applies: there must be exactly one managed item, it must be a
 * polygon, and it must have more than one associated entity. That count is the polygon's own
 * entity plus its area links, resolved through the entity cache. When the widget applies,
 * CreateDrawerContextAsync makes an initialized MultipleEntitiesDrawerContext and CreateViewModel
 * makes a MultipleEntitiesWidgetViewModel. EntityCacheFields asks the cache to load the Link field
 * of Areas, which is the field the link checks below read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Mobile.Maps.Components.Widgets.ViewModels;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.Components.Widgets;

namespace Lantedor.Mobile.Maps.Components.Widgets
{
    public sealed class MultipleEntitiesWidgetBuilder : WidgetBuilderBase
    {
        public MultipleEntitiesWidgetBuilder(IContainerProvider container) : base(container, 10) { }

        public override Guid UniqueId => new Guid("73263AA0-3136-4E6D-BD03-9757F471558D");

        public override Dictionary<string, FieldList> EntityCacheFields => new Dictionary<string, FieldList>()
        {
            { "Areas", new FieldList(nameof(IAreaEntity.Link))}
        };

        public override async Task<IDrawerContext> CreateDrawerContextAsync(IWidgetViewContext context, IEntityCacheTask entityCache = null)
        {
            var drawerContext = new MultipleEntitiesDrawerContext(Workspace, WorkspaceSecurityCenterClient, context, ResourcesProviderService, ThreadService);
            // Initialization is awaited before returning, so the caller always receives a context
            // that is ready to use.
            await drawerContext.InitializeAsync(Workspace, context, entityCache);
            return drawerContext;
        }

        public override IWidgetViewModel CreateViewModel(IWidgetViewContext context) => InstanciateViewModel<MultipleEntitiesWidgetViewModel>(context);
        public override Task<IList<Type>> GetSupportedTypes(IWidgetViewContext context)
        {
            var supportedTypes = new List<Type>
            {
                typeof(IPolygonMapObject)
            };

            return Task.FromResult<IList<Type>>(supportedTypes);
        }

        public override async Task<bool> IsSupported(IWidgetViewContext context)
        {
            var isSupported = false;
            var entities = context.ManagedItems;

            // Any count other than one, including zero, leaves the result false, so selecting
            // several items never shows this widget.
            if (entities.Count() == 1)
            {
                var firstEntity = entities.First();

                if (!(firstEntity is IPolygonMapObject polygonMapObject))
                    return isSupported;

                isSupported = await IsPolygonMapObjectWithMultipleAssociatedEntities(polygonMapObject, context);
            }

            return isSupported;
        }

        private async Task<bool> IsPolygonMapObjectWithMultipleAssociatedEntities(IPolygonMapObject polygonMapObject, IWidgetViewContext context)
        {
            var associatedEntitiesCount = 0;

            if (PolygonMapObjectHasValidIdentity(polygonMapObject))
                associatedEntitiesCount++;

            associatedEntitiesCount += await PolygonMapObjectValidLinksNumber(polygonMapObject, context);

            // Example: a polygon whose area entity has a non-empty Link counts 1, and one valid
            // link adds 1, for a total of 2, so it is supported. The entity alone, or a single
            // link alone, totals 1 and is not.
            return associatedEntitiesCount > 1;
        }

        private bool PolygonMapObjectHasValidIdentity(IPolygonMapObject polygonMapObject)
        {
            // The polygon counts as having an identity only when it wraps an entity. For an area
            // entity it also needs a non-empty Link, so an area that links to nothing is not
            // counted.
            if (polygonMapObject is not IEntityMapObject entityMapObject) return false;

            var entity = entityMapObject.Entity;

            if (entity is IAreaEntity areaEntity)
                return areaEntity.Link != Guid.Empty;

            return entity != null;
        }

        private async Task<int> PolygonMapObjectValidLinksNumber(IPolygonMapObject polygonMapObject,
            IWidgetViewContext context)
        {
            var validLinksCount = 0;

            if (polygonMapObject.Links == null)
                return validLinksCount;

            foreach (var link in polygonMapObject.Links)
            {
                // Each link is resolved one at a time as an area through the context's entity
                // cache. Links that resolve to null, or to an area whose Link is empty, add
                // nothing to the count.
                var linkEntity = await context.EntityCache.GetEntityAsync<IAreaEntity>(link, true);

                if (linkEntity != null && linkEntity.Link != Guid.Empty)
                    validLinksCount++;
            }

            return validLinksCount;
        }
    }
}
