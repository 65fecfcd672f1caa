/*
 * State naming the directory whose server status is being checked; the side effect reads it and
 * the reducer reuses it when the result arrives.
 */
using Lantedor.FeedbackLoop;

namespace Lantedor.Mobile.Application.Pages.SignIn.AddOrModifyASystemPage.SideEffects
{
    internal sealed record ValidateServerStatusState(string Directory) : IState;
}
