/*
 * Runs one sign-in at a time through the sign-in flow service and wraps the outcome in a
 * SignInResultEvent. ExecuteAsync waits on a semaphore shared by every call on the instance,
 * checks for cancellation, then signs in with a token source linked to the caller's token.
 * Failures reach the optional onSignInFailed callback in two cases: when an exception is caught,
 * and when the returned result did not succeed. In the exception case the event carries a null
 * result, so its Succeeded reports false.
 */
using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.Services;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Diagnostics;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.FeedbackLoop.SideEffects;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Core.Services.Environments;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Workspace;
using Lantedor.Workspace.Services.SignIn;
using Lantedor.Workspace.Services.SignIn.Data;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Lantedor.Resources;
using Lantedor.Workspace.Services;

namespace Lantedor.Mobile.Application.FeedbackLoop.SideEffects;

public sealed record SignInResultEvent(SignInData SignInData, SignInResult SignInResult) : IEvent
{
    public bool Succeeded => SignInResult?.Succeeded ?? false;
};

/// <summary>
/// A side effect for signing in the user.
/// </summary>
public sealed class PerformSignInSideEffect
{
    private readonly ISignInFlowService _signInFlowService;
    private readonly ILogger _logger;
    // Using a semaphore to prevent multiple sign-in operations from running at the same time
    private SemaphoreSlim _signInSemaphore = new SemaphoreSlim(initialCount: 1);

    public PerformSignInSideEffect(
        ISignInFlowService signInFlowService,
        ILoggerFactory loggerFactory)
    {
        _signInFlowService = signInFlowService;
        _logger = loggerFactory.CreateLogger<PerformSignInSideEffect>();
    }

    public async Task<IEvent> ExecuteAsync(SignInData signInData, CancellationToken cancellationToken, Action<SignInResult> onSignInFailed = null)
    {
        SignInResult signInResult;
        try
        {
            // Asynchronous wait yields the calling thread until the running sign-in releases.
            await _signInSemaphore.WaitAsync();

            // Checked after the semaphore is acquired, so a caller cancelled while queued behind
            // another sign-in gets a cancelled result without starting its own sign-in.
            if (cancellationToken.IsCancellationRequested)
            {
                signInResult = SignInResult.CreateCancelledSignInResult();
                return new SignInResultEvent(signInData, signInResult);
            }

            CancellationTokenSource cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            signInResult = await _signInFlowService.SignInAsync(signInData, cancellationTokenSource);
        }
        catch (Exception e)
        {
            if (e is not OperationCanceledException)
            {
                _logger.LogError(e, "A signin error has occurred");
            }

            // A REST failure keeps the server response as the result. Any other exception,
            // including cancellation, becomes a cancelled result with the access-denied text,
            // which only the callback sees.
            if (e is RestResponseException restResponseException)
                signInResult = SignInResult.FromResponse(restResponseException.Response);
            else
            {
                signInResult = SignInResult.CreateCancelledSignInResult(ResourcesProvider.GetString("STR_ACCESS_DENIED"));
            }

            onSignInFailed?.Invoke(signInResult);
            return new SignInResultEvent(signInData, null);
        }
        finally
        {
            // Runs on every exit, including the early cancelled return and the catch path, so the
            // next queued sign-in can proceed.
            _signInSemaphore.Release();
        }

        _logger.LogInformation($"The signIn result for the SignIn is {signInResult}");

        if (!signInResult.Succeeded)
        {
            onSignInFailed?.Invoke(signInResult);
        }

        return new SignInResultEvent(signInData, signInResult);
    }
}
