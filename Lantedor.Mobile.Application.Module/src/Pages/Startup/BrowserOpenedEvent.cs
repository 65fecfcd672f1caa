/*
 * Marker event that moves HorizonAppStartupState to BrowserOpenedState, which starts with no
 * endpoints.
 */
using Lantedor.FeedbackLoop;

namespace Lantedor.Mobile.Application.Pages.Startup
{
    internal sealed record BrowserOpenedEvent : IEvent;
}
