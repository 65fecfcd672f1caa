/*
 * Builds a sign-in feedback loop from stored sign-in info and an OIDC browser.
 */
using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Core.OpenID;

namespace Lantedor.Mobile.Application.FeedbackLoop.SideEffects.AttemptSignIn;

public interface IAttemptSignInFeedbackLoopBuilder
{
    IFeedbackLoop Build(SignInInfo signInInfo, IOidcBrowser oidcBrowser);
}
