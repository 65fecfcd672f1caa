/*
 * Geocodes through the Security Center client's REST channel, which forwards Google Geocoding
 * requests under a "/google/" prefix. QueryAsync turns free text into map search results, using a
 * bounds area around the current location. ReverseGeocodeAsync turns a coordinate into the first
 * formatted address. Both methods read the JSON reply into the nested response classes. Both log
 * their failures rather than throwing, so callers get a failure result or null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Client;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Maps;

using Microsoft.Extensions.Logging;

namespace Lantedor.SecurityCenterMobile.Android.Services
{
	internal sealed partial class GoogleMapsGeocoder : IPlatformGeocoder
	{
		private readonly ICommandBuilder _commandBuilder;
		private readonly ILogger _logger;
		public GoogleMapsGeocoder(ICommandBuilder commandBuilder, ILogger<GoogleMapsGeocoder> logger)
		{
			_commandBuilder = commandBuilder;
			_logger = logger;
		}

		/// <summary>
		/// Empty text fails at once, without a request. A request that throws is logged and leaves
		/// the response null, which also becomes a failure.
		/// </summary>
		public async Task<MapSearchResults> QueryAsync(IWorkspaceSecurityCenterClient scClient, IMapService mapService, string searchText, GeoCoordinate currentLocation, CancellationToken? token = null)
		{
			if (string.IsNullOrEmpty(searchText))
			{
				return new MapSearchResults(false);
			}

			IRestResponse globResponse = null;
			try
			{
				var globalBounds = new GeoBounds(currentLocation, 10000);
				// The doubled braces emit a literal {KEY} into the query. The bounds value is
				// appended in its string form.
				var restRequest =
					$"maps/api/geocode/json?address={Uri.EscapeDataString(searchText)}&key={{KEY}}&bounds={globalBounds}";

				globResponse = await scClient.Rest.ExecuteRequestAsync("/google/" + restRequest, "GET", token: token);
			}
			catch (Exception exception)
			{
				_logger.LogError(exception, "Error occured in Google Maps geocoder");
			}

			if (globResponse == null)
			{
				return new MapSearchResults(false);
			}

			MapSearchResults results;
			// Only an OK reply is parsed. A Forbidden reply becomes a failure with a fixed
			// message, and any other status becomes a plain failure.
			switch (globResponse.StatusCode)
			{
				case HttpStatusCode.OK:
					results = GetMapSearchResultsFromRestResponse(globResponse, mapService, searchText);
					break;

				case HttpStatusCode.Forbidden:
					results = new MapSearchResults(false, "Google Maps API key not set.");
					break;

				default:
					results = new MapSearchResults(false);
					break;
			}

			return results;
		}

		/// <summary>
		/// A reply that can't be deserialized gives a failure with "No result for query.". A Google
		/// status of OK gives success, with an empty list if results is null. Any other status
		/// gives a failure carrying Google's error_message.
		/// </summary>
		private MapSearchResults GetMapSearchResultsFromRestResponse(IRestResponse restResponse, IMapService mapService, string searchText)
		{
			bool bSuccess = false;
			var mapSearcherResults = new List<MapSearcherResult>();
			string errorMessage = null;
			GoogleGeoCodeResponse googleGeoCodeResponse = null;
			try
			{
				googleGeoCodeResponse = restResponse.Get<GoogleGeoCodeResponse>();
			}
			catch (Exception exception)
			{
				_logger.LogError(exception, "Error occured while deserializing Google Maps response");
			}

			if (googleGeoCodeResponse == null)
			{
				return new MapSearchResults(false, mapSearcherResults, "No result for query.");
			}
			if (googleGeoCodeResponse.IsSuccess())
			{
				bSuccess = true;
				if (googleGeoCodeResponse.results != null)
				{
					var results = googleGeoCodeResponse.results
						.Select(res => new GeocodingMapSearcherResult(mapService, _commandBuilder, searchText, res));
					mapSearcherResults.AddRange(results);
				}
			}
			else
			{
				errorMessage = googleGeoCodeResponse.error_message;
			}

			return new MapSearchResults(bSuccess, mapSearcherResults, errorMessage);
		}

		/// <summary>
		/// Returns the formatted address of the first result, or null on any failure. Exceptions
		/// are logged, and a non-OK status is logged at information level.
		/// </summary>
		public async Task<string> ReverseGeocodeAsync(IWorkspaceSecurityCenterClient scClient, GeoCoordinate currentLocation, System.Threading.CancellationToken? token = null)
		{
			string result = null;

			try
			{
				// The invariant culture keeps a '.' as the decimal separator. For example,
				// latitude 48.85 stays "48.85" rather than becoming "48,85" under a French
				// culture, which would break the latlng pair.
				var restRequest = string.Create(CultureInfo.InvariantCulture,
					$"maps/api/geocode/json?latlng={currentLocation.Latitude},{currentLocation.Longitude}&key={{KEY}}");

				IRestResponse response =
					await scClient.Rest.ExecuteRequestAsync("/google/" + restRequest, "GET", token: token);

				GoogleGeoCodeResponse googleGeoCodeResponse = null;
				try
				{
					googleGeoCodeResponse = response.Get<GoogleGeoCodeResponse>();
				}
				catch (Exception exception)
				{
					_logger.LogError(exception, "Error occured while deserializing Google Maps response");
				}

				if (googleGeoCodeResponse == null)
				{
					return null;
				}

				if (googleGeoCodeResponse.IsSuccess())
				{
					var results = googleGeoCodeResponse.results;
					if (results == null)
					{
						return null;
					}

					var firstOrDefault = results.FirstOrDefault();
					if (firstOrDefault != null)
					{
						result = firstOrDefault.formatted_address;
					}
				}
				else
				{
					var errorMessage = googleGeoCodeResponse.error_message;
					_logger.LogInformation("Unable to geocode location {location}. " + Environment.NewLine + "{error}", currentLocation, errorMessage);
				}
			}
			catch (Exception exception)
			{
				_logger.LogError(exception, "Error occured in Google Maps geocoder");
			}

			return result;
		}

		sealed class GoogleGeoCodeResponse
		{
			public string error_message { get; set; }
			public string status { get; set; }
			public results[] results { get; set; }

			/// <summary>
			/// The status is compared case-insensitively with "OK", so "ok" also counts. A null
			/// status counts as failure.
			/// </summary>
			public bool IsSuccess()
			{
				return status?.ToUpperInvariant() == "OK";
			}
		}

		/// <summary>
		/// These lower-case property names mirror the keys of the geocode JSON that Get&lt;T&gt;
		/// reads into them.
		/// </summary>
		sealed class results
		{
			public string formatted_address { get; set; }
			public geometry geometry { get; set; }
			public string[] types { get; set; }
			public address_component[] address_components { get; set; }
			public bool partial_match { get; set; }
		}
		sealed class geometry
		{
			public string location_type { get; set; }
			public location location { get; set; }
		}
		sealed class location
		{
			public double lat { get; set; }
			public double lng { get; set; }
		}
		sealed class address_component
		{
			public string long_name { get; set; }
			public string short_name { get; set; }
			public string[] types { get; set; }
		}

		sealed partial class GeocodingMapSearcherResult : MapSearcherResult
		{
			IMapService MapService { get; }
			string Name { get; }

			/// <summary>
			/// Every geocoding result is reported as a location of interest.
			/// </summary>
			public override MapSearchType Type => MapSearchType.LocationOfInterest;

			/// <summary>
			/// Builds a search pin from the result's Location, Name and Title and hands it to the
			/// map service, which places it on the map.
			/// </summary>
			void OnSearchResultTapped()
			{
				var pinInfo = new SearchPinInfo(Location, Name, this.Title);
				MapService.SetSearchPin(pinInfo);
			}
		}
	}
}
