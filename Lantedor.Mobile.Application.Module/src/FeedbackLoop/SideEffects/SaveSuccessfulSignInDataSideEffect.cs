using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Application.Services;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;

namespace Lantedor.Mobile.Application.FeedbackLoop.SideEffects;

internal sealed record SuccessfulSignInData(SignInInfo SignInInfo);

internal sealed class SaveSuccessfulSignInDataSideEffect
{
    private readonly IUserIdentityClaimsService _userIdentityClaimsService;
    private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;
    private readonly ISignInHistoryService _signInHistoryService;
    private readonly ISignInInfoTokenService _signInInfoTokenService;
    private readonly Func<SuccessfulSignInData, Task> _signInSucceededCallback;

    public SaveSuccessfulSignInDataSideEffect(IUserIdentityClaimsService userIdentityClaimsService,
                                              IWorkspaceSecurityCenterClient workspaceSecurityCenterClient,
                                              ISignInHistoryService signInHistoryService,
                                              ISignInInfoTokenService signInInfoTokenService,
                                              Func<SuccessfulSignInData, Task> signInSucceededCallback)
    {
        _userIdentityClaimsService = userIdentityClaimsService;
        _workspaceSecurityCenterClient = workspaceSecurityCenterClient;
        _signInHistoryService = signInHistoryService;
        _signInInfoTokenService = signInInfoTokenService;
        _signInSucceededCallback = signInSucceededCallback;
    }

    /// <summary>
    /// Executes this side-effect by saving user info in mobile history and making various post sign-in method calls.
    /// </summary>
    /// <param name="signInInfo">The meta-data describing various details of the current sign-in, including the user's username and the security center endpoint they signed in to.</param>
    /// <returns>No events.</returns>
    public async Task ExecuteAsync(SignInInfo signInInfo)
    {
        var tokenInfoRetrievedTask = new TaskCompletionSource<TokenInfo>();

        // At this point the client is up and running with our access token applied
        // We propagate this information to our consumers

        // The token will not be immediately available to be read, since it is only set once the task completes
        // So we have to wait until the claims update event is called, to be sure we have a validated
        // claim.

        bool isWaitingForTokenBeingAppliedNeeded =
            (string.IsNullOrWhiteSpace(signInInfo.Username) &&
             _userIdentityClaimsService.UserName is null) ||
             _userIdentityClaimsService.UserToken is null;
        if (isWaitingForTokenBeingAppliedNeeded)
        {
            // The handler unsubscribes itself on first call, so it completes the wait at most once
            // per execution.
            _userIdentityClaimsService.ClaimsChanged += OnUserIdentityClaimsChanged;
        }
        else
        {
            // Everything is already available, so the handler runs directly and completes the task
            // before the await below.
            OnUserIdentityClaimsChanged(this, null);
        }

        // If waiting was needed and ClaimsChanged never fires, this await does not return and
        // nothing is saved.
        var retrievedTokenInfo = await tokenInfoRetrievedTask.Task;
        var successfulSignInData = new SuccessfulSignInData(signInInfo);

        // The callback runs before history and token storage, so consumers see the sign-in before
        // it is persisted.
        if (_signInSucceededCallback is not null)
        {
            await _signInSucceededCallback.Invoke(successfulSignInData);
        }

        // Uses signInInfo as updated by the handler, with the username filled in and the
        // load-balanced directories attached.
        _signInHistoryService.SignedInWith(signInInfo);

        await _signInInfoTokenService.StoreTokenInfoAsync(signInInfo, retrievedTokenInfo);

        return;

        void OnUserIdentityClaimsChanged(object sender, EventArgs e)
        {
            _userIdentityClaimsService.ClaimsChanged -= OnUserIdentityClaimsChanged;

            TokenInfo tokenInfo = _userIdentityClaimsService.UserToken;

            if (string.IsNullOrWhiteSpace(signInInfo.Username))
            {
                // Update sign-in info with new username if it was initially empty

                string userName = _userIdentityClaimsService.UserName;
                // Reassigns the captured variable, so the code after the await sees the updated
                // record.
                signInInfo = signInInfo with { Username = userName };
            }

            signInInfo = signInInfo with
            {
                LoadBalancedDirectories =
                    _workspaceSecurityCenterClient.LoadBalancedServers?.ToList() ?? []
            };
            // TrySetResult avoids an exception if the handler is called a second time.
            tokenInfoRetrievedTask.TrySetResult(tokenInfo);
        }
    }
}
