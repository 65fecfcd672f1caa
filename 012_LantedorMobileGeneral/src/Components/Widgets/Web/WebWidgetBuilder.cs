using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.General.Components.Widgets.Web.ViewModels;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.Components.Widgets;

namespace Lantedor.Mobile.General.Components.Widgets.Web;

/// <summary>
/// Widget of a web page entity (a tile plug-in with an address): the page itself.
/// </summary>
public sealed class WebWidgetBuilder : WidgetBuilderBase
{
    public WebWidgetBuilder(IContainerProvider container) : base(container, 0)
    {
    }

    public override Guid UniqueId => new("{47A8D3B1-0C6E-4E92-A5F7-8B3C1D9E2F40}");

    public override Dictionary<string, FieldList> EntityCacheFields => new()
    {
        { "TilePlugins", new FieldList(["Url"]) }
    };

    public override async Task<IDrawerContext> CreateDrawerContextAsync(IWidgetViewContext context, IEntityCacheTask entityCache = null)
    {
        var drawerContext = new EntityDrawerContext(Workspace, WorkspaceSecurityCenterClient, context, ResourcesProviderService, ThreadService);
        await drawerContext.InitializeAsync(Workspace, context, entityCache);
        return drawerContext;
    }

    public override IWidgetViewModel CreateViewModel(IWidgetViewContext context) => InstanciateViewModel<WebWidgetViewModel>(context);

    public override async Task<bool> IsSupported(IWidgetViewContext context)
    {
        if (context.ManagedItems.Count != 1)
        {
            return false;
        }

        return context.ManagedItems.First() switch
        {
            ITilePluginEntity tilePlugin => !string.IsNullOrWhiteSpace(tilePlugin.Url),
            IEntityMapObject mapObject => await IsMapObjectOfTypeAsync(context, mapObject, "TilePlugins")
                                          && !string.IsNullOrWhiteSpace((mapObject.Entity as ITilePluginEntity)?.Url),
            _ => false,
        };
    }

    public override Task<IList<Type>> GetSupportedTypes(IWidgetViewContext context) =>
        Task.FromResult<IList<Type>>(new List<Type> { typeof(ITilePluginEntity) });
}
