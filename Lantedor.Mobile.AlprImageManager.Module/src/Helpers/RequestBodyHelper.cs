/*
 * Formats a GeoCoordinate as a JSON object with Longitude and Latitude. Invariant culture keeps
 * 45.5 from becoming 45,5 under some locales.
 */
using System.Globalization;

using Lantedor.Client;

namespace Lantedor.Mobile.AlprImageManager.Helpers;

public static class RequestBodyHelper
{
#region Methods

    public static string GeolocationPositionToApiJsonString(GeoCoordinate position)
    {
        return $$"""
                 {"Longitude":{{position.Longitude.ToString(CultureInfo.InvariantCulture)}},"Latitude":{{position.Latitude.ToString(CultureInfo.InvariantCulture)}}}
                 """;
    }

#endregion
}
