/*
 * Collects feedbacks and an optional logger factory through chained calls, then builds a loop.
 * Each Build creates a new processing queue factory and shares it between a new runner and the
 * loop, so every built loop has its own runner.
 */
using System.Collections.Generic;
using System.Linq;
using Lantedor.FeedbackLoop.Collections;
using Lantedor.FeedbackLoop.Validation;
using Microsoft.Extensions.Logging;

namespace Lantedor.FeedbackLoop
{
    /// <inheritdoc />
    public class FeedbackLoopBuilder : IFeedbackLoopBuilder
    {
        private readonly List<IFeedback> _feedbacks;
        private ILoggerFactory? _loggerFactory;

        /// <summary>
        /// Create a new instance of <see cref="IFeedbackLoopBuilder"/>
        /// </summary>
        public FeedbackLoopBuilder()
        {
            _feedbacks = new List<IFeedback>();
        }

        /// <inheritdoc />
        public IFeedbackLoopBuilder WithLoggerFactory(ILoggerFactory loggerFactory)
        {
            APIInputObjectValidator.ValidateAndThrow(loggerFactory);
            _loggerFactory = loggerFactory;
            return this;
        }

        /// <inheritdoc />
        public IFeedbackLoopBuilder WithFeedback(IFeedback feedback) => WithFeedbacks(feedback);

        /// <inheritdoc />
        public IFeedbackLoopBuilder WithFeedbacks(params IFeedback[] feedbacks) => WithFeedbacks(feedbacks.AsEnumerable());

        /// <inheritdoc />
        public IFeedbackLoopBuilder WithFeedbacks(IEnumerable<IFeedback> feedbacks)
        {
            APIInputObjectValidator.ValidateAndThrow(feedbacks);
            // Appends entries in the order given and keeps duplicates.
            _feedbacks.AddRange(feedbacks);
            return this;
        }

        /// <inheritdoc />
        public IFeedbackLoop Build(IState initialState, IStateReducer stateReducer)
        {
            APIInputObjectValidator.ValidateAndThrow(initialState, stateReducer);
            var concurrentProcessingQueueFactory = new ConcurrentProcessingQueueFactory();
            // Without a logger factory both loggers are null, and the loop then skips its log
            // calls.
            var feedbackRunner = new FeedbackRunner(concurrentProcessingQueueFactory, _loggerFactory?.CreateLogger<IFeedbackRunner>());
            // Passes the builder's own list, not a copy.
            return new FeedbackLoop(initialState, _feedbacks, feedbackRunner, stateReducer, concurrentProcessingQueueFactory, _loggerFactory?.CreateLogger<IFeedbackLoop>());
        }
    }
}
