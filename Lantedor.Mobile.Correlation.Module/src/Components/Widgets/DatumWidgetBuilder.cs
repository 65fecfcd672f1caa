/*
 * Builds the datum widget. It reports support when the first managed item of the view context is
 * an IDatumMapObject, and it creates a DatumWidgetViewModel through the base class. It also builds
 * a DatumDrawerContext from the base class's workspace, client and services, and initializes it
 * before returning it.
 */
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Correlation.Components.Widgets.ViewModels;
using Lantedor.Mobile.Correlation.Controls.ViewModels;
using Lantedor.Mobile.Correlation.Maps;
using Lantedor.Mobile.Correlation.Pages;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Mobile.Windows.Controls.Widgets.ViewModels;
using Lantedor.Plugins.Correlation.DatumVisualization;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace;
using Lantedor.Workspace.Components.Widgets;

namespace Lantedor.Mobile.Correlation.Components.Widgets
{
    public sealed class DatumWidgetBuilder : WidgetBuilderBase
    {
        /// <summary>
        /// A new Guid is built on every read, but always from the same fixed text, so all reads
        /// compare equal.
        /// </summary>
        public override Guid UniqueId => new Guid("{DB02B50B-DE2A-4886-A743-7A40E79AA9B6}");

        public DatumWidgetBuilder(IContainerProvider container) : base(container, priority: 0)
        {
        }

        public override async Task<IDrawerContext> CreateDrawerContextAsync(IWidgetViewContext context, IEntityCacheTask entityCache = null)
        {
            var drawerContext = new DatumDrawerContext(Workspace, WorkspaceSecurityCenterClient, context, ResourcesProviderService, ThreadService);

            // The context is returned only after InitializeAsync completes, so callers receive it
            // already initialized.
            await drawerContext.InitializeAsync(Workspace, context, entityCache);

            return drawerContext;
        }

        public override Interfaces.Data.IWidgetViewModel CreateViewModel(Interfaces.Data.IWidgetViewContext context)
            => InstanciateViewModel<DatumWidgetViewModel>(context);

        public override Task<bool> IsSupported(Interfaces.Data.IWidgetViewContext context)
        {
            // Only the first managed item is tested. An empty list gives null, which fails the
            // type test, so the result is false.
            var item = context.ManagedItems.FirstOrDefault();

            return Task.FromResult(item is Interfaces.Maps.IDatumMapObject);
        }

        public override Task<IList<Type>> GetSupportedTypes(Interfaces.Data.IWidgetViewContext context)
            => Task.FromResult<IList<Type>>([typeof(DatumMapObject)]);
    }
}
