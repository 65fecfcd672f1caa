/*
 * Event that carries the token produced for a sign-in; a null token means failure.
 */
using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.Data;

namespace Lantedor.Mobile.Application.FeedbackLoop.SideEffects;

public sealed record OpenIdTokenRefreshedEvent(SignInInfo SignInInfo, string Token) : IEvent
{
    public bool Succeeded => Token is not null;
}
