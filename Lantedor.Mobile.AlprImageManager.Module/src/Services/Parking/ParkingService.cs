/*
 * Prepares and sends parking lookups for the current device and user. TryGetParkingInfoAsync
 * gathers device and user identity, scales the captured image to a fixed width, rotates it and
 * crops the centre to a square. It then encodes the image as Base64 and sends it with a UTC
 * timestamp and the current position. TryGetParkingPermitsAsync sends only the position. Both fall
 * back to a default position when none is available, and both return a success flag with either
 * the API result or a default object, reporting failures through IApiExceptionHandler.
 */
using CommunityToolkit.Diagnostics;

using Lantedor.Client.Extensions;
using Lantedor.Mobile.AlprImageManager.Data.API;
using Lantedor.Mobile.AlprImageManager.Data.Domain;
using Lantedor.Mobile.AlprImageManager.Data.Exceptions;
using Lantedor.Mobile.AlprImageManager.Providers.Interfaces;
using Lantedor.Mobile.AlprImageManager.Services.API.Interfaces;
using Lantedor.Mobile.AlprImageManager.Services.Exceptions.Interfaces;
using Lantedor.Mobile.AlprImageManager.Services.Parking.Interfaces;
using Lantedor.Mobile.Core.Geolocation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Geolocation;
using Lantedor.Mobile.Interfaces.Services;

namespace Lantedor.Mobile.AlprImageManager.Services.Parking;

internal sealed class ParkingService : IParkingService
{
    /// <summary>
    /// Target width passed to ProportionalResize before rotation and cropping.
    /// </summary>
    private const int DesiredImageWidth = 1280;

    private readonly IApiExceptionHandler _apiExceptionHandler;
    private readonly IDeviceIdProvider _deviceIdProvider;
    private readonly IDeviceInfoService _deviceInfoService;
    private readonly IGeolocationService _geolocationService;
    private readonly IUserIdentityClaimsService _identityClaimsService;
    private readonly IImageProcessingService _imageProcessingService;
    private readonly IParkingApiService _parkingApiService;

    public ParkingService(
        IParkingApiService parkingApiService,
        IGeolocationService geolocationService,
        IApiExceptionHandler apiExceptionHandler,
        IImageProcessingService imageProcessingService,
        IUserIdentityClaimsService identityClaimsService,
        IDeviceInfoService deviceInfoService,
        IDeviceIdProvider deviceIdProvider)
    {
        _parkingApiService = parkingApiService.ThrowIfNull();
        _apiExceptionHandler = apiExceptionHandler.ThrowIfNull();
        _geolocationService = geolocationService.ThrowIfNull();
        _imageProcessingService = imageProcessingService.ThrowIfNull();
        _identityClaimsService = identityClaimsService.ThrowIfNull();
        _deviceInfoService = deviceInfoService.ThrowIfNull();
        _deviceIdProvider = deviceIdProvider.ThrowIfNull();
    }

    public async Task<(bool isSuccess, ParkingInfo value)> TryGetParkingInfoAsync(string parkingPermitId, ImageData image)
    {
        // These guards sit outside the try, so a blank permit id or a null image throws to the
        // caller instead of showing an alert.
        Guard.IsNotNullOrWhiteSpace(parkingPermitId);
        Guard.IsNotNull(image);

        try
        {
            // Gather device information
            var deviceId = _deviceIdProvider.GetDeviceId();
            var deviceName = _deviceInfoService.Name;
            // A missing user id becomes an empty string rather than null in the search criteria.
            var userId = _identityClaimsService.UserId?.ToString() ?? string.Empty;
            // Resize and crop image
            var resizedImage = _imageProcessingService.ProportionalResize(image.Content, DesiredImageWidth);
            var rotatedImage = _imageProcessingService.RotateImage(resizedImage, image.Rotation);
            var (imageWidth, imageHeight) = _imageProcessingService.GetSize(rotatedImage);

            double deltaToSquare = Math.Abs(imageWidth - imageHeight);
            // Half the difference between the sides is trimmed from each end of the longer side.
            // For 1280x960 the delta is 320, so the crop starts at x=160 and yields a 960x960
            // square. An odd delta such as 321 floors to 160, which leaves the extra pixel on the
            // far side.
            var positionCorrection = (int)Math.Floor(deltaToSquare / 2);

            // A square image takes the second branch with a correction of 0, so the crop covers
            // the whole image.
            var croppedImage = imageWidth > imageHeight
                ? _imageProcessingService.CropImage(rotatedImage, positionCorrection, 0, imageHeight, imageHeight)
                : _imageProcessingService.CropImage(rotatedImage, 0, positionCorrection, imageWidth, imageWidth);

            var byte64Image = Convert.ToBase64String(croppedImage);
            // Round-trip ISO 8601 text; because UtcNow has UTC kind, the string ends in Z.
            var timestamp = DateTime.UtcNow.ToString("O");
            var currentPosition = await _geolocationService.GetPositionAsync()
                                  ?? DeviceGeolocation.Default;

            var coordinates = new Coordinates(longitude: currentPosition.ToGeoCoordinate().Longitude, latitude: currentPosition.ToGeoCoordinate().Latitude);
            var searchCriteria = new SearchCriteria(byte64Image, timestamp, deviceId, deviceName, coordinates, userId);

            var apiResult = await _parkingApiService.GetParkingInfoAsync(parkingPermitId, searchCriteria);

            return (true, apiResult);
        }
        catch (ApiResultException apiResultException)
        {
            _apiExceptionHandler.Handle(apiResultException);
        }
        catch (Exception exception)
        {
            var parkingServiceException = new InvalidOperationException("Has encountered an unknown error, while trying to get parking info.", exception);
            _apiExceptionHandler.Handle(parkingServiceException);
        }

        // Reached only after a handled failure, so a false flag always pairs with the default
        // object.
        return (false, ParkingInfo.CreateDefault());
    }

    public async Task<(bool isSuccess, ParkingPermits value)> TryGetParkingPermitsAsync()
    {
        try
        {
            // Same position fallback as the parking-info search, so permits are requested even
            // without a location fix.
            var currentPosition = (await _geolocationService.GetPositionAsync()) ?? DeviceGeolocation.Default;
            var apiResult = await _parkingApiService.GetParkingPermitsAsync(position: currentPosition.ToGeoCoordinate());

            return (true, apiResult);
        }
        catch (ApiResultException apiResultException)
        {
            _apiExceptionHandler.Handle(apiResultException);
        }
        catch (Exception exception)
        {
            var parkingServiceException = new InvalidOperationException("Has encountered an unknown error, while trying to get parking permits.", exception);
            _apiExceptionHandler.Handle(parkingServiceException);
        }

        return (false, ParkingPermits.CreateDefault());
    }
}
