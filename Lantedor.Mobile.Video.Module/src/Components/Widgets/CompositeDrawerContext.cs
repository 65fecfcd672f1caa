#nullable enable
namespace Lantedor.Mobile.Video.Components.Widgets;

using System.Diagnostics;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace;
using Lantedor.Workspace.Components.Widgets;

/// <summary>
/// Drawer context for a composite widget.
/// </summary>
public class CompositeDrawerContext : DrawerContextBase
{
    /// <summary>
    /// The list of contexts managed by this composite context.
    /// </summary>
    protected readonly List<IDrawerContext> _contexts = new();

    /// <summary>
    /// Initializes a new instance of the <see cref="CompositeDrawerContext"/> class.
    /// </summary>
    /// <param name="workspace">The workspace instance.</param>
    /// <param name="workspaceSecurityCenterClient">The workspace security center client instance.</param>
    /// <param name="context">The widget view context.</param>
    /// <param name="resourcesProviderService">The resources provider service instance.</param>
    /// <param name="threadService">The thread service instance.</param>
    public CompositeDrawerContext(IWorkspace workspace, IWorkspaceSecurityCenterClient workspaceSecurityCenterClient, IWidgetViewContext context, IResourcesProviderService resourcesProviderService, IThreadService threadService)
        : base(workspace, workspaceSecurityCenterClient, context, resourcesProviderService, threadService)
    {
    }

    /// <summary>
    /// Creates widget group contexts for specific entity type.
    /// </summary>
    /// <param name="group">The group to process.</param>
    /// <param name="builders">The widget builders.</param>
    /// <param name="context">The widget view context.</param>
    /// <param name="entityCache">The entity cache task.</param>
    /// <returns>A task containing the collection of drawer contexts.</returns>
    protected async Task<IEnumerable<IDrawerContext>?> CreateWidgetGroupContextsAsync(IGrouping<Type, object> group, List<IWidgetBuilder> builders, IWidgetViewContext context, IEntityCacheTask entityCache)
    {
        try
        {
            List<IDrawerContext> result = new();

            // A null or empty group yields null rather than an empty list, and InitializeAsync
            // skips null results.
            if (group?.Any() != true)
            {
                return null;
            }

            // Each group gets its own view context holding only items of one runtime type, while
            // sharing the entity cache and page context of the outer context.
            WidgetViewContext groupContext = new(group.ToList(), entityCache, context.PageContext);
            // The composite builder is left out so that it cannot select itself for a group and
            // recurse.
            IEnumerable<IWidgetBuilder> nonCompositeBuilders = builders.Where(builder => builder.UniqueId != WidgetBuildersId.Composite);

            // Builders are tried in the order the workspace returns them, and the first one that
            // supports the group wins.
            foreach (IWidgetBuilder builder in nonCompositeBuilders)
            {
                if (await builder.IsSupported(groupContext))
                {
                    IDrawerContext subContext = await builder.CreateDrawerContextAsync(groupContext);
                    // The sub-context keeps its group's items so the entity getters below can pass
                    // each sub-context only its own items.
                    subContext.SetEntities(groupContext.ManagedItems);
                    result.Add(subContext);
                    // Only one sub-context is made per group, so the result holds zero or one
                    // entry.
                    break;
                }
            }

            return result;
        }
        catch (Exception ex)
        {
            // A failing group is logged and yields null, so the other groups still get their
            // sub-contexts.
            Application.Current.Trace(message: "Error while building widget group contexts", ex: ex);
            return null;
        }
    }

