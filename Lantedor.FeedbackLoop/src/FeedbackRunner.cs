/*
 * Queues a batch of feedbacks against a state, runs them concurrently and raises OnEventPublished
 * with each event a feedback returns. Queue validates its input, tags the batch with one
 * CorrelationId and each feedback with its index, skips feedbacks whose execution context already
 * asks for cancellation, and enqueues the rest. ProcessQueuedFeedbackAsync later runs each item
 * from the shared queue, checking cancellation again first. Because the queue is parallel,
 * OnEventPublished handlers can be invoked from several threads at once.
 */
namespace Lantedor.FeedbackLoop
{
    using Lantedor.FeedbackLoop.Collections;
    using Lantedor.FeedbackLoop.Validation;
    using Microsoft.Extensions.Logging;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    internal class FeedbackRunner : IFeedbackRunner
    {
        private readonly IConcurrentProcessingQueue<FeedbackQueuedItem> _queuedFeedbackProcessingQueue;
        private readonly ILogger _logger;

        private const string CorrelationIdTemplate = "{CorrelationId}";
        private const string PublishedEventTemplate = "{PublishedEvent}";
        private const string FeedbackCountTemplate = "{FeedbackCount}";

        public event EventHandler<EventPublishedEventArgs>? OnEventPublished;

        public FeedbackRunner(IConcurrentProcessingQueueFactory concurrentProcessingQueueFactory, ILogger<IFeedbackRunner> logger)
        {
            // Parallel processing means queued feedbacks, even within one batch, have no
            // guaranteed completion order relative to each other.
            _queuedFeedbackProcessingQueue = concurrentProcessingQueueFactory.Create<FeedbackQueuedItem>(ProcessQueuedFeedbackAsync, parallelProcessing: true);
            _logger = logger;
        }

        private async Task ProcessQueuedFeedbackAsync(FeedbackQueuedItem item)
        {
            IEvent? eventToPublish = null;
            _logger?.LogDebug($"{CorrelationIdTemplate} Executing queued feedback", item.CorrelationId);
            try
            {
                eventToPublish = await item.RunAsync();
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex, $"{CorrelationIdTemplate} An exception was thrown", item.CorrelationId);
            }
            // The result is still null both when the feedback returned null and when it threw, so
            // neither case publishes an event.
            if (eventToPublish != null)
            {
                _logger?.LogDebug($"{CorrelationIdTemplate} Publishing event: {PublishedEventTemplate}", item.CorrelationId, eventToPublish);
                var eventArgs = new EventPublishedEventArgs(eventToPublish, item.ExecutionContext);
                OnEventPublished?.Invoke(this, eventArgs);
            }
        }

        public void Queue(IEnumerable<IFeedback> feedbacksToRun, IState state, CancellationToken? cancellationToken)
        {
            APIInputObjectValidator.ValidateAndThrow(feedbacksToRun, state);

            var correlationId = new CorrelationId();
            var feedbackId = 0;
            _logger?.LogDebug($"{CorrelationIdTemplate} Queueing {FeedbackCountTemplate} feedbacks", correlationId, feedbacksToRun.Count());
            foreach (var feedback in feedbacksToRun)
            {
                var executionContext = new ExecutionContext(feedback.Flags, state, cancellationToken);
                // The index advances even for skipped feedbacks, so ids keep their batch
                // positions: with three feedbacks where the second is cancelled, the queued ones
                // are tagged /0 and /2.
                var id = new IndexedCorrelationId(correlationId, feedbackId++);
                if (executionContext.ExecutionShouldBeCancelled())
                {
                    _logger?.LogDebug($"{CorrelationIdTemplate} Cancelling execution", id);
                    continue;
                }
                _queuedFeedbackProcessingQueue.Enqueue(new FeedbackQueuedItem(feedback, executionContext, id));
            }
        }

        /// <summary>
        /// Carries a feedback, its execution context and its id from Queue to the processing
        /// handler.
        /// </summary>
        internal record FeedbackQueuedItem(IFeedback Feedback, ExecutionContext ExecutionContext, object CorrelationId)
        {
            public Task<IEvent?> RunAsync()
            {
                // Checked again at run time because cancellation may be requested after the item
                // was queued; the null result then publishes nothing.
                if (ExecutionContext.ExecutionShouldBeCancelled())
                    return Task.FromResult<IEvent?>(default);
                return Feedback.ExecuteAsync(ExecutionContext);
            }
        }
    }
}
