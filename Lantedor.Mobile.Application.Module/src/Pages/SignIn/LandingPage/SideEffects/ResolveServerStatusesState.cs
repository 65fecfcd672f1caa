/*
 * State record holding the previous connections as a sequence of sign-in entries.
 */
using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.Data;

namespace Lantedor.Mobile.Application.Pages.SignIn.LandingPage.SideEffects;

internal sealed record ResolveServerStatusesState( IEnumerable<SignInInfo> PreviousConnections ) : IState;
