/*
 * Fetches a route between two coordinates from the Google Maps Directions API through the security
 * center client's REST channel. It turns the first returned route into a Directions object made of
 * decoded points and a bounding box. The response is read into the private JSON classes at the end
 * of the file, and only the route bounds and overview polyline are used. DecodePolylinePoints
 * unpacks the encoded polyline string into coordinates. Any failure yields null instead of an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Client;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Core;
using Lantedor.Sdk.Rest.Client.Client;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Microsoft.Maui.Controls;
using Newtonsoft.Json;

namespace Lantedor.Mobile.Maps.Services
{
    public sealed class DirectionsService : IDirectionsService
    {
        private const string BaseUri = "https://maps.googleapis.com/maps/api/directions/json?";
        #region Fields

        private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;

        #endregion

        public DirectionsService(IWorkspaceSecurityCenterClient scClient)
        {
            _workspaceSecurityCenterClient = scClient;
        }

        /// <summary>
        /// Returns null when the request throws, the response is null, there are no routes, or the
        /// overview polyline is empty. Only the first route is used.
        /// </summary>
        public async Task<Directions> GetDirectionsAsync(GeoCoordinate origin, GeoCoordinate destination)
        {
            Lantedor.Mobile.Interfaces.Services.Directions directions = null;
            
            try
            {
                // Invariant formatting keeps a dot as the decimal separator, so a device culture
                // that uses commas cannot break the query string.
                var dataFormat = FormattableString.Invariant($"origin={origin.Latitude},{origin.Longitude}&destination={destination.Latitude},{destination.Longitude}&key={"{KEY}"}");
                string uri = $"maps/api/directions/json?{dataFormat}";
                // The path is prefixed with /google/ and sent as a GET through the REST client of
                // the concrete SecurityCenterClient. A failed cast lands in the catch below like
                // any other error.
                var response = await ((SecurityCenterClient)_workspaceSecurityCenterClient).Rest.ExecuteRequestAsync($"/google/{uri}", "GET");
                if(response is not null)
                {
                    var root = response.Get<RootObject>();
                    var route = root?.routes?.FirstOrDefault();

                    if (route is not null)
                    {
                        var points = DecodePolylinePoints(route.overview_polyline.points);
                        if (points is not null)
                        {
                            var box = route.bounds;
                            // Arguments are the north latitude, west longitude, south latitude and
                            // east longitude, taken from the two corner points.
                            var box_bounds = new GeoBounds(box.northeast.lat, box.southwest.lng, box.southwest.lat, box.northeast.lng);
                            directions = new Lantedor.Mobile.Interfaces.Services.Directions(points, box_bounds);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are traced and swallowed, so callers only ever see a null result.
                Microsoft.Maui.Controls.Application.Current.Trace("Error occured in Google Maps directions", ex);
            }

            return directions;
        }

        /// <summary>
        /// Decodes the encoded polyline format. Each value is a run of characters; subtracting 63
        /// from each gives five data bits plus a continuation bit (32). Latitude and longitude
        /// alternate, and each is a delta from the previous point in units of 0.00001 degrees.
        /// Returns null for an empty string. If the tail is malformed, it is dropped and the points
        /// decoded so far are kept, because the empty catch swallows any error.
        /// </summary>
        private IList<GeoCoordinate> DecodePolylinePoints(string encodedPoints)
        {
            if (string.IsNullOrEmpty(encodedPoints))
                return null;

            var poly = new List<GeoCoordinate>();
            char[] polylinechars = encodedPoints.ToCharArray();
            int index = 0;

            int currentLat = 0;
            int currentLng = 0;
            int next5bits;

            try
            {
                while (index < polylinechars.Length)
                {
                    int sum = 0;
                    int shifter = 0;
                    // Five bits per character, least significant group first. The loop stops at a
                    // character whose value after subtracting 63 is below 32, or at the end of
                    // input.
                    do
                    {
                        next5bits = polylinechars[index++] - 63;
                        sum |= (next5bits & 31) << shifter;
                        shifter += 5;
                    } while (next5bits >= 32 && index < polylinechars.Length);

                    // A latitude with no longitude after it cannot form a point, so decoding stops
                    // here.
                    if (index >= polylinechars.Length)
                        break;

                    // The low bit is the sign: when set, the value is negative and stored as the
                    // bitwise complement. For example, 'A' (65) gives 2, so +1; '@' (64) gives 1,
                    // so ~0 = -1, which is -0.00001 degrees.
                    currentLat += (sum & 1) == 1 ? ~(sum >> 1) : sum >> 1;

                    sum = 0;
                    shifter = 0;

                    do
                    {
                        next5bits = polylinechars[index++] - 63;
                        sum |= (next5bits & 31) << shifter;
                        shifter += 5;
                    } while (next5bits >= 32 && index < polylinechars.Length);

                    // Stops only if the input ended while the continuation bit was still set. A
                    // longitude that ends exactly at the last character still yields a final
                    // point.
                    if (index >= polylinechars.Length && next5bits >= 32)
                        break;

                    currentLng += (sum & 1) == 1 ? ~(sum >> 1) : sum >> 1;

                    // The totals are running sums, so each point is the previous one plus this
                    // delta; for example, a total of 3852000 becomes 38.52 degrees.
                    double latitude = Convert.ToDouble(currentLat) / 100000.0;
                    double longitude = Convert.ToDouble(currentLng) / 100000.0;

                    poly.Add(new GeoCoordinate(latitude, longitude));
                }
            }
            catch
            { }

            return poly;
        }

        #region Root Object Json

        /// <summary>
        /// Lowercase property names mirror the keys of the directions response; most of these
        /// classes are filled in but never read here.
        /// </summary>
        private sealed class Northeast
        {
            public double lat { get; set; }
            public double lng { get; set; }
        }

        private sealed class Southwest
        {
            public double lat { get; set; }
            public double lng { get; set; }
        }

        private sealed class Bounds
        {
            public Northeast northeast { get; set; }
            public Southwest southwest { get; set; }
        }

        private sealed class Distance
        {
            public string text { get; set; }
            public int value { get; set; }
        }

        private sealed class Duration
        {
            public string text { get; set; }
            public int value { get; set; }
        }

        private sealed class EndLocation
        {
            public double lat { get; set; }
            public double lng { get; set; }
        }

        private sealed class StartLocation
        {
            public double lat { get; set; }
            public double lng { get; set; }
        }

        private sealed class Distance2
        {
            public string text { get; set; }
            public int value { get; set; }
        }

        private sealed class Duration2
        {
            public string text { get; set; }
            public int value { get; set; }
        }

        private sealed class EndLocation2
        {
            public double lat { get; set; }
            public double lng { get; set; }
        }

        private sealed class Polyline
        {
            public string points { get; set; }
        }

        private sealed class StartLocation2
        {
            public double lat { get; set; }
            public double lng { get; set; }
        }

        private sealed class Step
        {
            public Distance2 distance { get; set; }
            public Duration2 duration { get; set; }
            public EndLocation2 end_location { get; set; }
            public string html_instructions { get; set; }
            public Polyline polyline { get; set; }
            public StartLocation2 start_location { get; set; }
            public string travel_mode { get; set; }
            public string maneuver { get; set; }
        }

        private sealed class Leg
        {
            public Distance distance { get; set; }
            public Duration duration { get; set; }
            public string end_address { get; set; }
            public EndLocation end_location { get; set; }
            public string start_address { get; set; }
            public StartLocation start_location { get; set; }
            public List<Step> steps { get; set; }
            public List<object> via_waypoint { get; set; }
        }

        private sealed class OverviewPolyline
        {
            public string points { get; set; }
        }

        private sealed class Route
        {
            /// <summary>
            /// Read to build the GeoBounds. If it or a corner is missing, the
            /// NullReferenceException is caught in GetDirectionsAsync.
            /// </summary>
            public Bounds bounds { get; set; }
            public string copyrights { get; set; }
            public List<Leg> legs { get; set; }
            public OverviewPolyline overview_polyline { get; set; }
            public string summary { get; set; }
            public List<object> warnings { get; set; }
            public List<object> waypoint_order { get; set; }
        }

        /// <summary>
        /// routes may be null or empty. status is not checked, so an error status shows up only as
        /// no route and a null result.
        /// </summary>
        private sealed class RootObject
        {
            public List<Route> routes { get; set; }
            public string status { get; set; }
        }
        #endregion
    }
}
