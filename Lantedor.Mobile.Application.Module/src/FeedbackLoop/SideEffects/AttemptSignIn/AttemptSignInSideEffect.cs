using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Core.OpenID;

namespace Lantedor.Mobile.Application.FeedbackLoop.SideEffects.AttemptSignIn;

/// <summary>
/// Encapsulates the logic related to attempting to sign into an Additional system.
/// </summary>
public sealed class AttemptSignInSideEffect
{
    private readonly IAttemptSignInFeedbackLoopBuilder _attemptSignInFeedbackLoopBuilder;

    /// <summary>
    /// Initializes an instance of <see cref="AttemptSignInSideEffect"/>.
    /// </summary>
    /// <param name="attemptSignInFeedbackLoopBuilder">
    /// Represents the builder that can be used to obtain the feedback loop driven by <see cref="AttemptSignInReducer"/>.
    /// </param>
    public AttemptSignInSideEffect(IAttemptSignInFeedbackLoopBuilder attemptSignInFeedbackLoopBuilder) => _attemptSignInFeedbackLoopBuilder = attemptSignInFeedbackLoopBuilder;

    /// <summary>
    /// Attempts to sign into an add'l system.
    /// </summary>
    /// <param name="signInInfo">
    /// Represents the <see cref="SignInInfo"/> needed to to sign into the add'l system.
    /// </param>
    /// <param name="oidcBrowser">
    /// Represents the UI component to use if the user picked an add'l system that uses OpenID.
    /// </param>
    /// <param name="cancellationToken">Represents the cancellation token that will prematurely abort the flow.</param>
    /// <returns>The result of the sign in attempt into all the provided systems.</returns>
    public async Task<IEvent> ExecuteAsync(SignInInfo signInInfo, IOidcBrowser oidcBrowser, CancellationToken? cancellationToken)
    {
        // The loop's outcome is bridged through this source. The value is true or false on a
        // finished attempt, and the source ends Canceled or Faulted on cancellation or error. Only
        // a completed source holding true is reported as success.
        TaskCompletionSource<bool> waitForAttemptSignInResult = new();
        CancellationTokenRegistration? cancellationTokenRegistration = null;

        // using declaration not possible to be able to cancel the wait for sign in to complete
        IFeedbackLoop? feedbackLoop = null;

        try
        {
            // A null token means the wait can't be cancelled from outside. TrySetCanceled is used
            // because the result may already be set when cancellation fires.
            cancellationTokenRegistration = cancellationToken?.Register(
                () => waitForAttemptSignInResult.TrySetCanceled());

            feedbackLoop = _attemptSignInFeedbackLoopBuilder.Build(signInInfo, oidcBrowser);
            feedbackLoop.StateChanged += (_, state) =>
            {
                // Only the terminal SignInResultState completes the wait; intermediate states are
                // ignored.
                if (state is AttemptSignInReducer.SignInResultState signInResult)
                {
                    // SetResult throws if the source is already completed, for example after a
                    // cancellation, or if a second SignInResultState arrives. That exception is
                    // raised inside the StateChanged handler, not in the awaiting code.
                    waitForAttemptSignInResult.SetResult(signInResult.DidSignInAttemptSucceed);
                }
            };
            // The handler is attached before Start so a terminal state published right away is not
            // missed.
            feedbackLoop.Start();

            // This throws TaskCanceledException when cancelled, and the catch below absorbs it.
            await waitForAttemptSignInResult.Task;
        }
        catch (Exception e)
        {
            // TrySetException does nothing if the source is already completed, including the
            // canceled case, so the exception from Build or Start only fails a still-pending wait.
            // Nothing is rethrown; every failure becomes a false result.
            waitForAttemptSignInResult.TrySetException(e);
        }
        finally
        {
            // The loop is disposed on every path, so a cancelled attempt also stops the loop.
            feedbackLoop?.Dispose();
            cancellationTokenRegistration?.Dispose();
        }

        Task<bool> attemptSignInResultTask = waitForAttemptSignInResult.Task;

        // Canceled, Faulted or false all give DidAttemptSucceed = false.
        return new AttemptSignInResultEvent(attemptSignInResultTask is { IsCompletedSuccessfully: true, Result: true });
    }
}
