using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.Components.Widgets;

namespace Lantedor.Mobile.General.Components.Widgets;

/// <summary>
/// Widget of a single entity of type <typeparamref name="TEntity"/>, or of a map object of that entity type,
/// shown by a <typeparamref name="TViewModel"/> with the common entity drawer.
/// </summary>
public abstract class EntityWidgetBuilderBase<TEntity, TViewModel> : WidgetBuilderBase
    where TEntity : class
    where TViewModel : IWidgetViewModel
{
    protected EntityWidgetBuilderBase(IContainerProvider container) : base(container, 0)
    {
    }

    /// <summary>
    /// The entity type name a map object must have, as the entity cache names it.
    /// </summary>
    protected abstract string EntityType { get; }

    public override async Task<IDrawerContext> CreateDrawerContextAsync(IWidgetViewContext context, IEntityCacheTask entityCache = null)
    {
        var drawerContext = new EntityDrawerContext(Workspace, WorkspaceSecurityCenterClient, context, ResourcesProviderService, ThreadService);
        await drawerContext.InitializeAsync(Workspace, context, entityCache);
        return drawerContext;
    }

    public override IWidgetViewModel CreateViewModel(IWidgetViewContext context) => InstanciateViewModel<TViewModel>(context);

    public override async Task<bool> IsSupported(IWidgetViewContext context)
    {
        if (context.ManagedItems.Count != 1)
        {
            return false;
        }

        return context.ManagedItems.First() switch
        {
            // Read through the drawer's cache, which holds the fields the builders asked for.
            TEntity entity => IsSupportedEntity(await context.EntityCache.GetEntityAsync<IEntity>(((IEntity)entity).Id, true) as TEntity ?? entity),
            IEntityMapObject mapObject => await IsMapObjectOfTypeAsync(context, mapObject, EntityType)
                                          && IsSupportedEntity(mapObject.Entity as TEntity),
            _ => false,
        };
    }

    /// <summary>
    /// Whether the entity (null when a map object holds none of that type) gets the widget; any does unless overridden.
    /// </summary>
    protected virtual bool IsSupportedEntity(TEntity entity) => true;

    public override Task<IList<Type>> GetSupportedTypes(IWidgetViewContext context) =>
        Task.FromResult<IList<Type>>(new List<Type> { typeof(TEntity) });
}
