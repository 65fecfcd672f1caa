/*
 * Reads the entry to remove from the RemoveServerState in the execution context, awaits the
 * injected remover delegate for that entry, then reports completion with a new ServerRemovedEvent.
 */
using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.Data;
using ExecutionContext = Lantedor.FeedbackLoop.ExecutionContext;

namespace Lantedor.Mobile.Application.Pages.SignIn.LandingPage.SideEffects;

internal sealed class RemoveServerSideEffect
{
    private Func<SignInInfo, Task> _signInInfoRemoverAsync;

    public RemoveServerSideEffect( Func<SignInInfo, Task> signInInfoRemoverAsync ) => _signInInfoRemoverAsync = signInInfoRemoverAsync;

    public async Task<IEvent> ExecuteAsync( Lantedor.FeedbackLoop.ExecutionContext<RemoveServerState> executionContext )
    {
        var signInInfoToRemove = executionContext.State.SignInInfoToRemove;

        // If the remover throws, the exception propagates and no ServerRemovedEvent is returned.
        await _signInInfoRemoverAsync( signInInfoToRemove );

        return new ServerRemovedEvent();
    }
}
