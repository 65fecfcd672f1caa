using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Interfaces.Data;
using ExecutionContext = Lantedor.FeedbackLoop.ExecutionContext;

namespace Lantedor.Mobile.Application.Pages.SignIn.LandingPage.SideEffects;

/// <summary>
/// Determines the validity of the sign-in information.
/// </summary>
internal sealed class DetermineSignInInfoValiditySideEffect
{
    /// <summary>
    /// Executes the sign-in information validity check side effect.
    /// </summary>
    /// <param name="signInInfo">The sign-in information to check.</param>
    /// <param name="tokenGetter">Retrieves the token for the sign-in information.</param>
    /// <returns>An event indicating whether the sign-in information is valid.</returns>
    public async Task<IEvent> ExecuteAsync( SignInInfo signInInfo, Func<SignInInfo, Task<TokenInfo>> tokenGetter )
    {
        // The getter's exceptions are not caught here, so a failed lookup faults the returned task
        // instead of producing an event.
        var token = await tokenGetter( signInInfo );

        // A null token or a token whose IsTokenValid is false both count as invalid; only an
        // explicit true passes.
        if( token?.IsTokenValid == true )
            return new SignInInfoValidatedEvent( true, signInInfo, token );

        else
            return new SignInInfoValidatedEvent( false, signInInfo, token );
    }
}
