/*
 * Ignores its execution context and returns a new ForceServerRefreshEvent on every call.
 */
using Lantedor.FeedbackLoop;

namespace Lantedor.Mobile.Application.Pages.SignIn.LandingPage.SideEffects;

internal sealed class ForceServerRefreshSideEffect
{
    internal IEvent Execute( Lantedor.FeedbackLoop.ExecutionContext _ ) => new ForceServerRefreshEvent();
}
