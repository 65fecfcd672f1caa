/*
 * Fluent builder in which each With method returns a builder, so a logger factory and feedbacks
 * can be registered by chaining. Build then creates the loop from an initial state and a reducer.
 */
namespace Lantedor.FeedbackLoop
{
    using Microsoft.Extensions.Logging;
    using System.Collections.Generic;

    public interface IFeedbackLoopBuilder
    {
        IFeedbackLoop Build(IState initialState, IStateReducer stateReducer);

        IFeedbackLoopBuilder WithLoggerFactory(ILoggerFactory loggerFactory);
        IFeedbackLoopBuilder WithFeedback(IFeedback feedback);
        IFeedbackLoopBuilder WithFeedbacks(params IFeedback[] feedbacks);
        IFeedbackLoopBuilder WithFeedbacks(IEnumerable<IFeedback> feedbacks);
    }
}
