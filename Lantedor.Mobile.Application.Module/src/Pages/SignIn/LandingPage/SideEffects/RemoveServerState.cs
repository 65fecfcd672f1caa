/*
 * State record naming the sign-in entry that RemoveServerSideEffect passes to its remover.
 */
using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.Data;

namespace Lantedor.Mobile.Application.Pages.SignIn.LandingPage.SideEffects;

internal sealed record RemoveServerState( SignInInfo SignInInfoToRemove ) : IState;
