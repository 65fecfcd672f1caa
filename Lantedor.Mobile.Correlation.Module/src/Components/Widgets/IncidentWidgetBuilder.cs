/*
 * Builds the incident widget. It reports support when the first managed item is an
 * IncidentMapObject, and it creates an IncidentWidgetViewModel through the base class. It also
 * creates an IncidentDrawerContext from the base class's workspace, client and services. The
 * drawer context goes through InitializeAsync before it is returned, so callers get it
 * initialized.
 */
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Correlation.Components.Widgets.ViewModels;
using Lantedor.Mobile.Correlation.Controls.ViewModels;
using Lantedor.Mobile.Correlation.Maps;
using Lantedor.Mobile.Correlation.Pages;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Mobile.Windows.Controls.Widgets.ViewModels;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace;
using Lantedor.Workspace.Components.Widgets;

namespace Lantedor.Mobile.Correlation.Components.Widgets;

public sealed class IncidentWidgetBuilder : WidgetBuilderBase
{
    /// <summary>
    /// A new Guid is built on each read, always from the same fixed text, so all reads are equal.
    /// </summary>
    public override Guid UniqueId => new Guid("{B6746F29-EB38-4714-8406-AB881867CAF0}");

    public IncidentWidgetBuilder(IContainerProvider container) : base(container, priority: 0)
    {
    }

    public override async Task<IDrawerContext> CreateDrawerContextAsync(IWidgetViewContext context, IEntityCacheTask entityCache = null)
    {
        var drawerContext = new IncidentDrawerContext(Workspace, WorkspaceSecurityCenterClient, context, ResourcesProviderService, ThreadService);

        await drawerContext.InitializeAsync(Workspace, context, entityCache);

        return drawerContext;
    }

    public override Interfaces.Data.IWidgetViewModel CreateViewModel(Interfaces.Data.IWidgetViewContext context)
        => InstanciateViewModel<IncidentWidgetViewModel>(context);

    public override Task<bool> IsSupported(Interfaces.Data.IWidgetViewContext context)
    {
        // Only the first managed item is tested. An empty list gives null, which fails the type
        // test and yields false.
        var item = context.ManagedItems.FirstOrDefault();

        return Task.FromResult(item is IncidentMapObject);
    }

    public override Task<IList<Type>> GetSupportedTypes(Interfaces.Data.IWidgetViewContext context)
        => Task.FromResult<IList<Type>>([typeof(IncidentMapObject)]);
}
