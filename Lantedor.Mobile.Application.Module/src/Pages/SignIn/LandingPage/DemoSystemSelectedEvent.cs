using Lantedor.FeedbackLoop;

namespace Lantedor.Mobile.Application.Pages.SignIn.LandingPage
{
    /// <summary>
    /// Represents an event indicating a demo system is selected.
    /// </summary>
    /// <remarks>
    /// This implements the IEvent interface and serves as an event signaling
    /// that a demo system has been chosen in the system.
    /// </remarks>
    public sealed record DemoSystemSelectedEvent : IEvent;
}
