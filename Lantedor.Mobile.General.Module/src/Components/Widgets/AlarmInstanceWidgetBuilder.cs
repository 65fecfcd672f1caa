/*
 * Builds the main widget of an alarm instance: any context whose single managed item is an alarm
 * instance gets AlarmInstanceWidgetViewModel and an AlarmInstanceDrawerContext, which lists the
 * instance again and then its relevant entities as secondary entities.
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
/// Widget of an alarm instance: what triggered it, its state, and the buttons that acknowledge or
/// investigate it. Its drawer adds the actions and the related entities.
/// </summary>
public sealed class AlarmInstanceWidgetBuilder : WidgetBuilderBase
{
    /// <summary>
    /// Passes 0 as the second base argument, as the entity widget builders do, where the actions
    /// builder passes 1.
    /// </summary>
    public AlarmInstanceWidgetBuilder(IContainerProvider container) : base(container, 0)
    {
    }

    public override Guid UniqueId => new("{B3A61E08-5D2C-4B7F-8E91-7C0D2F4A6B15}");

    /// <summary>
    /// Callers only get the drawer after its InitializeAsync has completed with the workspace, the
    /// context and the optional entity cache.
    /// </summary>
    public override async Task<IDrawerContext> CreateDrawerContextAsync(IWidgetViewContext context, IEntityCacheTask entityCache = null)
    {
        var drawerContext = new AlarmInstanceDrawerContext(Workspace, WorkspaceSecurityCenterClient, context, ResourcesProviderService, ThreadService,
            Container.Resolve<IAlarmService>(), Container.Resolve<ILogger<AlarmInstanceDrawerContext>>());
        await drawerContext.InitializeAsync(Workspace, context, entityCache);
        return drawerContext;
    }

    public override IWidgetViewModel CreateViewModel(IWidgetViewContext context) => InstanciateViewModel<AlarmInstanceWidgetViewModel>(context);

    /// <summary>
    /// Checks only the count and type of the managed item, not IsSubwidget, so sub-widget contexts
    /// holding an instance are accepted too.
    /// </summary>
    public override Task<bool> IsSupported(IWidgetViewContext context) =>
        Task.FromResult(context.ManagedItems.Count == 1 && context.ManagedItems.First() is IAlarmInstance);

    public override Task<IList<Type>> GetSupportedTypes(IWidgetViewContext context) =>
        Task.FromResult<IList<Type>>(new List<Type> { typeof(IAlarmInstance) });
}
