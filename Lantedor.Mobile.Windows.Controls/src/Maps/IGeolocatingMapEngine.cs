using Lantedor.Mobile.Core.Geolocation;

namespace Lantedor.Mobile.Windows.Controls.Maps;

/// <summary>
/// Interface IGeolocatingMapEngine
/// </summary>
public interface IGeolocatingMapEngine : IMapEngine
{
    /// <summary>
    /// Gets the list of geolocation mode supported.
    /// </summary>
    IList<GeolocationMode> SupportedGeolocationMode { get; }
}
