/*
 * Fetches a device's read history and a single read's image from the history endpoints. Each
 * method builds a relative path from ApiConstants, sends a GET through the REST query service
 * created once in the constructor, and hands the response to IApiResponseService for status
 * checking and deserialization. Any failure is logged and rethrown unchanged, so callers still see
 * the original ApiResultException or other exception.
 */
using Lantedor.Client.Extensions;
using Lantedor.Mobile.AlprImageManager.Data.API;
using Lantedor.Mobile.AlprImageManager.Services.API.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Services;

using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.AlprImageManager.Services.API.Implementation;

internal sealed class HistoryApiService : IHistoryApiService
{
    private readonly IRestQueryService _restQueryService;
    private readonly IApiResponseService _responseService;
    private readonly ILogger _logger;

    public HistoryApiService(
        IScQueryServiceFactory scQueryServiceFactory,
        ILogger<IHistoryApiService> logger,
        IApiResponseService responseService)
    {
        _restQueryService = scQueryServiceFactory.ThrowIfNull().Create();
        _responseService = responseService.ThrowIfNull();
        _logger = logger.ThrowIfNull();
    }

    public async Task<IList<ParkingInfo>> GetReadHistoryAsync(string deviceId, string? plateNumber = null)
    {
        try
        {
            // For deviceId "abc" this gives "v2/history/device/abc?limit=25". The optional plate
            // filter is appended with & because limit already opened the query string.
            var relativePath = $"{ApiConstants.History.HistoryDeviceUrl}/{deviceId}?limit={ApiConstants.History.ReadHistoryLimit}";

            if (!string.IsNullOrEmpty(plateNumber))
            {
                relativePath += "&plateNumber=" + plateNumber;
            }

            var response = await _restQueryService.BuildAndExecuteRequest(verb: HttpVerbs.Get, relativePath: relativePath, null).ConfigureAwait(false);
            return _responseService.HandleApiResponse<IList<ParkingInfo>>(response);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, message: "An error occured while fetching read history {0}", ex.Message);
            throw;
        }
    }

    public async Task<string> GetReadImageAsync(string readId)
    {
        try
        {
            var relativePath = ApiConstants.History.HistoryImageUrl + "/" + readId;
            var response = await _restQueryService.BuildAndExecuteRequest(verb: HttpVerbs.Get, relativePath: relativePath, null).ConfigureAwait(false);
            // The body must be a JSON string literal for the string deserialization to succeed;
            // otherwise the response is parsed as an ApiError.
            return _responseService.HandleApiResponse<string>(response);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, message: "An error occured while fetching read image {0}", ex.Message);
            throw;
        }
    }
}
