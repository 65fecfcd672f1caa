/*
 * Waits for a custom URL scheme callback that reports a selected organization, and returns its
 * mobile endpoint and system name. WaitForOrganizationSelectionAsync subscribes to the shared
 * callback event and awaits a task completion source that the handler either cancels or completes.
 * The literal "UserCancel" cancels it. A URL completes it once its query has exactly two
 * parameters, one starting with each key, and both values are present. Other URLs are ignored, the
 * token can cancel the wait, and the handler is unsubscribed whenever the wait ends.
 */
using Lantedor.Mobile.Core.Events;
using Lantedor.Workspace.Data.Horizon;
using Lantedor.Workspace.Services;
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace Lantedor.SecurityCenterMobile.Common.Services;

internal sealed class OrganizationSelectedCustomUrlSchemeCallbackListener : IOrganizationSelectedCustomUrlSchemeCallbackListener
{
    private const string MobileEndpointKey = "mobileEndpoint";
    private const string SystemNameKey = "systemName";

    private readonly CustomUrlSchemeCallbackEvent _customUrlSchemeCallbackEvent;

    public OrganizationSelectedCustomUrlSchemeCallbackListener(CustomUrlSchemeCallbackEvent customUrlSchemeCallbackEvent)
    {
        _customUrlSchemeCallbackEvent = customUrlSchemeCallbackEvent;
    }

    public async Task<OrganizationData> WaitForOrganizationSelectionAsync(CancellationToken cancellationToken)
    {
        var organizationSelectedTaskCompletionSource = new TaskCompletionSource<OrganizationData>();

        _customUrlSchemeCallbackEvent.Subscribe(url =>
        {
            if (url.Equals("UserCancel"))
            {
                organizationSelectedTaskCompletionSource.SetCanceled();
            }
            else
            {
                if (!IsOrganizationSelectedCallback(url))
                {
                    return;
                }

                var parameters = GetParameters(url);
                var mobileEndpoint = parameters.Get(MobileEndpointKey);
                var systemName = parameters.Get(SystemNameKey);

                // The prefix check also accepts keys such as "systemNameX", so a missing exact key
                // is caught here instead. In that case the source stays pending and waiting
                // continues.
                if (mobileEndpoint == null || systemName == null)
                {
                    return;
                }

                var data = new OrganizationData(mobileEndpoint, systemName);

                organizationSelectedTaskCompletionSource.TrySetResult(data);
            }
        });

        // TrySetCanceled and TrySetResult both tolerate a source that the other path has already
        // completed.
        using var tokenCancellationRegistration = cancellationToken.Register(() => organizationSelectedTaskCompletionSource.TrySetCanceled());

        try
        {
            return await organizationSelectedTaskCompletionSource.Task;
        }
        finally
        {
            _customUrlSchemeCallbackEvent.Unsubscribe();
        }
    }

    private NameValueCollection GetParameters(string url)
    {
        var uri = new Uri(url);
        return HttpUtility.ParseQueryString(uri.Query);
    }

    private bool IsOrganizationSelectedCallback(string url)
    {
        try
        {
            var uri = new Uri(url);
            // Counting the '&'-separated entries requires exactly two parameters, so any third
            // parameter, even an unrelated one, rejects the URL.
            var entries = uri.Query.TrimStart('?').Split('&');
            return entries.Length == 2
                && entries.Any(entry => entry.StartsWith(MobileEndpointKey))
                && entries.Any(entry => entry.StartsWith(SystemNameKey));
        }
        catch (Exception)
        {
            return false;
        }
    }
}
