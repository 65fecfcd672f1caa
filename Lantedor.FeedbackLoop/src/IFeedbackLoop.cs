/*
 * Public contract of a loop that exposes its current state, a state-change notification, event
 * publishing, starting and disposal.
 */
namespace Lantedor.FeedbackLoop
{
    using System;

    public interface IFeedbackLoop : IDisposable
    {
        IState CurrentState { get; }

        event EventHandler<IState>? StateChanged;

        void Publish(IEvent eventToPublish);

        void Start();
    }
}
