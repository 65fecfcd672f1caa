/*
 * Runs the sign-in sequence: an optional biometric check, a REST sign-in, an interactive password
 * change when the server reports an expired password, and a privilege check before the started
 * status is published. One CancellationTokenSource is passed through the whole sequence and
 * checked after each awaited server step. A cancellation seen at those checks leads to a silent
 * sign-out and a cancelled result. After a password change the sequence re-enters the
 * non-biometric step with the new credentials, so each further expiry prompts again until the user
 * declines or the result is no longer an expired password.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Mobile.Application.Services.Biometrics;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Enums;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Resources;
using Lantedor.Workspace.Events;
using Lantedor.Workspace.Services.SignIn;
using Lantedor.Workspace.Services.SignIn.Data;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Application.Services;

/// <summary>
/// The same identifier string is passed to HasPrivilege after a successful sign-in.
/// </summary>
[Lantedor.Workspace.Attributes.PrivilegeUsage("{99d21656-4500-4044-b715-6737f65796b2}")]
internal sealed class SignInFlowService : ISignInFlowService
{
    private readonly ILogger<SignInFlowService> _logger;
    private readonly IBiometricsEnforcementService _biometricsEnforcementService;
    private readonly IRestSignInService _restSignInService;
    private readonly IChangePasswordService _changePasswordService;
    private readonly ISignInDataUsernameResolverService _signInDataUsernameResolverService;
    private readonly IUserIdentityClaimsService _userIdentityClaimsService;
    private readonly UserSignInStatusUpdateEvent _userSignInStatusUpdateEvent;

    public SignInFlowService(ILogger<SignInFlowService> logger,
                             IBiometricsEnforcementService biometricsEnforcementService,
                             IRestSignInService restSignInService,
                             IChangePasswordService changePasswordService,
                             ISignInDataUsernameResolverService signInDataUsernameResolverService,
                             IUserIdentityClaimsService userIdentityClaimsService,
                             UserSignInStatusUpdateEvent userSignInStatusUpdateEvent)
    {
        _logger = logger;
        _biometricsEnforcementService = biometricsEnforcementService;
        _restSignInService = restSignInService;
        _changePasswordService = changePasswordService;
        _signInDataUsernameResolverService = signInDataUsernameResolverService;
        _userIdentityClaimsService = userIdentityClaimsService;
        _userSignInStatusUpdateEvent = userSignInStatusUpdateEvent;
    }

    public async Task<SignInResult> SignInAsync(ISignInData signInData, CancellationTokenSource? cancellationToken)
    {
        // Without a caller-supplied source, a fresh one is created so later checks need no null
        // handling, but the caller then has no handle to cancel it.
        cancellationToken ??= new CancellationTokenSource();

        // A cancellation already requested here returns a cancelled result with no sign-out call.
        if (cancellationToken!.IsCancellationRequested)
        {
            _logger?.LogDebug("Early cancellation requested");
            return SignInResult.CreateCancelledSignInResult();
        }

        // Biometrics run only in this public entry point, so password-change retries, which call
        // the non-biometric method directly, do not prompt again.
        if (_biometricsEnforcementService.GetAreBiometricsEnabled())
        {
            var biometricsResult = await _biometricsEnforcementService.AuthenticateAsync();
            // A null result and an Authenticated value of false or null both throw instead of
            // returning a SignInResult, so callers must handle the exception.
            if (biometricsResult?.Authenticated != true)
            {
                throw new UserNotAuthorizedException($"{nameof(biometricsResult.Authenticated)}='{biometricsResult?.Authenticated}'");
            }
        }

        return await SignInAsync_WithoutBiometrics(signInData, cancellationToken);
    }

    private async Task<SignInResult> SignInAsync_WithoutBiometrics(ISignInData signInData, CancellationTokenSource cancellationToken)
    {
        var result = await _restSignInService.SignInAsync(signInData, cancellationToken);
        // Whatever the server call returned, a cancellation seen after it produces a silent
        // sign-out and a cancelled result.
        if (cancellationToken.IsCancellationRequested)
        {
            //cancellation sign out will be handled before the login process
            return await SignOutWhileCancellationRequestedAsync();
        }

        if (ShouldChangePassword(result))
        {
            // The result is replaced either by the outcome of the nested sign-in with the new
            // password or by a cancelled result when the user supplies none.
            result = await ChangePasswordAsync(signInData, result.PasswordConstraints, cancellationToken);
        }

        if (cancellationToken.IsCancellationRequested)
        {
            //cancellation sign out will be handled before the login process
            return await SignOutWhileCancellationRequestedAsync();
        }

        // Failed results are returned unchanged, with no sign-out and no status event.
        if (result.Succeeded)
        {
            // A successful sign-in without this privilege is signed out and reported as cancelled
            // with an explanatory message, and no started status is published.
            if (!_userIdentityClaimsService.HasPrivilege("{99d21656-4500-4044-b715-6737f65796b2}"))
            {
                // When a user logs into Security Center Mobile with a role that is not authorized to use the extended mode,
                // return SignInResult as a failure, providing a custom message stating the insufficient privileges.
                await _restSignInService.SignOutAsync(SignOutMethod.SilentlyDisconnect);
                return SignInResult.CreateCancelledSignInResult(ResourcesProvider.GetString("STR_INSUFFICIENT_PRIVILEGES"));
            }
            // Published only once the privilege check has passed.
            _userSignInStatusUpdateEvent.Publish(UserSignInStatus.Stared);
        }

        return result;
    }

    private bool ShouldChangePassword(SignInResult result)
    {
        // Only the exact logon result "PasswordExpired" starts a password change, and every other
        // value passes through.
        if (result.LogonResult == "PasswordExpired")
        {
            return true;
        }

        return false;
    }

    private async Task<SignInResult> ChangePasswordAsync(ISignInData signInData, Lantedor.Sdk.Rest.Client.Client.Interfaces.IPasswordConstraints? passwordConstraints, CancellationTokenSource cancellationToken)
    {
        // When the resolver cannot find a username, its empty string goes both to the
        // change-password prompt and into the new basic sign-in data.
        string? directory = signInData.Directory;
        (bool resolved, string? username) = await _signInDataUsernameResolverService.TryResolveAsync(signInData);

        (bool passwordChanged, string? newPassword) = await _changePasswordService.TryChangePasswordAsync(directory, username, passwordConstraints);
        if (!passwordChanged)
        {
            // User did not provide new password.
            return SignInResult.CreateCancelledSignInResult(ResourcesProvider.GetString("STR_PASSWORD_EXPIRED"));
        }

        // The retry always uses basic data, even when the first attempt used a token. The
        // directory and the known load-balanced servers are carried over.
        var basicSignInData = new SignInData.BasicSignInData(directory, username, newPassword, signInData.KnownLoadBalancedServers);
        return await SignInAsync_WithoutBiometrics(basicSignInData, cancellationToken);
    }

    private async Task<SignInResult> SignOutWhileCancellationRequestedAsync()
    {
        _logger?.LogDebug("Early cancellation requested");
        // The silent sign-out runs before the cancelled result is returned, so a session opened by
        // the preceding server call is not left connected.
        await _restSignInService.SignOutAsync(SignOutMethod.SilentlyDisconnect);
        return SignInResult.CreateCancelledSignInResult();
    }
}
