/*
 * Validation result holding the IsValid flag, the checked sign-in entry and its token, which may
 * be null when invalid.
 */
using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Interfaces.Data;

namespace Lantedor.Mobile.Application.Pages.SignIn.LandingPage.SideEffects;

internal sealed record SignInInfoValidatedEvent( bool IsValid, SignInInfo SignInInfo, TokenInfo TokenInfo ) : IEvent;
