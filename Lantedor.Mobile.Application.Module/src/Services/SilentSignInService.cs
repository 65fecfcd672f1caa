/*
 * Signs the user in to the Security Center without any prompt, in one of two ways. If the
 * bootstrap service reports an earlier successful connection, it waits for the client's Connected
 * event. Otherwise it replays the last sign-in history entry with its stored token.
 * TryGetLatestSignInfoAndTokenAsync is the shared check: SignInWithLatestAsync uses its result to
 * log on, and VerifyCanSilentSignInAsync only reports whether it succeeded.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Client;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Helpers;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Application.Services;

/// <inheritdoc cref="ISilentSignInService"/>
internal sealed class SilentSignInService(
    ISignInHistoryService signInHistoryService,
    Lantedor.Sdk.Rest.Client.Client.Interfaces.ILogonService logonService,
    ILogger<SilentSignInService> logger,
    ISignInInfoTokenService signInInfoTokenService,
    IApplicationBootstrapService applicationBootstrapService,
    IWorkspaceSecurityCenterClient workspaceSecurityCenterClient)
    : ISilentSignInService
{
    public Task SignInAsync()
    {
        // In this branch the returned task completes on the next Connected event, or at once if
        // already logged on.
        if (applicationBootstrapService.DidAppSucceededToConnectAtLeastOnce)
        {
            logger.LogDebug("Wait for sign in to occure");
            return WaitForAutoSignIn();
        }

        logger.LogDebug("Sign in with latest.");
        // In this branch the returned task is already complete, so callers do not wait for the
        // logon. A false result is dropped, and exceptions are only logged.
        SignInWithLatestAsync().OnException(ex => logger.LogError(ex, "An error occured during the sign-in process")).FireAndForget();
        return Task.CompletedTask;
    }

    /// <summary>
    /// Wait for the connection to finish (<see cref="IWorkspaceSecurityCenterClient.Connected"/>).
    /// </summary>
    private Task<bool> WaitForAutoSignIn()
    {
        TaskCompletionSource<bool> connectionSucceededTaskSource = new();

        // Subscribing before the IsLoggedOn check means a connection that lands between the two
        // steps still completes the task.
        workspaceSecurityCenterClient.Connected += WorkspaceSecurityCenterClientOnConnected;

        void WorkspaceSecurityCenterClientOnConnected(object? sender, ConnectedEventArgs e)
        {
            // The handler removes itself, so later connections do nothing. TrySetResult lets it
            // run twice without throwing, for example once from the event and once from the
            // IsLoggedOn check.
            workspaceSecurityCenterClient.Connected -= WorkspaceSecurityCenterClientOnConnected;

            // Connection succeeded
            connectionSucceededTaskSource.TrySetResult(true);
        }

        if (workspaceSecurityCenterClient.IsLoggedOn)
        {
            WorkspaceSecurityCenterClientOnConnected(null, null);
        }

        return connectionSucceededTaskSource.Task;
    }

    /// <summary>
    /// Try to sign in to the Lantedor Security Center.
    /// </summary>
    /// <returns>Returns true when the Lantedor Security Center has been signed in, otherwise false.</returns>
    private async Task<bool> SignInWithLatestAsync()
    {
        (bool success, SignInInfo signInInfo, TokenInfo tokenInfo) = await TryGetLatestSignInfoAndTokenAsync();

        if (success == false)
        {
            return false;
        }

        // signInInfo is not null here, because success is true only when both the entry and its
        // token were found.
        IRestResponse logonResult = await logonService.LogonAsync(new MobileTokenLogonInfo(signInInfo!.Directory, tokenInfo.Token));

        // Any status other than 200 OK, including other 2xx codes, counts as a failed logon.
        if (logonResult.StatusCode != HttpStatusCode.OK)
        {
            logger.LogError("Silent sign-in failed : logon operation failed. Status code : {logonStatusCode}", logonResult.StatusCode);
            return false;
        }

        return true;
    }

    public async Task<bool> VerifyCanSilentSignInAsync()
    {
        var (success, _, _) = await TryGetLatestSignInfoAndTokenAsync();

        return success;
    }

    /// <summary>
    /// Checks run in order: the last sign-in entry, its token, then the token's validity. The first
    /// one missing or invalid logs an error and returns false with null values.
    /// </summary>
    private async Task<(bool Success, SignInInfo? SignInInfo, TokenInfo? DecodedToken)> TryGetLatestSignInfoAndTokenAsync()
    {
        SignInInfo? signInInfo = signInHistoryService.GetLastSignedInWith();

        if (signInInfo == null)
        {
            logger.LogError("Silent sign-in failed : unable to obtain last sign-in details");
            return (false, default, default);
        }

        TokenInfo? token = await signInInfoTokenService.GetTokenInfoAsync(signInInfo);

        if (token == null)
        {
            logger.LogError("Silent sign-in failed : unable to obtain the token");
            return (false, default, default);
        }

        if (token.IsTokenValid == false)
        {
            logger.LogError("Silent sign-in failed : invalid token");
            return (false, default, default);
        }

        return (true, signInInfo, token);
    }
}
