using System.Threading;

namespace Lantedor.FeedbackLoop
{
    /// <summary>
    /// Passed down to every <see cref="IFeedback"/> when a new event is published, provides state and cancellation information to the <see cref="IFeedback"/>.
    /// </summary>
    public class ExecutionContext<TState>
        where TState : IState
    {
        private readonly CancellationToken? _cancellationToken;
        private readonly bool _executionCanBeCancelled;

        /// <summary>
        /// State at the moment the event was published.
        /// </summary>
        public TState State { get; }
        /// <summary>
        /// The <see cref="CancellationToken"/> used to cancel long-running operations at the moment the event got published
        /// <br />
        /// NOTE: This field will be the default <see cref="CancellationToken"/> if the current <see cref="IFeedback"/>'s <see cref="FeedbackFlags"/> doesn't include <see cref="FeedbackFlags.CancelOnNewState"/>
        /// </summary>
        public CancellationToken CancellationToken => _executionCanBeCancelled ? _cancellationToken ?? default : default;

        /// <summary>
        /// Creates a new instance of <see cref="ExecutionContext{TState}"/>.
        /// </summary>
        /// <param name="feedbackFlags">Bitwise enumeration containing a combination of the options in the <see cref="FeedbackFlags"/> enumeration.</param>
        /// <param name="state">The current state.</param>
        /// <param name="cancellationToken">The <see cref="CancellationToken"/> used to cancel long-running operations at the moment the event got published.</param>
        public ExecutionContext(FeedbackFlags feedbackFlags, TState state, CancellationToken? cancellationToken)
        {
            // The token is stored even when cancellation is disabled; the CancellationToken
            // property decides whether it is exposed.
            _cancellationToken = cancellationToken;
            State = state;
            // Only feedbacks flagged CancelOnNewState see the real token; all others get the
            // default token, which never reports cancellation.
            _executionCanBeCancelled = feedbackFlags.HasFlag(FeedbackFlags.CancelOnNewState);
        }

        /// <summary>
        /// Copies the raw token and flag rather than the computed property, so a converted context
        /// keeps the same cancellation behaviour.
        /// </summary>
        internal ExecutionContext(ExecutionContext executionContext)
        {
            _cancellationToken = executionContext._cancellationToken;
            _executionCanBeCancelled = executionContext._executionCanBeCancelled;
            // The cast throws InvalidCastException if State is not a TState, so callers must
            // type-check the state before converting.
            State = (TState)executionContext.State;
        }

        /// <summary>
        /// Returns true if the process should be canceled.
        /// </summary>
        /// <returns><see langword="true"/> if execution should be cancelled, else returns <see langword="false"/>.</returns>
        public bool ExecutionShouldBeCancelled()
        {
            // With cancellation disabled this always returns false, because the default token can
            // never be cancelled.
            return CancellationToken.IsCancellationRequested;
        }
    }

    /// <summary>
    /// Passed down to every <see cref="IFeedback"/> when a new event is published, provides state and cancellation information to the <see cref="IFeedback"/>.
    /// </summary>
    public class ExecutionContext : ExecutionContext<IState>
    {
        /// <inheritdoc />
        public ExecutionContext(FeedbackFlags feedbackFlags, IState state, CancellationToken? cancellationToken)
            : base(feedbackFlags, state, cancellationToken)
        {

        }

        /// <summary>
        /// Converts <see cref="ExecutionContext"/> to a generic <see cref="ExecutionContext{TState}"/>.
        /// </summary>
        internal ExecutionContext<TState> ToGeneric<TState>() where TState : IState
        {
            // Only valid when State is a TState; OnEnterStateInternal checks this with a type test
            // before calling.
            return new ExecutionContext<TState>(this);
        }
    }
}
