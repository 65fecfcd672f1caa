/*
 * Event carrying the SignInInfo that was last used to sign in.
 */
using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.Data;

namespace Lantedor.Mobile.Application.FeedbackLoop.SideEffects;

internal sealed record AutoSignInSystemFoundEvent(SignInInfo SignInInfo) : IEvent;
