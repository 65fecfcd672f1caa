using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Application.Pages.SignIn.Enums;

namespace Lantedor.Mobile.Application.Pages.SignIn.LandingPage
{
    /// <summary>
    /// Requests the add-or-modify page for a system. Adding a new system passes no sign-in info.
    /// </summary>
    internal sealed record AddOrModifyASystemEvent : IEvent
    {
        public AddOrModifyASystemEvent(AddOrModifyASystemObjective objective, SignInInfo signInInfo = null)
        {
            Objective = objective;
            SignInInfo = signInInfo;
        }

        /// <summary>
        /// The system to modify, or null when a new system is added.
        /// </summary>
        public SignInInfo SignInInfo { get; }

        public AddOrModifyASystemObjective Objective { get; }
    }
}
