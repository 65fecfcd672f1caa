/*
 * Builds the automation widget, which is offered only when exactly one item is managed and it is
 * an action plan entity, or an entity map object that checks as type "ActionPlan". The builder
 * creates an AutomationDrawerContext from its own workspace and services, then initializes it
 * before handing it back. The view model is an AutomationWidgetViewModel made through the base
 * class.
 */
namespace Lantedor.Mobile.Correlation.Components.Widgets;

using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.Components.Widgets;

using Lantedor.Mobile.Correlation.Components.Widgets.ViewModels;

/// <summary>
/// The widget builder
/// </summary>
internal sealed class AutomationWidgetBuilder : WidgetBuilderBase
{
    /// <inheritdoc/>
    public override Guid UniqueId => new Guid("{A52186D0-A2FB-4333-9CFC-76245EA9A48B}");

    /// <inheritdoc/>
    public override Dictionary<string, FieldList> EntityCacheFields => new Dictionary<string, FieldList> { { "ActionPlan", new FieldList() } };

    /// <summary>
    /// Initializes a new instance of <see cref="AutomationWidgetBuilder"/> class.
    /// </summary>
    public AutomationWidgetBuilder(IContainerProvider container) : base(container, 0)
    {
    }

    /// <inheritdoc />
    public override async Task<IDrawerContext> CreateDrawerContextAsync(IWidgetViewContext context, IEntityCacheTask? entityCache = null)
    {
        // The drawer context is built from the builder's shared workspace, client and services.
        var drawerContext = new AutomationDrawerContext(Workspace, WorkspaceSecurityCenterClient, context, ResourcesProviderService, ThreadService);

        // Initialization is awaited before returning, so callers always get a context that is
        // ready to use.
        await drawerContext.InitializeAsync(
            Workspace,
            context,
            entityCache);

        return drawerContext;
    }

    /// <inheritdoc />
    public override IWidgetViewModel CreateViewModel(IWidgetViewContext context)
    {
        return InstanciateViewModel<AutomationWidgetViewModel>(context);
    }

    /// <inheritdoc />
    public override Task<IList<Type>> GetSupportedTypes(IWidgetViewContext context)
    {
        // Action plan entities are the only declared supported type.
        return Task.FromResult<IList<Type>>(new List<Type>()
        {
            typeof(IActionPlanEntity)
        });
    }

    /// <inheritdoc />
    public override async Task<bool> IsSupported(IWidgetViewContext context)
    {
        var result = false;
        var entities = context.ManagedItems;

        // No selection, or more than one item, always returns false.
        if (entities.Count == 1)
        {
            var entity = entities.FirstOrDefault();
            // An action plan entity is accepted directly, with no further lookup.
            if (entity is IActionPlanEntity)
            {
                result = true;
            }
            else if (entity is IEntityMapObject mapObject)
            {
                // A map object needs an async check that its entity type is "ActionPlan".
                if (await IsMapObjectOfTypeAsync(context, mapObject, "ActionPlan"))
                {
                    result = true;
                }
            }
        }

        return result;
    }
}
