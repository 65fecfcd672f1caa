using Lantedor.Client;
using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Mobile.Maps.Pages;

/// <summary>
/// Opens the street view at a place.
/// </summary>
public sealed class StreetViewParameters : NavigationParameters
{
    public GeoCoordinate Location { get; set; }
}
