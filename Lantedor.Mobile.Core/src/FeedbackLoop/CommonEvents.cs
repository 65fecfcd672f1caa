using Lantedor.FeedbackLoop;

namespace Lantedor.Mobile.Core.FeedbackLoop
{
    /// <summary>
    /// The user cancelled what the current state is doing.
    /// </summary>
    public sealed class CancelEvent : IEvent
    {
    }

    /// <summary>
    /// A side effect's result when it has nothing to report; reducers leave the state as it is.
    /// </summary>
    public sealed class NoEvent : IEvent
    {
    }
}
