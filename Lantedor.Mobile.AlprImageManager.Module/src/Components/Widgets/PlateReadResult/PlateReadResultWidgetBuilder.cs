/*
 * Builds the widget for one plate read. It accepts a view context only when its single managed
 * item is a ParkingInfoModel, creates a PlateReadResultDrawerContext from the base class's
 * workspace services, and instantiates PlateReadResultWidgetViewModel to show the read. The drawer
 * context is awaited through InitializeAsync before it is returned, so callers always get one that
 * is already set up.
 */
using Lantedor.Mobile.AlprImageManager.Data.Models;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Workspace.Components.Widgets;
using static Lantedor.Mobile.AlprImageManager.Pages.Pages;

namespace Lantedor.Mobile.AlprImageManager.Components.Widgets.PlateReadResult;

/// <summary>
/// Widget builder for a single plate read result, from the capture page or the read history.
/// </summary>
public sealed class PlateReadResultWidgetBuilder : WidgetBuilderBase
{
    public PlateReadResultWidgetBuilder(IContainerProvider container)
        : base(container, 0)
    {
    }

    /// <summary>
    /// A new Guid is parsed from the drawer's id on each read, so the widget and its drawer share
    /// the same id.
    /// </summary>
    public override Guid UniqueId => new Guid(PlateReadResultDrawer.Id);

    public override async Task<IDrawerContext> CreateDrawerContextAsync(
        IWidgetViewContext context,
        Lantedor.Sdk.Rest.Client.Client.Interfaces.IEntityCacheTask? entityCache = null)
    {
        var drawerContext = new PlateReadResultDrawerContext(
            Workspace,
            WorkspaceSecurityCenterClient,
            context,
            ResourcesProviderService,
            ThreadService);

        // Initialization finishes before the context is handed back. An entity cache the caller
        // leaves out is passed on as null.
        await drawerContext.InitializeAsync(Workspace, context, entityCache);

        return drawerContext;
    }

    public override Task<bool> IsSupported(IWidgetViewContext context)
    {
        // Two selected reads, an empty selection or one item of any other type all give false.
        // Only one ParkingInfoModel gives true.
        return Task.FromResult(context.ManagedItems.Count == 1 && context.ManagedItems.First() is ParkingInfoModel);
    }

    public override Task<IList<Type>> GetSupportedTypes(IWidgetViewContext context)
    {
        IList<Type> types = new List<Type>
        {
            typeof(ParkingInfoModel),
        };

        return Task.FromResult(types);
    }

    public override IWidgetViewModel CreateViewModel(IWidgetViewContext context)
    {
        return InstanciateViewModel<PlateReadResultWidgetViewModel>(context);
    }
}
