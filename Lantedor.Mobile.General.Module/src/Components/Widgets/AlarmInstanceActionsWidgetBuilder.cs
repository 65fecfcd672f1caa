/*
 * Builds the actions sub-widget of an alarm instance: it takes a sub-widget context whose single
 * managed item is an alarm instance, shows it with AlarmInstanceActionsWidgetViewModel and gives
 * it the same AlarmInstanceDrawerContext as the instance widget, whose secondary entities repeat
 * the instance so this sub-widget can be built for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.General.Components.Widgets.ViewModels;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Microsoft.Extensions.Logging;
using IAlarmInstance = Lantedor.Mobile.Interfaces.Services.IAlarmInstance;
using Lantedor.Workspace.Components.Widgets;

namespace Lantedor.Mobile.General.Components.Widgets;

/// <summary>
/// Actions on an alarm instance (show on map, show the procedure, show the other instances), under
/// the widget of the instance: it is only built as a sub-widget.
/// </summary>
public sealed class AlarmInstanceActionsWidgetBuilder : WidgetBuilderBase
{
    /// <summary>
    /// Passes 1 as the second base argument, where the instance widget builder passes 0.
    /// </summary>
    public AlarmInstanceActionsWidgetBuilder(IContainerProvider container) : base(container, 1)
    {
    }

    public override Guid UniqueId => new("{D9E4C27A-6B18-4A35-9F0C-5E2B8A1D4C96}");

    /// <summary>
    /// The drawer is handed back only after InitializeAsync has finished with the workspace, the
    /// context and the optional entity cache.
    /// </summary>
    public override async Task<IDrawerContext> CreateDrawerContextAsync(IWidgetViewContext context, IEntityCacheTask entityCache = null)
    {
        var drawerContext = new AlarmInstanceDrawerContext(Workspace, WorkspaceSecurityCenterClient, context, ResourcesProviderService, ThreadService,
            Container.Resolve<IAlarmService>(), Container.Resolve<ILogger<AlarmInstanceDrawerContext>>());
        await drawerContext.InitializeAsync(Workspace, context, entityCache);
        return drawerContext;
    }

    public override IWidgetViewModel CreateViewModel(IWidgetViewContext context) => InstanciateViewModel<AlarmInstanceActionsWidgetViewModel>(context);

    /// <summary>
    /// Unlike the instance widget builder, it also requires IsSubwidget, so a top-level context
    /// holding an instance is declined.
    /// </summary>
    public override Task<bool> IsSupported(IWidgetViewContext context) =>
        Task.FromResult(context.IsSubwidget && context.ManagedItems.Count == 1 && context.ManagedItems.First() is IAlarmInstance);

    public override Task<IList<Type>> GetSupportedTypes(IWidgetViewContext context) =>
        Task.FromResult<IList<Type>>(new List<Type> { typeof(IAlarmInstance) });
}
