/*
 * Runs a state machine driven by events. Events passed to Publish and events raised by the
 * feedback runner all go into one processing queue. The queue handler reduces each event against
 * the current state and stores the result. Storing a new state instance cancels the previous
 * state's token, raises StateChanged and queues every feedback with a fresh token. Start must be
 * called before Publish.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Lantedor.FeedbackLoop.Collections;
using Lantedor.FeedbackLoop.Validation;
using Microsoft.Extensions.Logging;

namespace Lantedor.FeedbackLoop
{
    internal class FeedbackLoop : IFeedbackLoop
    {
        /// <summary>
        /// Holds the source whose token went to the runner with the latest state. It is null until
        /// the first state change and is replaced on every change.
        /// </summary>
        private CancellationTokenSource? _previouslyQueuedFeedbackExecutionCancellationToken;

        private readonly IEnumerable<IFeedback> _feedbacks;
        private readonly IFeedbackRunner _feedbackRunner;
        private readonly ILogger<IFeedbackLoop>? _logger;
        private readonly IStateReducer _stateReducer;
        private readonly IConcurrentProcessingQueue<EventPublishedEventArgs> _queuedPublishedEventsProcessingQueue;
        private readonly IState _initialState;

        private const string PublishedEventTemplate = "{PublishedEvent}";
        private const string CurrentStateTemplate = "{CurrentState}";
        private const string EventToPublishTemplate = "{EventToPublish}";
        private const string InitialStateTemplate = "{InitialState}";

        /// <inheritdoc />
        public event EventHandler<IState>? StateChanged;

        /// <inheritdoc />
        public IState CurrentState
        {
            get => _currentState;
            set
            {
                // Only a change of instance counts, so a reducer that returns the same object
                // queues no feedbacks, while a new but equal record still does.
                if (ReferenceEquals(_currentState, value)) return;
                _currentState = value;
                OnCurrentStateChanged(value);
            }
        }

        private IState _currentState = new NotStartedState();

        public FeedbackLoop(IState initialState, IEnumerable<IFeedback> feedbacks, IFeedbackRunner feedbackRunner,
            IStateReducer stateReducer, IConcurrentProcessingQueueFactory concurrentProcessingQueueFactory, ILogger<IFeedbackLoop>? logger)
        {
            _feedbacks = feedbacks;
            _stateReducer = stateReducer;
            _feedbackRunner = feedbackRunner;
            _logger = logger;
            _queuedPublishedEventsProcessingQueue =
                concurrentProcessingQueueFactory.Create<EventPublishedEventArgs>(ProcessPublishedEvent, false);

            // Routes events produced by feedbacks into the same queue that Publish uses, and
            // Dispose removes this handler.
            _feedbackRunner.OnEventPublished += OnFeedbackRunnerEventPublished;
            _initialState = initialState;
        }

        private void ProcessPublishedEvent(EventPublishedEventArgs eventPublishedEventArgs)
        {
            try
            {
                _logger?.LogDebug("Processing published event: {PublishedEvent}", eventPublishedEventArgs);
                // Contexts built by Publish use FeedbackFlags.None, so their token is the default
                // one and those events are never discarded here. Only contexts carrying a
                // cancelled token are dropped.
                if (eventPublishedEventArgs.ExecutionContext.ExecutionShouldBeCancelled())
                {
                    _logger?.LogDebug("Discarding published event: {PublishedEvent}", eventPublishedEventArgs);
                    return;
                }

                var publishedEvent = eventPublishedEventArgs.PublishedEvent;
                _logger?.LogDebug("Reducing published event: {PublishedEvent}", eventPublishedEventArgs);
                // Reduces against the state that is current when the event is processed, not the
                // one in its context, so each queued event sees the results of the events before
                // it.
                var newState = _stateReducer.Reduce(CurrentState, publishedEvent);
                // A null result is logged and ignored, and the current state is kept.
                if (newState is null)
                {
                    _logger?.LogError("Reduce returned null.");
                    return;
                }

                // The setter can raise StateChanged and queue feedbacks, so exceptions from those
                // are also caught and logged below.
                CurrentState = newState;
            }
            catch (Exception e)
            {
                _logger?.LogError(e, "An exception was thrown while processing a published event");
            }
        }

        private void OnFeedbackRunnerEventPublished(object? sender, EventPublishedEventArgs eventPublishedEventArgs)
        {
            _queuedPublishedEventsProcessingQueue.Enqueue(eventPublishedEventArgs);
        }

        private void OnCurrentStateChanged(IState newCurrentState)
        {
            _logger?.LogDebug("Current state changed to: {CurrentState}", newCurrentState);

            // Cancels the old source before replacing it, which signals work queued for the
            // previous state. The new token goes to this state's feedbacks.
            _previouslyQueuedFeedbackExecutionCancellationToken?.Cancel();
            _previouslyQueuedFeedbackExecutionCancellationToken = new CancellationTokenSource();

            // Subscribers see the new state before its feedbacks are queued.
            StateChanged?.Invoke(this, newCurrentState);
            _feedbackRunner.Queue(_feedbacks, newCurrentState, _previouslyQueuedFeedbackExecutionCancellationToken.Token);
        }

        private void ThrowInvalidOperationIfLoopNotStarted()
        {
            if (CurrentState is NotStartedState)
            {
                throw new InvalidOperationException("Feedback loop isn't started. Please call Start first.");
            }
        }

        /// <summary>
        /// The type is private, so no caller can supply an instance, which makes it a marker for a
        /// loop that has not started.
        /// </summary>
        private sealed record NotStartedState : IState;

        /// <inheritdoc />
        public void Dispose()
        {
            _feedbackRunner.OnEventPublished -= OnFeedbackRunnerEventPublished;
        }

        /// <inheritdoc />
        public void Publish(IEvent eventToPublish)
        {
            ThrowInvalidOperationIfLoopNotStarted();
            APIInputObjectValidator.ValidateAndThrow(eventToPublish);
            _logger?.LogDebug("Publishing event: {EventToPublish}", eventToPublish);
            var executionContext = new ExecutionContext(FeedbackFlags.None, CurrentState, default);
            _queuedPublishedEventsProcessingQueue.Enqueue(new EventPublishedEventArgs(eventToPublish, executionContext));
        }

        /// <inheritdoc />
        public void Start()
        {
            _logger?.LogDebug("Starting feedback loop with {InitialState}", _initialState);
            // Only the first call leaves the placeholder, and setting the initial state queues its
            // feedbacks. Later calls only log a warning.
            if (CurrentState is NotStartedState)
            {
                CurrentState = _initialState;
            }
            else
            {
                _logger?.LogWarning("Start was called when the feedback loop was already started.");
            }
        }
    }
}
