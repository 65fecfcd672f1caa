using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Mobile.Core.FeedbackLoop.SideEffects
{
    /// <summary>
    /// The state of a page's feedback loop before the page received its navigation parameters.
    /// </summary>
    public sealed class InitialNavigationState : IState
    {
    }

    /// <summary>
    /// The page of the feedback loop was navigated to with <see cref="NavigationParameters"/>.
    /// </summary>
    public sealed class NavigationParametersReceivedEvent : IEvent
    {
        public NavigationParametersReceivedEvent(NavigationParameters navigationParameters)
        {
            NavigationParameters = navigationParameters;
        }

        public NavigationParameters NavigationParameters { get; }
    }
}
