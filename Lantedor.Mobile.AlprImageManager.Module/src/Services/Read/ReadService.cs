/*
 * Wraps the read API's update, enforce and delete calls so that exceptions thrown by the API
 * service are caught here and each method reports a success flag instead. An ApiResultException is
 * passed to the shared exception handler as is. Any other exception is wrapped in an
 * InvalidOperationException whose message names the failed action, then handed to the same
 * handler.
 */
using DryIoc;
using Lantedor.Mobile.AlprImageManager.Data.API;
using Lantedor.Mobile.AlprImageManager.Data.Exceptions;
using Lantedor.Mobile.AlprImageManager.Services.API.Interfaces;
using Lantedor.Mobile.AlprImageManager.Services.Exceptions.Interfaces;
using Lantedor.Mobile.AlprImageManager.Services.Read.Interfaces;

namespace Lantedor.Mobile.AlprImageManager.Services.Read;

internal sealed class ReadService : IReadService
{
    private readonly IApiExceptionHandler _apiExceptionHandler;
    private readonly IReadApiService _readApiService;

    public ReadService(IApiExceptionHandler apiExceptionHandler, IReadApiService readApiService)
    {
        // Both dependencies are checked at construction, so a missing one fails here rather than
        // on the first call.
        _apiExceptionHandler = apiExceptionHandler.ThrowIfNull();
        _readApiService = readApiService.ThrowIfNull();
    }

    /// <summary>
    /// On success the tuple carries the ParkingInfo returned by the update; after any caught
    /// failure it is (false, null), so callers must check the flag before using the value.
    /// </summary>
    public async Task<(bool isSuccess, ParkingInfo value)> TryUpdateReadAsync(ReadInfo readInfo)
    {
        try
        {
            var updateResult = await _readApiService.UpdateReadAsync(readInfo);
            return new ( true, updateResult);
        }
        catch (ApiResultException apiResultException)
        {
            _apiExceptionHandler.Handle(apiResultException);
        }
        catch (Exception exception)
        {
            var readServiceException =
                new InvalidOperationException("Has encountered an unknown error, while trying to update the read.", exception);
            _apiExceptionHandler.Handle(readServiceException);
        }

        return (false, null);
    }

    public async Task<bool> TryEnforceReadAsync(ParkingInfo parkingInfo)
    {
        try
        {
            // The enforce call is always sent an empty list of enforced entities; only the read id
            // comes from parkingInfo. A null parkingInfo or ReadInfo throws inside the try and
            // ends as a wrapped InvalidOperationException and a false result.
            IList<EnforcedEntity> enforcedEntities = new List<EnforcedEntity>();
            return await _readApiService.EnforceReadAsync(parkingInfo.ReadInfo.ReadId, enforcedEntities);
        }
        catch (ApiResultException apiResultException)
        {
            _apiExceptionHandler.Handle(apiResultException);
        }
        catch (Exception exception)
        {
            var readServiceException =
                new InvalidOperationException("Has encountered an unknown error, while trying to enforce the read.", exception);
            _apiExceptionHandler.Handle(readServiceException);
        }

        return false;
    }

    public async Task<bool> TryDeleteReadAsync(string readId)
    {
        try
        {
            // The API service's boolean is passed through, so false can come from the service
            // itself as well as from a caught exception.
            return  await _readApiService.DeleteReadAsync(readId);
        }
        catch (ApiResultException apiResultException)
        {
            _apiExceptionHandler.Handle(apiResultException);
        }
        catch (Exception exception)
        {
            var readServiceException =
                new InvalidOperationException("Has encountered an unknown error, while trying to delete the read.", exception);
            _apiExceptionHandler.Handle(readServiceException);
        }

        return false;
    }
}
