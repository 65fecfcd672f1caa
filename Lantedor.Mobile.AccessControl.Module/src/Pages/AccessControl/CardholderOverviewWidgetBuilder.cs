/*
 * Supplies an overview widget for a single cardholder or visitor. It declares which cached entity
 * fields it needs and accepts a selection only when exactly one managed item implements
 * ICardholderItem. It picks the view model from that item's concrete type. It builds and
 * initializes a drawer context from the workspace and services exposed by the base class.
 */
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace;
using Lantedor.Workspace.Components;
using Lantedor.Workspace.Components.Widgets;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.AccessControl.Pages.AccessControl;

public sealed class CardholderOverviewWidgetBuilder : WidgetBuilderBase
{
    // **This ID should be universally unique to identify the widget. It is distinct from task IDs.**
    public override Guid UniqueId => new Guid("{BEA3F030-8D01-47DA-B02E-A2BA9762E9A0}");

    /// <summary>
    /// Each key names an entity group to cache for this widget and maps to its detailed field list.
    /// </summary>
    public override Dictionary<string, FieldList> EntityCacheFields { get; } = new()
    {
        { "Cardholders", EntityFieldsHelper.DetailedCardholdersFields },
        { "Visitors", EntityFieldsHelper.DetailedVisitorsFields }
    };

    public CardholderOverviewWidgetBuilder(IContainerProvider container) : base(container)
    {
    }

    public override async Task<IDrawerContext> CreateDrawerContextAsync(
        IWidgetViewContext context,
        Sdk.Rest.Client.Client.Interfaces.IEntityCacheTask? entityCache = null)
    {
        // Workspace is dereferenced with !, so it must be set before this method runs.
        var drawerContext = new CardholderOverviewDrawerContext(
            Workspace!,
            WorkspaceSecurityCenterClient,
            context,
            ResourcesProviderService,
            ThreadService
        );
        // Initialization finishes before the context is returned, so callers get it ready; a null
        // entityCache is passed through unchanged.
        await drawerContext.InitializeAsync(Workspace!, context, entityCache);
        return drawerContext;
    }

    public override IWidgetViewModel CreateViewModel(IWidgetViewContext context)
    {
        // First() throws on an empty selection; IsSupported requires exactly one item.
        var managedItem = context.ManagedItems.First();
        // The switch dispatches on the item's concrete type, and any type other than
        // CardholderItem or VisitorItem throws.
        return managedItem switch
        {
            CardholderItem => InstanciateViewModel<CardholderOverviewWidgetViewModel>(context),
            VisitorItem => InstanciateViewModel<VisitorOverviewWidgetViewModel>(context),
            _ => throw new Exception("Cardholder managed item is not of the right type")
        };
    }

    public override Task<IList<Type>> GetSupportedTypes(IWidgetViewContext context)
    {
        IList<Type> supportedTypes = new List<Type>
        {
            typeof(ICardholderItem)
        };

        return Task.FromResult(supportedTypes);
    }

    public override Task<bool> IsSupported(IWidgetViewContext context)
    {
        var items = context.ManagedItems;

        // Zero items, several items, or one item that does not implement ICardholderItem all yield
        // false.
        return items.Count == 1 && items.First() is ICardholderItem
            ? Task.FromResult(true)
            : Task.FromResult(false);
    }
}
