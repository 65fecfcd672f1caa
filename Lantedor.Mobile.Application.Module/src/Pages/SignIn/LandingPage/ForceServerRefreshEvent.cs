using Lantedor.FeedbackLoop;

namespace Lantedor.Mobile.Application.Pages.SignIn.LandingPage
{
    /// <summary>
    /// Represents an event indicating a forced server refresh.
    /// </summary>
    public sealed record ForceServerRefreshEvent : IEvent;
}
