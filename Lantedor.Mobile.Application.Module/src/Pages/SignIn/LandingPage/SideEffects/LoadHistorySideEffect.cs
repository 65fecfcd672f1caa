using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.Data;

namespace Lantedor.Mobile.Application.Pages.SignIn.LandingPage.SideEffects;

/// <summary>
/// Loads the sign-in history.
/// </summary>
internal sealed class LoadHistorySideEffect
{
    /// <summary>
    /// Called on every Execute, so each run reads the history afresh rather than reusing an earlier
    /// result.
    /// </summary>
    private readonly Func<IEnumerable<SignInInfo>> _signInInfoGetter;

    public LoadHistorySideEffect( Func<IEnumerable<SignInInfo>> signInInfoGetter ) => _signInInfoGetter = signInInfoGetter;

    /// <summary>
    /// Executes the load history side effect.
    /// </summary>
    /// <param name="executionContext">The execution context.</param>
    /// <returns>An event with the sign-in history.</returns>
    internal IEvent Execute( Lantedor.FeedbackLoop.ExecutionContext executionContext ) => new SignInHistoryFetchedEvent( _signInInfoGetter() );

    /// <summary>
    /// Represents the event for fetching sign-in history.
    /// </summary>
    /// <param name="SignInHistory">The sign-in history.</param>
    internal sealed record SignInHistoryFetchedEvent( IEnumerable<SignInInfo> SignInHistory ) : IEvent;
}
