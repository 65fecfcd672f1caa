/*
 * Turns selected items into intrusion output wrappers that carry the behaviours an output can be
 * triggered with, and builds privilege requests for selected outputs. GetMainEntitiesAsync reloads
 * each output from the entity cache, whether it was selected as a map object or as an entity. It
 * then attaches behaviours, taking them from the map object when it has them and otherwise from
 * GetOutputBehaviorsAsync, which asks the server for every OutputBehaviors entity.
 * GetMainEntitiesPrivileges works separately, adding a request only for items that are output
 * device entities.
 */
using Lantedor.Mobile.Core.Helpers;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.IntrusionDetection.Maps;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Queries;
using Lantedor.Workspace;
using Lantedor.Workspace.RestWrappers.Entities;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using Lantedor.Mobile.IntrusionDetection.Components.Widgets.ViewModel;

namespace Lantedor.Mobile.IntrusionDetection.Components.Widgets;

public sealed class OutputDrawerContext : DrawerContextBase
{
    public OutputDrawerContext(IWorkspace workspace, IWorkspaceSecurityCenterClient workspaceSecurityCenterClient,
        IWidgetViewContext context, IResourcesProviderService resourcesProviderService, IThreadService threadService) : base(workspace,
        workspaceSecurityCenterClient, context, resourcesProviderService, threadService)
    {
    }

    /// <summary>
    /// A null or empty list gives null rather than an empty list; items of other types are dropped,
    /// so three items holding a map object, an output entity and a camera yield two wrappers.
    /// </summary>
    public override async Task<IList<object>> GetMainEntitiesAsync(IList<object> items)
    {
        if (items == null || !items.Any())
            return null;

        var result = new List<object>();
        foreach (var item in items)
        {
            IntrusionOutputDeviceEntityWrapper output = null;
            switch (item)
            {
                // Map objects keep their behaviors on the wrapper; plain entities get every
                // behavior of the system.
                case IDeviceMapObject mapObject:
                    var entity = await EntityCache.GetEntityAsync<IOutputDeviceEntity>(mapObject.EntityId, true);
                    // The behaviour query runs only when the map object carries no behaviours,
                    // because the null-coalescing operator evaluates its right side lazily.
                    output = new IntrusionOutputDeviceEntityWrapper(entity, mapObject.Behaviors ?? await GetOutputBehaviorsAsync());
                    break;

                case IOutputDeviceEntity outputDeviceEntity:
                    entity = await EntityCache.GetEntityAsync<IOutputDeviceEntity>(outputDeviceEntity.Id, true);
                    // Each plain output entity triggers its own server query, so N such items
                    // cause N identical behaviour fetches.
                    output = new IntrusionOutputDeviceEntityWrapper(entity, await GetOutputBehaviorsAsync());
                    break;
            }

            if (output != null)
            {
                result.Add(output);
            }
        }

        return result;
    }

    /// <summary>
    /// Output behaviours are entities of their own, and an output can be triggered with any of
    /// them; an output opened without its map object gets them all from the server.
    /// </summary>
    private async Task<IEnumerable<OutputBehavior>> GetOutputBehaviorsAsync()
    {
        var query = new EntityQuery();
        query.EntityTypes.Add("OutputBehaviors");
        var behaviors = await WorkspaceSecurityCenterClient.GetEntitiesAsync<IEntity>(query);
        // A null response leaves the behaviours null; otherwise ToList runs the projection once,
        // so the wrapper receives a materialized list.
        return behaviors?.Select(behavior => new OutputBehavior { OutputBehaviorId = behavior.Id, Name = behavior.Name }).ToList();
    }

    public override IEntitiesPrivileges GetMainEntitiesPrivileges(IList<object> items)
    {
        var privileges = new EntitiesPrivileges();

        // The list must not be null; items that are not output device entities add no request, so
        // a list without any gives an empty privileges object.
        foreach (var item in items)
        {
            if (item is IOutputDeviceEntity output)
                privileges.AddRequest(output, Lantedor.Workspace.SecurityCenterClient.PrivilegeHelper.IntrusionOutputDevicePrivileges);
        }

        return privileges;
    }
}
