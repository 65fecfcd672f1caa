/*
 * Supplies the LPR widget. IsSupported decides whether the widget applies to the current
 * selection, CreateDrawerContextAsync builds and initializes an LprUnitDrawerContext from the
 * services exposed by WidgetBuilderBase, and CreateViewModel instantiates LPRUnitWidgetViewModel
 * for the context. The widget applies only when exactly one item is managed and that item is an
 * LPR unit, a patroller, or a map object whose entity type resolves to one of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Interface;
using Lantedor.Mobile.Interface.Configuration;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.Components.Widgets;
using Lantedor.Workspace.SecurityCenterClient;

namespace Lantedor.Mobile.AutoVu.Components.Widgets
{
    public sealed class LprWidgetBuilder : WidgetBuilderBase
    {
        /// <summary>
        /// A fresh Guid is parsed on each read, but its value is fixed, so the builder's identity
        /// stays the same across instances.
        /// </summary>
        public override Guid UniqueId => new Guid("{3ca30c7d-6b06-4e7f-83c8-641b89599492}");

        public LprWidgetBuilder(IContainerProvider container)
            : base(container, 0)
        {
        }

        public override async Task<IDrawerContext> CreateDrawerContextAsync(IWidgetViewContext context, IEntityCacheTask entityCache = null)
        {
            var drawerContext = new LprUnitDrawerContext(Workspace, WorkspaceSecurityCenterClient, context, ResourcesProviderService, ThreadService);
            // The context is returned only after InitializeAsync completes; entityCache may be
            // left null.
            await drawerContext.InitializeAsync(Workspace, context, entityCache);
            return drawerContext;
        }

        public override IWidgetViewModel CreateViewModel(IWidgetViewContext context) => InstanciateViewModel<ViewModels.LPRUnitWidgetViewModel>(context);

        public override async Task<bool> IsSupported(IWidgetViewContext context)
        {
            var entities = context.ManagedItems;
            // Zero or several managed items fall through to false; for example, a selection of two
            // LPR units is not supported.
            if (entities.Count == 1)
            {
                var entity = entities.First();
                switch (entity)
                {
                    case ILprUnitEntity _:
                    case IPatrollerEntity _:
                        return true;

                    case IEntityMapObject mapObject:
                        // Only supported when the entity is a LprUnitEntity or PatrollerEntity
                        var mapObjectEntityType = await GetMapObjectTypeAsync(context, mapObject);
                        // Plain string equality is used, so the type name must match exactly in
                        // case and spelling; any other map object type gives false.
                        return mapObjectEntityType == "LprUnits" || mapObjectEntityType == "Patrollers";
                }
            }
            return false;
        }

        /// <summary>
        /// Returns a new one-item list in an already completed task and does not consult the
        /// context.
        /// </summary>
        public override Task<IList<Type>> GetSupportedTypes(IWidgetViewContext context) =>
            Task.FromResult((IList<Type>)new List<Type> { typeof(ILprUnitEntity) });

    }
}
