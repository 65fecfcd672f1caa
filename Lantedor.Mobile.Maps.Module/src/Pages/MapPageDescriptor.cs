using System;
using Lantedor.Mobile.Maps.Pages.Views;
using Lantedor.Resources;
using Lantedor.Workspace.Pages;

namespace Lantedor.Mobile.Maps.Pages;

/// <summary>
/// The map, at the top of the main menu; its id is the map page's, so the menu entry and every
/// "show on map" open the same page.
/// </summary>
public sealed class MapPageDescriptor : PageDescriptor
{
    public static readonly Guid Id = new(Lantedor.Mobile.Interfaces.Pages.Map.Id);

    public MapPageDescriptor(Guid context) : base(context)
    {
        Image = Lantedor.Client.Enums.Icons.Map;
    }

    public override string Title => ResourcesProvider.GetString("STR_MAPS");

    public override Guid UniqueId => Id;

    public override int Priority => 1;

    public override Type PageType => typeof(MapPage);
}
