using Lantedor.Mobile.General.Components.Widgets.Web;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Widgets;

namespace Lantedor.Tests.General;

/// <summary>
/// The web widget against the stand-in: a web page picked in the area view, read there without its
/// address, gets its web widget in the drawer, whose cache reads the address.
/// </summary>
public sealed class WebWidgetTests(GeneralSession session) : IClassFixture<GeneralSession>
{
    private static readonly Guid SitePlan = Guid.Parse("7e100000-0000-4000-8000-000000000001");

    [Fact]
    public async Task A_web_page_from_the_area_view_gets_its_widget()
    {
        var builder = new WebWidgetBuilder(null);
        var cache = session.Client.BuildEntityMonitor();
        foreach (var (type, fields) in builder.EntityCacheFields) cache.AddEntityTypeMask(type, fields);
        var page = await session.Client.GetEntityAsync<ITilePluginEntity>(SitePlan, "Name", "UrlDisplayMode");

        Assert.True(await builder.IsSupported(new WidgetViewContext(page, cache, null)));
    }
}
