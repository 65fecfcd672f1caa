/*
 * Builds the incident overview widget. It accepts a view context only when exactly one managed
 * item is an incident item or incident map object. For that context it creates the view model and
 * a drawer context, which is initialized asynchronously before it is returned. The partial widget
 * class declared here adds no members.
 */
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Core.Enums;
using Lantedor.Mobile.Core.Helpers;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Mobile.Windows.Controls.Widgets.Views;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Widgets;
using Lantedor.Mobile.MissionControl.Components.Widgets;
using Lantedor.Mobile.MissionControl.Models;
using Lantedor.Mobile.MissionControl.Pages.ViewModels;
using Lantedor.Mobile.MissionControl.Services;
using Lantedor.Mobile.MissionControl.Widgets.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Media;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace Lantedor.Mobile.MissionControl.Widgets
{
    public partial class IncidentOverviewWidget : Widget
    {
    }

    public sealed class IncidentOverviewWidgetBuilder : WidgetBuilderBase
    {
        public IncidentOverviewWidgetBuilder(IContainerProvider container) : base(container, 0)
        {
        }

        public override Guid UniqueId => new("{0D110D51-3CDF-4EFE-8BF1-EA3A46BB8CAF}");

        /// <summary>
        /// The entity cache is optional and is passed unchanged to the drawer context's
        /// initialization.
        /// </summary>
        public override async Task<IDrawerContext> CreateDrawerContextAsync(IWidgetViewContext context, IEntityCacheTask? entityCache = null)
        {
            // The video data extractor is resolved from the container on each call, while the
            // other dependencies come from the builder base.
            var drawerContext = new IncidentOverviewDrawerContext(Workspace, WorkspaceSecurityCenterClient, context,
                Container.Resolve<IVideoWidgetDataExtractorService>(), ResourcesProviderService, ThreadService);
            // Awaiting initialization here means callers never receive a drawer context that has
            // not finished setting up.
            await drawerContext.InitializeAsync(Workspace, context, entityCache);
            return drawerContext;
        }

        public override IWidgetViewModel CreateViewModel(IWidgetViewContext context)
        {
            return InstanciateViewModel<IncidentOverviewWidgetViewModel>(context);
        }

        public override Task<bool> IsSupported(IWidgetViewContext context)
        {
            // Two selected incidents give false because the count must be exactly one. A single
            // IncidentItem gives true, and a single item of any other type gives false.
            if (context.ManagedItems.Count == 1 && context.ManagedItems.First() is (IncidentItem or IMcIncidentMapObject))
                return Task.FromResult(true);

            return Task.FromResult(false);
        }

        /// <inheritdoc/>
        public override Task<IList<Type>> GetSupportedTypes(IWidgetViewContext context) =>
            Task.FromResult<IList<Type>>(new List<Type>() { typeof(Incident) });
    }
}
