/*
 * Error payload and codes for failed listening and failed position requests.
 */
namespace Lantedor.Mobile.Geolocation
{
    public sealed record GeolocationErrorEventArgs(GeolocationError Error);

    public enum GeolocationError
    {
        PositionUnavailable,
        Unauthorized,
    }
}
