/*
 * Binds web widgets to tile plug-in entities. The base builder pairs ITilePluginEntity with
 * WebWidgetViewModel. This class supplies the fixed id, the entity type name and the cached Url
 * field. It accepts only plug-ins whose Url is not blank.
 */
using System;
using System.Collections.Generic;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.General.Components.Widgets.Web.ViewModels;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Mobile.General.Components.Widgets.Web;

/// <summary>
/// Widget of a web page entity (a tile plug-in with an address): the page itself.
/// </summary>
public sealed class WebWidgetBuilder : EntityWidgetBuilderBase<ITilePluginEntity, WebWidgetViewModel>
{
    public WebWidgetBuilder(IContainerProvider container) : base(container)
    {
    }

    public override Guid UniqueId => new("{47A8D3B1-0C6E-4E92-A5F7-8B3C1D9E2F40}");

    public override Dictionary<string, FieldList> EntityCacheFields => new()
    {
        { "TilePlugins", new FieldList(["Url"]) }
    };

    protected override string EntityType => "TilePlugins";

    /// <summary>
    /// A null plug-in yields false through the null-conditional.
    /// </summary>
    protected override bool IsSupportedEntity(ITilePluginEntity tilePlugin) => !string.IsNullOrWhiteSpace(tilePlugin?.Url);
}
