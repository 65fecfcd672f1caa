/*
 * Turns the next custom URL scheme callback into an OIDC browser result for an awaiting caller.
 * WaitForOidcBrowserResultAsync subscribes a handler to the shared callback event, then awaits a
 * task completion source that the handler completes. The literal "UserCancel" cancels the source.
 * A URL whose path is "/callback" becomes an error result when it contains "error=" and a success
 * result otherwise. Any other URL is ignored, so waiting continues. The cancellation token also
 * cancels the wait, and the handler is unsubscribed once the wait ends by any path.
 */
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.OpenID;
using Lantedor.Workspace.Services;
using System;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

using OidcBrowserResult = Lantedor.Mobile.Core.OpenID.OidcBrowserResult;
using OidcBrowserResultType = Lantedor.Mobile.Core.OpenID.OidcBrowserResultType;

namespace Lantedor.SecurityCenterMobile.Common.Services;

internal sealed class OidcBrowserResultCallbackListener : IOidcBrowserResultCallbackListener
{
    private readonly CustomUrlSchemeCallbackEvent _customUrlSchemeCallbackEvent;

    public OidcBrowserResultCallbackListener(CustomUrlSchemeCallbackEvent customUrlSchemeCallbackEvent)
    {
        _customUrlSchemeCallbackEvent = customUrlSchemeCallbackEvent;
    }

    ////////////////////////////////////////////////////////////////////////////////
    /// <inheritdoc />
    ////////////////////////////////////////////////////////////////////////////////
    public async Task<OidcBrowserResult> WaitForOidcBrowserResultAsync(CancellationToken cancellationToken)
    {
        // The handler's callback and the caller's await meet through this source, and the caller
        // stays suspended until one of the branches below or the token completes it.
        var oidcBrowserResultTaskCompletionSource = new TaskCompletionSource<OidcBrowserResult>();

        _customUrlSchemeCallbackEvent.Subscribe(response =>
        {
            if (response.Equals("UserCancel"))
            {
                // Cancelling the source makes the awaited task throw a cancellation exception to
                // the caller instead of returning a result.
                oidcBrowserResultTaskCompletionSource.SetCanceled();
            }
            else
            {
                if (!IsOidcBrowserResult(response))
                {
                    // Callbacks that are not OIDC results leave the source pending, so the caller
                    // keeps waiting for a later callback.
                    return;
                }

                if (response.Contains("error="))
                {
                    oidcBrowserResultTaskCompletionSource.SetResult(CreateError(response));
                }
                else
                {
                    oidcBrowserResultTaskCompletionSource.SetResult(CreateSuccess(response));
                }
            }
        });

        // TrySetCanceled does nothing if the handler has already completed the source. Disposing
        // the registration at method exit keeps the token from reaching the source afterwards.
        using var tokenCancellationRegistration = cancellationToken.Register(() => oidcBrowserResultTaskCompletionSource.TrySetCanceled());

        try
        {
            return await oidcBrowserResultTaskCompletionSource.Task;
        }
        finally
        {
            // Runs after success, error and cancellation alike, so the handler does not outlive
            // this wait.
            _customUrlSchemeCallbackEvent.Unsubscribe();
        }
    }

    ////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    ///     Create successful result
    /// </summary>
    ////////////////////////////////////////////////////////////////////////////////
    private static OidcBrowserResult CreateSuccess(string response)
    {
        return new OidcBrowserResult
        {
            Response = response,
            ResultType = OidcBrowserResultType.Success
        };
    }

    ////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    ///     Create error result
    /// </summary>
    ////////////////////////////////////////////////////////////////////////////////
    private static OidcBrowserResult CreateError(string response)
    {
        var responseParameters = response.Split('&').ToList();
        var description = WebUtility.UrlDecode(responseParameters.FirstOrDefault(x => x.Contains("error_description="))?.Replace("error_description=", ""));
        return new OidcBrowserResult
        {
            ResultType = OidcBrowserResultType.UserDefined_Error,
            Error = description
        };
    }

    ////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    ///     Check if url is OIDC browser result
    /// </summary>
    ////////////////////////////////////////////////////////////////////////////////
    private bool IsOidcBrowserResult(string url)
    {
        try
        {
            var uri = new Uri(url);
            // Only the path is compared, so scheme, host and query can be anything. A string that
            // Uri cannot parse throws and is reported as not a result.
            return uri.AbsolutePath == "/callback";
        }
        catch (Exception)
        {
            return false;
        }
    }
}
