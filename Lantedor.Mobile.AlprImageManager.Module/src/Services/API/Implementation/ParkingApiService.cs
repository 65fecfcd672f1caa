/*
 * Calls the parking endpoints with POST requests. Permits are looked up by a position that
 * RequestBodyHelper turns into a JSON body, and parking info is searched under a permit id with a
 * serialized SearchCriteria body. Responses go through IApiResponseService, which either returns
 * the typed result or throws. Every exception is logged with the service name and the permit id or
 * position, then rethrown, so the caller's handling decides what the user sees.
 */
using System.Text.Json;

using Lantedor.Client;
using Lantedor.Client.Extensions;
using Lantedor.Mobile.AlprImageManager.Data.API;
using Lantedor.Mobile.AlprImageManager.Helpers;
using Lantedor.Mobile.AlprImageManager.Services.API.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Services;

using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.AlprImageManager.Services.API.Implementation;

internal sealed class ParkingApiService : IParkingApiService
{
    private readonly ILogger _logger;
    private readonly IApiResponseService _responseService;
    private readonly IRestQueryService _restQueryService;

    public ParkingApiService(IScQueryServiceFactory scQueryServiceFactory, IApiResponseService responseService, ILogger<ParkingApiService> logger)
    {
        _restQueryService = scQueryServiceFactory.ThrowIfNull().Create();
        _responseService = responseService.ThrowIfNull();
        _logger = logger.ThrowIfNull();
    }

    public async Task<ParkingPermits> GetParkingPermitsAsync(GeoCoordinate position)
    {
        try
        {
            var content = RequestBodyHelper.GeolocationPositionToApiJsonString(position);
            // The position travels in the body, not the path, so the endpoint is the fixed
            // ParkingPermitsEndpoint.
            var response = await _restQueryService.BuildAndExecuteRequest(verb: HttpVerbs.Post, relativePath: ApiConstants.Parking.ParkingPermitsEndpoint, body: content).ConfigureAwait(false);
            return _responseService.HandleApiResponse<ParkingPermits>(response);
        }
        catch (Exception ex)
        {
            _logger.LogError(exception: ex,
                message: "An error occurred while fetching parking permits in {serviceName}. Received position:{position}",
                nameof(ParkingApiService),
                position);
            throw;
        }
    }

    public async Task<ParkingInfo> GetParkingInfoAsync(string parkingPermitId, SearchCriteria searchCriteria)
    {
        try
        {
            // For permit "p1" the path becomes "v2/parking/search/p1".
            var relativePath = $"{ApiConstants.Parking.SearchEndpoint}/{parkingPermitId}";
            // Serialized with default System.Text.Json options, so the JSON shape follows
            // SearchCriteria's public properties.
            var body = JsonSerializer.Serialize(searchCriteria);
            var response = await _restQueryService.BuildAndExecuteRequest(verb: HttpVerbs.Post, relativePath: relativePath, body: body).ConfigureAwait(false);
            return _responseService.HandleApiResponse<ParkingInfo>(response);
        }
        catch (Exception ex)
        {
            _logger.LogError(exception: ex,
                message: "An error occurred while fetching parking info in {serviceName} with parkingPermitId:{parkingPermitId}.",
                nameof(ParkingApiService),
                parkingPermitId);
            throw;
        }
    }
}
