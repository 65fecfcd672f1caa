/*
 * Manages the phone's camera feed toward the server: registering it, pushing images, and
 * unregistering it. RegisterCameraFeedAsync stores the unit id returned on success.
 * UpdateCameraImageAsync uses that id to open one push stream when it first needs one and writes
 * each framed image to it. UnregisterCameraFeedAsync closes the stream, forgets the id and asks
 * the server to remove the feed. Access to the stream is serialized by _streamLock, and a failed
 * write discards the stream so the next image opens a new one.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Mobile.Client.Model;
using Lantedor.Mobile.Client.Model.Enumerations;
using Lantedor.Mobile.Interface;
using Lantedor.Mobile.Interfaces.Services;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;

namespace Lantedor.Mobile.General.Services.Streams;

/// <summary>
/// Streams the phone's camera to Security Center: the mobile server enrolls the phone as a camera
/// of a video unit, then takes its images, each sent as its length (4 bytes, big endian) followed
/// by the JPEG, on one upload stream.
/// </summary>
public sealed class LiveStreamService : ILiveStreamService
{
    internal const string CameraFeedUri = "Mobile/camerafeed";

    private readonly IWorkspaceSecurityCenterClient _scClient;
    private readonly IPushStreamService _pushStreamService;
    private readonly ILogger<LiveStreamService> _logger;
    private readonly SemaphoreSlim _streamLock = new(1, 1);
    /// <summary>
    /// Empty means no feed is registered; images are dropped until registration succeeds.
    /// </summary>
    private Guid _unitId = Guid.Empty;
    private Stream _imageStream;

    public LiveStreamService(IWorkspaceSecurityCenterClient scClient, IPushStreamService pushStreamService, ILogger<LiveStreamService> logger)
    {
        _scClient = scClient;
        _pushStreamService = pushStreamService;
        _logger = logger;
    }

    /// <inheritdoc />
    public async Task<CameraActivationResponse> RegisterCameraFeedAsync()
    {
        try
        {
            var response = await _scClient.Rest.ExecuteRequestAsync(CameraFeedUri, "POST", "{}").ConfigureAwait(false);
            // A null response gives a null body and status, which ReadResponse turns into
            // CameraEnrollFailed.
            var activation = ReadResponse(response?.Body, response?.StatusCode);
            if (activation.Success)
            {
                _unitId = activation.UnitId;
            }

            return activation;
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "The camera feed could not be registered");
            return CameraActivationResponse.FromError(CameraActivationErrors.CameraEnrollFailed);
        }
    }

    /// <inheritdoc />
    public async Task<CameraActivationResponse> UnregisterCameraFeedAsync()
    {
        await CloseStreamAsync().ConfigureAwait(false);
        // The id is cleared before the request, so even if the DELETE fails the service no longer
        // counts as registered locally.
        var unitId = _unitId;
        _unitId = Guid.Empty;
        if (unitId == Guid.Empty)
        {
            // With nothing registered, no request is sent and an error is returned.
            return CameraActivationResponse.FromError(CameraActivationErrors.CameraEnrollFailed);
        }

        try
        {
            var response = await _scClient.Rest.ExecuteRequestAsync($"{CameraFeedUri}/{unitId}", "DELETE", null).ConfigureAwait(false);
            // Any 2xx status succeeds; otherwise the response body, when present, becomes the
            // error text.
            return response != null && (int)response.StatusCode >= 200 && (int)response.StatusCode < 300
                ? CameraActivationResponse.FromSuccess(unitId)
                : CameraActivationResponse.FromError(response?.Body ?? CameraActivationErrors.CameraEnrollFailed);
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "The camera feed could not be unregistered");
            return CameraActivationResponse.FromError(exception.Message);
        }
    }

    /// <inheritdoc />
    public async Task UpdateCameraImageAsync(byte[] image)
    {
        // Empty images, and images sent before registration or after unregistration, are ignored.
        if (image == null || image.Length == 0 || _unitId == Guid.Empty)
        {
            return;
        }

        // One image at a time, so frames never interleave on the stream and closing never races
        // with a write.
        await _streamLock.WaitAsync().ConfigureAwait(false);
        try
        {
            // The stream is opened only when none exists; if opening returns null, this image is
            // dropped and the next call tries again.
            _imageStream ??= await _pushStreamService.StartStreamAsync($"/{CameraFeedUri}/{_unitId}/images").ConfigureAwait(false);
            if (_imageStream == null)
            {
                return;
            }

            await _imageStream.WriteAsync(Frame(image)).ConfigureAwait(false);
        }
        catch (Exception exception)
        {
            _logger.LogWarning(exception, "An image of the camera feed could not be sent");
            // Disposed directly rather than through CloseStreamAsync, because this method already
            // holds _streamLock and SemaphoreSlim is not reentrant.
            await DisposeStreamAsync().ConfigureAwait(false);
        }
        finally
        {
            _streamLock.Release();
        }
    }

    /// <summary>
    /// One image as sent on the stream: its length, big endian, then its bytes.
    /// </summary>
    internal static byte[] Frame(byte[] image)
    {
        // Four length bytes, most significant first, then the image; for a 300-byte image (0x12C)
        // the header is 00 00 01 2C and the frame is 304 bytes.
        var frame = new byte[image.Length + 4];
        frame[0] = (byte)(image.Length >> 24);
        frame[1] = (byte)(image.Length >> 16);
        frame[2] = (byte)(image.Length >> 8);
        frame[3] = (byte)image.Length;
        Buffer.BlockCopy(image, 0, frame, 4, image.Length);
        return frame;
    }

    /// <summary>
    /// Reads the server's answer; an answer that is no activation is an error.
    /// </summary>
    internal static CameraActivationResponse ReadResponse(string body, HttpStatusCode? statusCode)
    {
        if (!string.IsNullOrWhiteSpace(body))
        {
            try
            {
                // A body that is not a JSON object, or that fails to parse, falls through to the
                // status code check.
                var json = JToken.Parse(body) as JObject;
                // Success is checked before Error, so a body holding both is read as an
                // activation.
                if (json?["Success"] != null)
                {
                    return CameraActivationResponse.FromJSon(json);
                }

                if (json?["Error"] != null)
                {
                    return CameraActivationResponse.FromError((string)json["Error"]);
                }
            }
            catch (Newtonsoft.Json.JsonException)
            {
            }
        }

        // 401 and 403 map to a privilege error, 402 to a license error, and anything else,
        // including no status, to an enrollment failure.
        return statusCode switch
        {
            HttpStatusCode.Forbidden or HttpStatusCode.Unauthorized => CameraActivationResponse.FromError(CameraActivationErrors.PrivilegeError),
            HttpStatusCode.PaymentRequired => CameraActivationResponse.FromError(CameraActivationErrors.LicenseError),
            _ => CameraActivationResponse.FromError(CameraActivationErrors.CameraEnrollFailed),
        };
    }

    /// <summary>
    /// Takes the lock so the stream is not disposed while an image is being written.
    /// </summary>
    private async Task CloseStreamAsync()
    {
        await _streamLock.WaitAsync().ConfigureAwait(false);
        try
        {
            await DisposeStreamAsync().ConfigureAwait(false);
        }
        finally
        {
            _streamLock.Release();
        }
    }

    /// <summary>
    /// The caller must hold _streamLock; the field is cleared before disposing, so a dispose that
    /// throws still leaves no stream, and the error is only logged.
    /// </summary>
    private async Task DisposeStreamAsync()
    {
        var stream = _imageStream;
        _imageStream = null;
        if (stream != null)
        {
            try
            {
                await stream.DisposeAsync().ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                _logger.LogDebug(exception, "The camera feed stream ended");
            }
        }
    }
}
