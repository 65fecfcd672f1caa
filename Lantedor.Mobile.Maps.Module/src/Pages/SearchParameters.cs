using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Mobile.Maps.Pages;

/// <summary>
/// Opens the map search; places can be searched only on a geolocalized map.
/// </summary>
public sealed class SearchParameters : NavigationParameters
{
    public bool IsGeolocalised { get; set; }
}
