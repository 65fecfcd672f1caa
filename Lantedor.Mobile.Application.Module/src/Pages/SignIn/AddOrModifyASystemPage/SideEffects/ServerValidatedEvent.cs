/*
 * Event carrying a checked server status; the reducer reads the status but takes the directory
 * from its own state.
 */
using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Interfaces.Enums;

namespace Lantedor.Mobile.Application.Pages.SignIn.AddOrModifyASystemPage.SideEffects
{
    internal sealed record ServerValidatedEvent(ServerStatus ServerStatus, string Directory) : IEvent;
}
