/*
 * Builds the widget shown when exactly one parking permit selection is managed. IsSupported
 * decides whether the widget applies, CreateViewModel builds and initializes its view model, and
 * CreateDrawerContextAsync builds a drawer context and initializes it before returning it. The
 * context's services come from the base builder.
 */
using Lantedor.Mobile.AlprImageManager.Data.Models;
using static Lantedor.Mobile.AlprImageManager.Pages.Pages;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Workspace;
using Lantedor.Workspace.Components.Widgets;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Lantedor.Mobile.AlprImageManager.Components.Widgets.PermitSelection;

public sealed class PermitSelectionWidgetBuilder : WidgetBuilderBase
{
    public PermitSelectionWidgetBuilder(IContainerProvider container)
        : base(container, 0)
    {

    }

    /// <summary>
    /// A new Guid is parsed from the drawer's Id on each read, so the builder and the drawer carry
    /// the same identifier.
    /// </summary>
    public override Guid UniqueId => new Guid(PermitSelectionDrawer.Id);

    public override async Task<IDrawerContext> CreateDrawerContextAsync(
        IWidgetViewContext context,
        Lantedor.Sdk.Rest.Client.Client.Interfaces.IEntityCacheTask? entityCache = null)
    {
        var drawerContext = new PermitSelectionDrawerContext(
            Workspace,
            WorkspaceSecurityCenterClient,
            context,
            ResourcesProviderService,
            ThreadService);

        // The context is initialized before it is returned. A null entityCache is passed along
        // unchanged.
        await drawerContext.InitializeAsync(Workspace, context, entityCache);

        return drawerContext;
    }

    public override Task<bool> IsSupported(IWidgetViewContext context)
    {
        // An empty list, two or more items, or one item of another type all give false. The count
        // check runs first, so First is never called on an empty list.
        return context.ManagedItems.Count == 1 && context.ManagedItems.First() is ParkingPermitSelectionModel
            ? Task.FromResult(true)
            : Task.FromResult(false);
    }

    public override Task<IList<Type>> GetSupportedTypes(IWidgetViewContext context)
    {
        IList<Type> types = new List<Type>
        {
            typeof(ParkingPermitSelectionModel),
        };

        return Task.FromResult(types);
    }

    public override IWidgetViewModel CreateViewModel(IWidgetViewContext context)
    {
        var permitSelectionWidgetViewModel = InstanciateViewModel<PermitSelectionWidgetViewModel>(context) as PermitSelectionWidgetViewModel;

        permitSelectionWidgetViewModel.Initialize();

        return permitSelectionWidgetViewModel;
    }
}
