/*
 * Builds the drawer content for a tile layout. It resolves the layout from the first managed item
 * through the entity cache and reads the layout's content entities. It then groups that content by
 * runtime type and hands each group to the widget builders. Cameras found by the extractor take
 * precedence. Other entity types are used only when no camera is extracted, and then only one
 * entity of each type. Errors are traced and reported as a failed initialization instead of being
 * thrown.
 */
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Model;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace;
using Lantedor.Workspace.Components.Widgets;
using Microsoft.Maui.Controls;
using System.Diagnostics;
using Lantedor.Workspace.Components.Maps;
using System.Collections;

namespace Lantedor.Mobile.Video.Components.Widgets;

public sealed class TileLayoutDrawerContext(IWorkspace workspace, IWorkspaceSecurityCenterClient workspaceSecurityCenterClient, IWidgetViewContext context, ICameraExtractorService cameraExtractorService, IResourcesProviderService resourcesProviderService, IThreadService threadService)
    : CompositeDrawerContext(workspace, workspaceSecurityCenterClient, context, resourcesProviderService, threadService)
{
    /// <summary>
    /// Used by GetContentGroupsAsync to pull the cameras out of the layout's content entities.
    /// </summary>
    private readonly ICameraExtractorService _cameraExtractorService = cameraExtractorService;

    public override async Task<bool> InitializeAsync(IWorkspace workspace, IWidgetViewContext context, IEntityCacheTask entityCache)
    {
        try
        {
            // Materialized once so every group is offered the same builder list.
            var builders = workspace.Components.Get<IWidgetBuilder>().ToList();

            var layoutGroups = await GetContentGroupsAsync(context.ManagedItems);

            foreach (var layoutGroup in layoutGroups)
            {
                var subContexts = await CreateWidgetGroupContextsAsync(layoutGroup, builders, context, entityCache);
                // A null result is treated like an empty one, so the loop moves on to the next
                // group.
                if (subContexts?.Any() is true)
                {
                    _contexts.AddRange(subContexts);
                    // Only the first group that yields contexts contributes. For example, with
                    // groups for door and alarm entities, if the door group produces contexts the
                    // alarm group is never tried.
                    break;
                }
            }

            // Success means at least one sub-context was collected. Empty content or no usable
            // builder gives false.
            return _contexts.Count > 0;
        }
        catch (Exception ex)
        {
            // Any failure during grouping or context creation ends here, so callers only see
            // false.
            Application.Current.Trace("Error", "error while initializing TileLayoutDrawerContext", ex);
            return false;
        }
    }

    private async Task<IEnumerable<IGrouping<Type, object>>> GetContentGroupsAsync(IEnumerable<object> items)
    {
        List<object> allContent = [];

        var tileLayout = await GetTileLayoutAsync(items);

        if (tileLayout is not null)
        {
            var content = await tileLayout.GetContentAsync();

            if (content is not null)
            {
                var cameraFields = new FieldList();

                cameraFields.AddProperty(typeof(ICameraEntity), nameof(ICameraEntity.CameraSubType));

                // The layout's content entity references are resolved to full entities through the
                // cache before camera extraction.
                var subEntities = await EntityCache.GetEntitiesAsync<IEntity>(content.Entities);

                if (subEntities is not null)
                {
                    var cameraEntities = await _cameraExtractorService.ExtractCamerasAsync(subEntities);

                    allContent.AddRange(cameraEntities);

                    // Fallback path, taken only when the extractor returned no cameras.
                    if (!cameraEntities.Any())
                    {
                        // Sequences and cameras are left out of the fallback content.
                        var otherEntities = subEntities.Where(entity => entity is not ISequenceEntity && entity is not ICameraEntity).ToList();
                        var otherEntitiesGrouped = otherEntities.GroupBy(entity => entity.GetType());

                        foreach (var group in otherEntitiesGrouped)
                        {
                            // Each group is non-empty, so this keeps exactly the first entity of
                            // each runtime type. Three doors and two alarms become one door and
                            // one alarm.
                            allContent.Add(group.FirstOrDefault());
                        }
                    }
                }
            }
        }

        // Grouping by runtime type produces the groups InitializeAsync walks. When nothing was
        // collected, the result is empty.
        return allContent.GroupBy(content => content.GetType())
                   .Where(group => group.Any());
    }

    private async Task<ITileLayoutEntity> GetTileLayoutAsync(IEnumerable<object> items)
    {
        ITileLayoutEntity tileLayout = null;

        // A null or empty item list means there is no layout to show.
        if (items is null || !items.Any()) return null;

        var firstItem = items.FirstOrDefault();
        if (firstItem is not null)
        {
            // Only the first item is considered. A layout entity is re-read by its Id and a map
            // object by its EntityId, while any other item type leaves the result null.
            switch (firstItem)
            {
                case ITileLayoutEntity entity:
                    tileLayout = await EntityCache.GetEntityAsync<ITileLayoutEntity>(entity.Id);
                    break;
                case IEntityMapObject mapObject:
                    tileLayout = await EntityCache.GetEntityAsync<ITileLayoutEntity>(mapObject.EntityId);
                    break;
            }
        }

        return tileLayout;
    }
}
