/*
 * Turns exceptions from the API layer into a logged error and a localized alert. Handle sends
 * ApiResultException through a status-code table and everything else to a generic unknown-error
 * alert. Both paths log the exception and then call DisplayAlert, which starts the dialog without
 * awaiting it. Title, message and close-button text come from the resource provider, with keys
 * taken by nameof so they stay tied to the generated resource members.
 */
using System.Net;

using Lantedor.Client.Extensions;
using Lantedor.Mobile.AlprImageManager.Data.Exceptions;
using Lantedor.Mobile.AlprImageManager.Data.Models;
using Lantedor.Mobile.AlprImageManager.Services.Exceptions.Interfaces;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Services;
using Lantedor.Resources;

using Microsoft.Extensions.Logging;
using ResourcesStrings = Lantedor.Resources.Resources.Resources;

namespace Lantedor.Mobile.AlprImageManager.Services.Exceptions;

internal sealed class ApiExceptionHandler : IApiExceptionHandler
{
    private readonly ILogger<ApiExceptionHandler> _logger;
    private readonly IPageDialogService _pageDialogService;

    public ApiExceptionHandler(IPageDialogService pageDialogService, ILogger<ApiExceptionHandler> logger)
    {
        _pageDialogService = pageDialogService.ThrowIfNull();
        _logger = logger.ThrowIfNull();
    }

    public void Handle(Exception exception)
    {
        // Only ApiResultException gets a status-specific alert; any other type, including a
        // wrapper around an ApiResultException, falls to the unknown-error alert.
        switch (exception)
        {
            case ApiResultException apiResultException:
                HandleApiException(apiResultException);
                break;
            default:
                HandleException(exception);
                break;
        }
    }

    private void HandleException(Exception exception)
    {
        var message = GetResourceString(nameof(ResourcesStrings.STE_MESSAGE_ERROR_ALPR_IMAGE_MANAGER_UNKNOWN));
        var title = GetResourceString(nameof(ResourcesStrings.STE_TITLE_ERROR_ALPR_IMAGE_MANAGER_UNKNOWN));
        var errorAlertInfo = new ErrorAlertInfo(title, message);
        _logger.LogError(exception: exception, message: exception.Message);
        DisplayAlert(errorAlertInfo);
    }

    private void HandleApiException(ApiResultException exception)
    {
        // 400 and 413 share the bad-request text, while 401 and 500 have their own. Any other
        // status, such as 404 or 403, falls to the unknown-error text.
        var errorAlertInfo = exception.StatusCode switch
        {
            HttpStatusCode.BadRequest or HttpStatusCode.RequestEntityTooLarge => new ErrorAlertInfo(GetResourceString(nameof(ResourcesStrings.STE_TITLE_ERROR_ALPR_IMAGE_MANAGER_BADREQUEST)), GetResourceString(nameof(ResourcesStrings.STE_MESSAGE_ERROR_ALPR_IMAGE_MANAGER_BADREQUEST))),
            HttpStatusCode.Unauthorized => new ErrorAlertInfo(GetResourceString(nameof(ResourcesStrings.STE_TITLE_ERROR_ALPR_IMAGE_MANAGER_UNAUTHORIZED)), GetResourceString(nameof(ResourcesStrings.STE_MESSAGE_ERROR_ALPR_IMAGE_MANAGER_UNAUTHORIZED))),
            HttpStatusCode.InternalServerError => new ErrorAlertInfo(GetResourceString(nameof(ResourcesStrings.STE_TITLE_ERROR_ALPR_IMAGE_MANAGER_INTERNAL_SERVER_ERROR)), GetResourceString(nameof(ResourcesStrings.STE_MESSAGE_ERROR_ALPR_IMAGE_MANAGER_INTERNAL_SERVER_ERROR))),
            _ => new ErrorAlertInfo(GetResourceString(nameof(ResourcesStrings.STE_TITLE_ERROR_ALPR_IMAGE_MANAGER_UNKNOWN)), GetResourceString(nameof(ResourcesStrings.STE_MESSAGE_ERROR_ALPR_IMAGE_MANAGER_UNKNOWN)))
        };
        _logger.LogError(exception: exception, message: exception.Message);
        DisplayAlert(errorAlertInfo);
    }

    private void DisplayAlert(ErrorAlertInfo errorAlertInfo)
    {
        // Handle returns before the alert is shown or closed; a failure of the dialog is logged
        // through OnException rather than thrown back to the caller.
        _pageDialogService.DisplayAlertAsync(title: errorAlertInfo.Title, message: errorAlertInfo.Message, button: GetResourceString(nameof(ResourcesStrings.STR_CLOSE)))
            .OnException(e => _logger.LogError(exception: e, message: e.Message))
            .FireAndForget();
    }

    private string GetResourceString(string resource)
    {
        return ResourcesProvider.GetString(resource, false);
    }
}
