/*
 * Event record carrying the single sign-in entry that is targeted for removal.
 */
using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.Data;

namespace Lantedor.Mobile.Application.Pages.SignIn.LandingPage.SideEffects;

internal sealed record RemoveServerEvent( SignInInfo SignInInfoToRemove ) : IEvent;
