/*
 * Internal contract for queueing feedbacks against a state with an optional cancellation token and
 * reporting their events through OnEventPublished.
 */
namespace Lantedor.FeedbackLoop
{
    using System;
    using System.Collections.Generic;
    using System.Threading;

    internal interface IFeedbackRunner
    {
        event EventHandler<EventPublishedEventArgs>? OnEventPublished;

        public void Queue(IEnumerable<IFeedback> feedbacks, IState state, CancellationToken? cancellationToken = default);
    }
}
