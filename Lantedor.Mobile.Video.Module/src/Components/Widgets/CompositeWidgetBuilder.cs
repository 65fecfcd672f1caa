/*
 * Decides whether the composite video widget applies to a selection, and builds its drawer context
 * and view model. IsSupported and GetSupportedTypes both need the mobile video feature. They group
 * the managed items by runtime type and look only at the first item of each group, handling
 * entities, entity map objects and VideoWidgetData. CreateDrawerContextAsync creates a
 * CompositeDrawerContext, which asks the other, non-composite builders for sub-contexts, and
 * initializes it before returning it.
 */
#nullable enable
namespace Lantedor.Mobile.Video.Components.Widgets;

using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Interface.Configuration;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Video.Components.Widgets.ViewModels;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.Components.Widgets;

/// <summary>
/// Widget builder for video widget.
/// </summary>
public sealed class CompositeWidgetBuilder : WidgetBuilderBase, IMultipleItemsWidgetBuilder
{
    /// <inheritdoc/>
    public override Guid UniqueId { get; } = WidgetBuildersId.Composite;

    /// <inheritdoc/>
    public List<Type> ManagedMultipleItemsTypes => new()
    {
        typeof(ICameraEntity),
        typeof(VideoWidgetData),
        typeof(ITileLayoutEntity),
        typeof(ISequenceEntity)
    };

    /// <summary>
    /// Initializes a new instance of the <see cref="CompositeWidgetBuilder"/> class.
    /// </summary>
    /// <param name="container">The container instance.</param>
    public CompositeWidgetBuilder(IContainerProvider container)
        : base(container, 0)
    {
    }

    /// <inheritdoc/>
    public override async Task<IDrawerContext> CreateDrawerContextAsync(IWidgetViewContext context, IEntityCacheTask? entityCache = null)
    {
        CompositeDrawerContext drawerContext = new(this.Workspace, this.WorkspaceSecurityCenterClient, context, this.ResourcesProviderService, this.ThreadService);
        // The boolean from InitializeAsync is not checked, so the context is returned even when it
        // holds no sub-contexts.
        await drawerContext.InitializeAsync(this.Workspace, context, entityCache);
        return drawerContext;
    }

    /// <inheritdoc/>
    public override IWidgetViewModel CreateViewModel(IWidgetViewContext context) => this.InstanciateViewModel<VideoWidgetViewModel>(context);

    /// <inheritdoc/>
    public override async Task<bool> IsSupported(IWidgetViewContext context)
    {
        if (!this.RoleFeatureService.IsEnabled(KnownFeatures.MobileVideoId))
        {
            return false;
        }

        // Grouping by runtime type means one item per concrete class decides for its group: three
        // cameras of one class and one sequence give two groups, and only the first camera is
        // checked.
        IEnumerable<IGrouping<Type, object>> typeGroups = context.ManagedItems.GroupBy(item => item.GetType());

        foreach (IGrouping<Type, object> group in typeGroups)
        {
            // An item matching none of the cases falls through the switch and does not make the
            // result false.
            switch (group.FirstOrDefault())
            {
                case IEntity entity:
                    {
                        // Entity types are compared as exact strings; any type other than these
                        // three rejects the whole selection.
                        if (entity.EntityType != "Cameras" &&
                            entity.EntityType != "TileLayouts" &&
                            entity.EntityType != "Sequences")
                        {
                            return false;
                        }

                        continue;
                    }

                case IEntityMapObject mapObject:
                    {
                        // A map object with no attached entity is rejected before any cache
                        // lookup.
                        if (mapObject.Entity is null ||
                            (mapObject.Entity.EntityType != "Cameras" &&
                            mapObject.Entity.EntityType != "TileLayouts" &&
                            mapObject.Entity.EntityType != "Sequences"))
                        {
                            return false;
                        }

                        try
                        {
                            // The cache lookup by id checks the type again. A null result is
                            // accepted, and a failed lookup is only traced, so the group still
                            // counts as supported.
                            IEntity? mapObjectEntity = await context.EntityCache.GetEntityAsync<IEntity>(mapObject.EntityId);
                            if (mapObjectEntity != null && mapObjectEntity.EntityType != "Cameras" &&
                            mapObjectEntity.EntityType != "TileLayouts" &&
                            mapObjectEntity.EntityType != "Sequences")
                            {
                                return false;
                            }
                        }
                        catch (Exception ex)
                        {
                            Application.Current.Trace("Debug", $"Error while retrieving camera {mapObject.EntityId}", ex, this);
                        }

                        continue;
                    }

                case VideoWidgetData widgetData:
                    {
                        continue;
                    }
            }
        }

        // Reached when every group passed or matched no case, which includes an empty
        // ManagedItems.
        return true;
    }

    /// <inheritdoc/>
    public override async Task<IList<Type>?> GetSupportedTypes(IWidgetViewContext context)
    {
        List<Type> result = new();

        // With the feature off the result is null, not an empty list.
        if (!this.RoleFeatureService.IsEnabled(KnownFeatures.MobileVideoId))
        {
            return null;
        }

        IEnumerable<IGrouping<Type, object>> typeGroups = context.ManagedItems.GroupBy(item => item.GetType());

        foreach (IGrouping<Type, object> group in typeGroups)
        {
            object? item = group.FirstOrDefault();
            switch (item)
            {
                case IEntity entity:
                {
                    if (entity.EntityType == "Cameras" ||
                        entity.EntityType == "TileLayouts" ||
                        entity.EntityType == "Sequences")
                    {
                        // The concrete runtime type of the entity is added, not the ICameraEntity
                        // or ISequenceEntity interface.
                        result.Add(entity.GetType());
                    }

                    continue;
                }

                case IEntityMapObject mapObject:
                {
                    if (mapObject.Entity is { } entityEntityId &&
                        (entityEntityId.EntityType == "Cameras" ||
                        entityEntityId.EntityType == "TileLayouts" ||
                        entityEntityId.EntityType == "Sequences"))
                    {
                        // The map object's own type is added here, and may be added a second time
                        // below, so the list can hold duplicates.
                        result.Add(item.GetType());
                    }

                    try
                    {
                        IEntity? mapObjectEntity = await context.EntityCache.GetEntityAsync<IEntity>(mapObject.EntityId);
                        // Unlike the first check, a null cache result adds the type. For a map
                        // object whose attached entity and cached entity are both cameras, its
                        // type is added twice.
                        if (mapObjectEntity is null || mapObjectEntity.EntityType == "Cameras" ||
                            mapObjectEntity.EntityType == "TileLayouts" ||
                            mapObjectEntity.EntityType == "Sequences")
                        {
                            result.Add(item.GetType());
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed lookup is traced and the group is skipped, so any type added
                        // above stays in the result.
                        Application.Current.Trace("Debug", $"Error while retrieving camera {mapObject.EntityId}", ex, this);
                    }

                    continue;
                }

                case VideoWidgetData widgetData:
                {
                    // VideoWidgetData is always supported and needs no lookup.
                    result.Add(item.GetType());
                    continue;
                }
            }
        }

        return result;
    }
}
