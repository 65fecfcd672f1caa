/*
 * Event payload carrying the DeviceGeolocation that passed the provider's distance filter.
 */
namespace Lantedor.Mobile.Geolocation
{
    public sealed record GeolocationChangedEventArgs(DeviceGeolocation Location);
}
