/*
 * Declares widget support for tile layouts. A context is supported when its first managed item is
 * a tile layout entity, or a map object that the base helper confirms is of type "TileLayouts".
 * The drawer context is a TileLayoutDrawerContext built with the camera extractor resolved from
 * the container, and the view model is the video widget's view model.
 */
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Model;
using Lantedor.Workspace;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.Components.Widgets;

namespace Lantedor.Mobile.Video.Components.Widgets;

public sealed class TileLayoutWidgetBuilder : WidgetBuilderBase
{
    /// <summary>
    /// Fixed identifier for this builder.
    /// </summary>
    public override Guid UniqueId => new ("{06752912-9CDE-4909-8B4C-05C08B2C2F10}");

    public TileLayoutWidgetBuilder(IContainerProvider container)
        : base(container)
    {
    }

    public override async Task<IDrawerContext> CreateDrawerContextAsync(IWidgetViewContext context, IEntityCacheTask entityCache = null)
    {
        var drawerContext = new TileLayoutDrawerContext(this.Workspace, WorkspaceSecurityCenterClient, context, Container.Resolve<ICameraExtractorService>(), ResourcesProviderService, ThreadService);
        // Initialization runs before returning, so callers always receive an already initialized
        // context.
        await drawerContext.InitializeAsync(this.Workspace, context, entityCache);
        return drawerContext;
    }

    public override async Task<bool> IsSupported(IWidgetViewContext context)
    {
        
        var entities = context.ManagedItems;
        // An empty item list is unsupported, and otherwise only the first item decides.
        if (entities.Count > 0)
        {
            var entity = entities.First();

            switch (entity)
            {
                case ITileLayoutEntity tileLayoutEntity:
                    return true;
                case IEntityMapObject mapObject:
                    // Map objects only carry an entity reference, so their type is checked through
                    // the base helper against "TileLayouts".
                    return await IsMapObjectOfTypeAsync(context, mapObject, "TileLayouts");

            }

        }

        return false;
    }

    public override Task<IList<Type>> GetSupportedTypes(IWidgetViewContext context)
    {
        // Tile layout entities are the only type this builder reports.
        return Task.FromResult<IList<Type>>(new List<Type> { typeof(ITileLayoutEntity) });
    }

    /// <summary>
    /// Tile layouts reuse VideoWidgetViewModel, so they render through the video widget's view
    /// model.
    /// </summary>
    public override IWidgetViewModel CreateViewModel(IWidgetViewContext context) => InstanciateViewModel<Lantedor.Mobile.Video.Components.Widgets.ViewModels.VideoWidgetViewModel>(context);
}
