/*
 * Wraps the history API calls in a try-pattern, so failures come back as a false flag instead of
 * an exception. Each method returns a success flag with the value. On failure it reports the error
 * through IApiExceptionHandler, which logs it and shows an alert, and then it returns false with
 * an empty value. Exceptions that are not ApiResultException are wrapped in
 * InvalidOperationException so they reach the handler's unknown-error path.
 */
using Lantedor.Client.Extensions;
using Lantedor.Mobile.AlprImageManager.Data.API;
using Lantedor.Mobile.AlprImageManager.Data.Exceptions;
using Lantedor.Mobile.AlprImageManager.Providers.Interfaces;
using Lantedor.Mobile.AlprImageManager.Services.API.Interfaces;
using Lantedor.Mobile.AlprImageManager.Services.Exceptions.Interfaces;
using Lantedor.Mobile.AlprImageManager.Services.History.Interfaces;

namespace Lantedor.Mobile.AlprImageManager.Services.History;

internal sealed class HistoryService : IHistoryService
{
    private readonly IDeviceIdProvider _deviceIdProvider;
    private readonly IHistoryApiService _historyApiService;
    private readonly IApiExceptionHandler _apiExceptionHandler;

    public HistoryService(
        IHistoryApiService historyApiService,
        IApiExceptionHandler apiExceptionHandler,
        IDeviceIdProvider deviceIdProvider)
    {
        _deviceIdProvider = deviceIdProvider.ThrowIfNull();
        _historyApiService = historyApiService.ThrowIfNull();
        _apiExceptionHandler = apiExceptionHandler.ThrowIfNull();
    }

    public async Task<(bool isSuccess, IList<ParkingInfo> value)> TryGetReadHistoryAsync(string? plateNumber = null)
    {
        try
        {
            // The device id lookup sits inside the try, so a failure there also ends as the
            // unknown-error alert rather than escaping.
            var deviceId = _deviceIdProvider.GetDeviceId();
            var result = await _historyApiService.GetReadHistoryAsync(deviceId, plateNumber);
            // Newest reads come first: TimestampOffset is sorted descending, so a read at 10:05
            // sorts before one at 09:50.
            var orderedByDescending = result.OrderByDescending(parkingInfo => parkingInfo.ReadInfo.TimestampOffset).ToList();
            return (true, orderedByDescending);
        }
        catch (ApiResultException apiResultException)
        {
            _apiExceptionHandler.Handle(apiResultException);
        }
        catch (Exception exception)
        {
            var historyServiceException = new InvalidOperationException("Has encountered an unknown error, while trying to get read history.", exception);
            _apiExceptionHandler.Handle(historyServiceException);
        }

        // Reached only after a handled failure; the empty list, rather than null, lets callers
        // bind the result without a null check.
        return (false, new List<ParkingInfo>());
    }

    public async Task<(bool isSuccess, string value)> TryGetReadImageAsync(string readId)
    {
        try
        {
            var image = await _historyApiService.GetReadImageAsync(readId);
            return (true, image);
        }
        catch (ApiResultException apiResultException)
        {
            _apiExceptionHandler.Handle(apiResultException);
        }
        catch (Exception exception)
        {
            var historyServiceException = new InvalidOperationException("Has encountered an unknown error, while trying to get read image.", exception);
            _apiExceptionHandler.Handle(historyServiceException);
        }

        return (false, string.Empty);
    }
}
