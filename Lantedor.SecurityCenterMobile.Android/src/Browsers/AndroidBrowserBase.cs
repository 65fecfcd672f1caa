/*
 * Runs the OpenID sign-in browser step on Android. InvokeAsync checks that both the start and end
 * URLs are non-blank, attaches a handler to the shared activity mediator, opens the browser, and
 * returns a task that ends on the first mediator message or on cancellation. Subclasses decide how
 * the browser is opened and what happens once a result arrives.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.OpenID;
using Lantedor.Mobile.Core.Services;
using Uri = Android.Net.Uri;

namespace Lantedor.SecurityCenterMobile.Android.Browsers;

public abstract class AndroidBrowserBase : IOidcBrowser
{
    protected readonly IApplicationContextProvider ApplicationContextProvider;

    /// <summary>
    /// Shared mediator singleton; all browser instances attach handlers to the same
    /// ActivityMessageReceived event.
    /// </summary>
    private readonly ActivityMediator _activityMediator;

    /// <summary>
    /// Runs inside the mediator handler, before the returned task completes, so subclass work
    /// finishes before callers see the result.
    /// </summary>
    protected abstract void OnBrowserResultReceived(OidcBrowserResult browserResult);

    public AndroidBrowserBase(IApplicationContextProvider applicationContextProvider)
    {
        ApplicationContextProvider = applicationContextProvider;
        _activityMediator = ActivityMediator.Instance;
    }

    public Task<OidcBrowserResult> InvokeAsync(OidcBrowserOptions options, CancellationToken cancellationToken = default)
    {
        // A null, empty or whitespace-only URL throws ArgumentException naming options, before any
        // handler is attached or browser opened.
        if (string.IsNullOrWhiteSpace(options.StartUrl))
        {
            throw new ArgumentException("Missing StartUrl", nameof(options));
        }

        if (string.IsNullOrWhiteSpace(options.EndUrl))
        {
            throw new ArgumentException("Missing EndUrl", nameof(options));
        }

        // Call and get event handler task getter.
        Task<OidcBrowserResult> browserResultGetterTask = GetBrowserResultGetterAsync(cancellationToken);

        // Open the browser, passing in its context
        OpenBrowser(Uri.Parse(options.StartUrl), ApplicationContextProvider.ApplicationContext);

        // Returned without awaiting; the handler was attached synchronously before the browser
        // opened, so a fast reply cannot be missed.
        return browserResultGetterTask;
    }

    protected abstract void OpenBrowser(Uri uri, Context? context = null);

    /// <summary>
    /// The local handler and the TaskCompletionSource are created per call, so each InvokeAsync
    /// waits on its own result.
    /// </summary>
    private async Task<OidcBrowserResult> GetBrowserResultGetterAsync(CancellationToken cancellationToken)
    {
        var browserResultTaskCompletion = new TaskCompletionSource<OidcBrowserResult>();
        void ActivityMediatorMessageReceived(string response)
        {
            // Detaching first means only one message is handled, so SetResult is never called
            // twice on the same completion source.
            _activityMediator.ActivityMessageReceived -= ActivityMediatorMessageReceived;

            // Only the exact string "UserCancel" counts as a cancel; any other response, including
            // an empty one, becomes Success with the raw text kept in Response.
            bool isUserCancelResponse = response == "UserCancel";
            OidcBrowserResult browserResult = new OidcBrowserResult
            {
                ResultType = isUserCancelResponse ? OidcBrowserResultType.UserCancel : OidcBrowserResultType.Success,
                Response = response
            };
            OnBrowserResultReceived(browserResult);
            browserResultTaskCompletion.SetResult(browserResult);
        };

        _activityMediator.ActivityMessageReceived += ActivityMediatorMessageReceived;

        // This task is raced against the browser result below.
        Task userCancelRequestedTask = cancellationToken.WaitForCancellationAsync(500);

        // Wait for either the user cancellation or the browser result.
        if (await Task.WhenAny(userCancelRequestedTask, browserResultTaskCompletion.Task) == userCancelRequestedTask)
        {
            // The user cancelled, so the login is reported as cancelled without waiting for the browser result.
            return new OidcBrowserResult { ResultType = OidcBrowserResultType.UserCancel };
        }

        // Awaiting the already completed task unwraps its OidcBrowserResult.
        return await browserResultTaskCompletion.Task;
    }
}