    /// <summary>
    /// Initializes the drawer context asynchronously.
    /// </summary>
    /// <param name="workspace">The workspace.</param>
    /// <param name="context">The context.</param>
    /// <param name="entityCache">The entity cache.</param>
    /// <returns>A task containing the result of the initialization.</returns>
    public override async Task<bool> InitializeAsync(IWorkspace workspace, IWidgetViewContext context, IEntityCacheTask entityCache)
    {
        try
        {
            List<IWidgetBuilder> builders = workspace.Components.Get<IWidgetBuilder>().ToList();
            // Grouping is by concrete runtime type, so two classes implementing the same interface
            // form separate groups, each with its own builder.
            IEnumerable<IGrouping<Type, object>> groups = context.ManagedItems.GroupBy(item => item.GetType());

            foreach (IGrouping<Type, object> group in groups)
            {
                var subContexts = await this.CreateWidgetGroupContextsAsync(group, builders, context, entityCache);
                if (subContexts != null)
                {
                    this._contexts.AddRange(subContexts);
                }
            }

            // Initialization succeeds only if at least one group produced a sub-context.
            return this._contexts.Count > 0;
        }
        catch (Exception ex)
        {
            Application.Current.Trace("Error", "error while initializing CompositeDrawerContext", ex);
        }

        return false;
    }

    /// <summary>
    /// Gets main entities asynchronously.
    /// </summary>
    /// <param name="items">The items.</param>
    /// <returns>A task containing the main entities.</returns>
    public override async Task<IList<object>?> GetMainEntitiesAsync(IList<object> items)
    {
        List<object> result = new();

        foreach (IDrawerContext context in this._contexts)
        {
            // Each sub-context gets its own stored entities, not the items argument.
            IList<object>? entities = await context.GetMainEntitiesAsync(context.Entities);
            if (entities?.Count > 0)
            {
                result.AddRange(entities);
            }
        }

        // Duplicates across sub-contexts are removed by default equality, and first occurrences
        // keep their order.
        return result.Distinct().ToList();
    }

    /// <summary>
    /// Gets main entities privileges.
    /// </summary>
    /// <param name="items">The items.</param>
    /// <returns>The main entities privileges.</returns>
    public override IEntitiesPrivileges GetMainEntitiesPrivileges(IList<object> items)
    {
        var result = new EntitiesPrivileges();
        var requireNoPrivilege = true;

        foreach (IDrawerContext context in this._contexts)
        {
            // Unlike the entity getters, every sub-context here receives the full items list.
            var entitiesPrivileges = context.GetMainEntitiesPrivileges(items);

            entitiesPrivileges?.PrivilegeData?.ForEach(result.PrivilegeData.Add);
            // The result requires no privileges only if every sub-context says so, and a null
            // answer counts as requiring none. For example, sub-contexts answering true, null and
            // false give false.
            requireNoPrivilege &= entitiesPrivileges?.RequireNoPrivileges ?? true;
        }

        result.RequireNoPrivileges = requireNoPrivilege;
        return result;
    }

    /// <summary>
    /// Gets secondary entities asynchronously.
    /// </summary>
    /// <param name="items">The items.</param>
    /// <returns>A task containing the secondary entities.</returns>
    public override async Task<IList<object>?> GetSecondaryEntitiesAsync(IList<object> items)
    {
        List<object> result = new();

        foreach (IDrawerContext context in this._contexts)
        {
            IList<object>? entities = await context.GetSecondaryEntitiesAsync(context.Entities);
            if (entities?.Count > 0)
            {
                result.AddRange(entities);
            }
        }

        return result.Distinct().ToList();
    }

    /// <summary>
    /// Gets secondary entities privileges.
    /// </summary>
    /// <param name="items">The entities.</param>
    /// <returns>The secondary entities privileges.</returns>
    public override IEntitiesPrivileges GetSecondaryEntitiesPrivileges(IList<object> items)
    {
        EntitiesPrivileges result = new();

        foreach (IDrawerContext context in this._contexts)
        {
            IEntitiesPrivileges? entitiesPrivileges = context.GetSecondaryEntitiesPrivileges(items);

            entitiesPrivileges?.PrivilegeData?.ForEach(result.PrivilegeData.Add);
        }

        return result;
    }
}
