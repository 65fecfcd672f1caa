using System;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.FeedbackLoop.Validation;

namespace Lantedor.FeedbackLoop
{
    /// <inheritdoc />
    public class Feedback : IFeedback
    {
        /// <summary>
        /// Feedbacks are cancellable by default, so work for a superseded state is abandoned unless
        /// the caller passes other flags.
        /// </summary>
        private const FeedbackFlags DefaultFlags = FeedbackFlags.CancelOnNewState;

        /// <summary>
        /// Every public overload is normalised to this single shape, so ExecuteAsync has one path
        /// whatever form the caller supplied.
        /// </summary>
        private readonly Func<ExecutionContext, Task<IEvent>> _sideEffect;

        /// <inheritdoc />
        public FeedbackFlags Flags { get; }

        /// <inheritdoc />
        public async Task<IEvent> ExecuteAsync(ExecutionContext executionContext)
        {
            // The context is validated before the side effect runs, so a rejected context never
            // reaches user code.
            APIInputObjectValidator.ValidateAndThrow(executionContext);
            // A null result means the feedback produced no follow-up event.
            return await _sideEffect(executionContext);
        }

        private Feedback(Func<ExecutionContext, Task<IEvent>> sideEffect, FeedbackFlags flags)
        {
            _sideEffect = sideEffect;
            Flags = flags;
        }

        /// <summary>
        /// No state filter is applied here, so the side effect runs for every state entered.
        /// </summary>
        private static IFeedback OnEnterAnyStateInternal(Func<ExecutionContext, Task<IEvent>> sideEffect, FeedbackFlags flags)
        {
            return new Feedback(sideEffect, flags);
        }

        private static IFeedback OnEnterStateInternal<TState>(Func<ExecutionContext<TState>, Task<IEvent>> sideEffect,
            FeedbackFlags flags) where TState : IState
        {
            // Wraps the typed side effect so it can be stored as an untyped function.
            async Task<IEvent> SideEffect(ExecutionContext executionContext)
            {
                // A state of another type is skipped, and null is returned so no follow-up event
                // is published.
                if (executionContext.State is not TState s) return default;
                // The conversion is safe only after the type test above, since ToGeneric casts
                // State directly.
                return await sideEffect(executionContext.ToGeneric<TState>());
            }

            return new Feedback(SideEffect, flags);
        }

        /// <summary>
        /// Same filter as the generic overload, but the callback receives the untyped context and
        /// no conversion is needed.
        /// </summary>
        private static IFeedback OnEnterStateInternal<TState>(Func<ExecutionContext, Task<IEvent>> sideEffect,
            FeedbackFlags flags) where TState : IState
        {
            async Task<IEvent> SideEffect(ExecutionContext executionContext)
            {
                // Type test alone decides whether the side effect runs; the matched value is not
                // used.
                if (executionContext.State is not TState s) return default;
                return await sideEffect(executionContext);
            }

            return new Feedback(SideEffect, flags);
        }

        /// <summary>
        /// Creates and returns a new asynchronous <see cref="IFeedback"/> for a given <typeparamref name="TState"/>
        /// </summary>
        /// <param name="sideEffect">A function to run when a new state is published. This won't run if the new state isn't of type <typeparamref name="TState"/>. </param>
        /// <param name="flags">Bitwise enumeration containing a combination of the options in the <see cref="FeedbackFlags"/> enumeration.</param>
        /// <typeparam name="TState">Conditional state used to decide whether or not to run the provided <paramref name="sideEffect"/>.</typeparam>
        /// <returns>A new <see cref="IFeedback"/> for a comparable <typeparamref name="TState"/></returns>
        public static IFeedback OnEnterState<TState>(
            Func<ExecutionContext<TState>, Task<IEvent>> sideEffect, FeedbackFlags flags = DefaultFlags)
            where TState : IState
        {
            // Validation happens when the feedback is built, so a null delegate fails here rather
            // than on the first state change.
            APIInputObjectValidator.ValidateAndThrow(sideEffect);

            // Adapts the delegate to the generic internal signature that OnEnterStateInternal
            // expects.
            async Task<IEvent> SideEffect(ExecutionContext<TState> executionContext)
            {
                return await sideEffect(executionContext);
            }

            return OnEnterStateInternal<TState>(SideEffect, flags);
        }

        /// <summary>
        /// Creates and returns a new synchronous <see cref="IFeedback"/> for a given <typeparamref name="TState"/>
        /// </summary>
        /// <param name="sideEffect">A function to run when a new state is published. This won't run if the new state isn't of type <typeparamref name="TState"/>. </param>
        /// <param name="flags">Bitwise enumeration containing a combination of the options in the <see cref="FeedbackFlags"/> enumeration.</param>
        /// <typeparam name="TState">Conditional state used to decide whether or not to run the provided <paramref name="sideEffect"/>.</typeparam>
        /// <returns>A new <see cref="IFeedback"/> for a comparable <typeparamref name="TState"/></returns>
        public static IFeedback OnEnterState<TState>(
            Func<ExecutionContext<TState>, IEvent> sideEffect, FeedbackFlags flags = DefaultFlags)
            where TState : IState
        {
            APIInputObjectValidator.ValidateAndThrow(sideEffect);

            // The synchronous delegate runs on the calling thread, and its result is wrapped in a
            // completed task.
            Task<IEvent> SideEffect(ExecutionContext<TState> executionContext)
            {
                var result = sideEffect(executionContext);
                return Task.FromResult(result);
            }

            return OnEnterStateInternal<TState>(SideEffect, flags);
        }

        /// <summary>
        /// Creates and returns a new synchronous <see cref="IFeedback"/> for a given <typeparamref name="TState"/>
        /// </summary>
        /// <param name="sideEffect">A function to run when a new state is published. This won't run if the new state isn't of type <typeparamref name="TState"/>. </param>
        /// <param name="flags">Bitwise enumeration containing a combination of the options in the <see cref="FeedbackFlags"/> enumeration.</param>
        /// <typeparam name="TState">Conditional state used to decide whether or not to run the provided <paramref name="sideEffect"/>.</typeparam>
        /// <returns>A new <see cref="IFeedback"/> for a comparable <typeparamref name="TState"/></returns>
        public static IFeedback OnEnterState<TState>(
            Action<ExecutionContext<TState>> sideEffect, FeedbackFlags flags = DefaultFlags)
            where TState : IState
        {
            APIInputObjectValidator.ValidateAndThrow(sideEffect);

            // A void delegate always yields null, so this feedback never publishes a follow-up
            // event.
            Task<IEvent> SideEffect(ExecutionContext<TState> executionContext)
            {
                sideEffect(executionContext);
                return Task.FromResult<IEvent>(default);
            }

            return OnEnterStateInternal<TState>(SideEffect, flags);
        }

        /// <summary>
        /// Creates and returns a new asynchronous <see cref="IFeedback"/> for a given <typeparamref name="TState"/> that doesn't return an <see cref="IEvent"/> 
        /// </summary>
        /// <param name="sideEffect">A function to run when a new state is published. This won't run if the new state isn't of type <typeparamref name="TState"/>. </param>
        /// <param name="flags">Bitwise enumeration containing a combination of the options in the <see cref="FeedbackFlags"/> enumeration.</param>
        /// <typeparam name="TState">Conditional state used to decide whether or not to run the provided <paramref name="sideEffect"/>.</typeparam>
        /// <returns>A new <see cref="IFeedback"/> for a comparable <typeparamref name="TState"/></returns>
        public static IFeedback OnEnterState<TState>(
            Func<ExecutionContext<TState>, Task> sideEffect, FeedbackFlags flags = DefaultFlags)
            where TState : IState
        {
            APIInputObjectValidator.ValidateAndThrow(sideEffect);

            // The task is awaited so its exceptions surface through the returned task, and null is
            // then returned as the event.
            async Task<IEvent> SideEffect(ExecutionContext<TState> executionContext)
            {
                await sideEffect(executionContext);
                return default;
            }

            return OnEnterStateInternal<TState>(SideEffect, flags);
        }

        /// <summary>
        /// Creates and returns a new asynchronous <see cref="IFeedback"/> which will run every time a new state of type <typeparamref name="TState"/> is published.
        /// </summary>
        /// <param name="sideEffect">A function to run when a new state is published. This won't run if the new state isn't of type <typeparamref name="TState"/>.</param>
        /// <param name="flags">Bitwise enumeration containing a combination of the options in the <see cref="FeedbackFlags"/> enumeration.</param>
        /// <returns>A new <see cref="IFeedback"/> for a comparable <typeparamref name="TState"/></returns>
        public static IFeedback OnEnterState<TState>(Func<ExecutionContext, Task<IEvent>> sideEffect,
            FeedbackFlags flags = DefaultFlags) where TState : IState
        {
            APIInputObjectValidator.ValidateAndThrow(sideEffect);

            // Keeps the filter on TState while handing the callback the untyped context.
            async Task<IEvent> SideEffect(ExecutionContext executionContext)
            {
                return await sideEffect(executionContext);
            }

            return OnEnterStateInternal<TState>(SideEffect, flags);
        }

        /// <summary>
        /// Creates and returns a new synchronous <see cref="IFeedback"/> which will run every time a new state of type <typeparamref name="TState"/> is published.
        /// </summary>
        /// <param name="sideEffect">A function to run when a new state is published. This won't run if the new state isn't of type <typeparamref name="TState"/>.</param>
        /// <param name="flags">Bitwise enumeration containing a combination of the options in the <see cref="FeedbackFlags"/> enumeration.</param>
        /// <returns>A new <see cref="IFeedback"/> for a comparable <typeparamref name="TState"/></returns>
        public static IFeedback OnEnterState<TState>(Func<ExecutionContext, IEvent> sideEffect,
            FeedbackFlags flags = DefaultFlags) where TState : IState
        {
            APIInputObjectValidator.ValidateAndThrow(sideEffect);

            // The synchronous result is wrapped in a completed task to fit the common asynchronous
            // signature.
            Task<IEvent> SideEffect(ExecutionContext executionContext)
            {
                var result = sideEffect(executionContext);
                return Task.FromResult(result);
            }

            return OnEnterStateInternal<TState>(SideEffect, flags);
        }

        /// <summary>
        /// Creates and returns a new synchronous <see cref="IFeedback"/> which will run every time a new state of type <typeparamref name="TState"/> is published.
        /// </summary>
        /// <param name="sideEffect">A function to run when a new state is published. This won't run if the new state isn't of type <typeparamref name="TState"/>.</param>
        /// <param name="flags">Bitwise enumeration containing a combination of the options in the <see cref="FeedbackFlags"/> enumeration.</param>
        /// <returns>A new <see cref="IFeedback"/> for a comparable <typeparamref name="TState"/></returns>
        public static IFeedback OnEnterState<TState>(Action<ExecutionContext> sideEffect,
            FeedbackFlags flags = DefaultFlags) where TState : IState
        {
            APIInputObjectValidator.ValidateAndThrow(sideEffect);

            // Runs the action, then returns null so no follow-up event is published.
            Task<IEvent> SideEffect(ExecutionContext executionContext)
            {
                sideEffect(executionContext);
                return Task.FromResult<IEvent>(default);
            }

            return OnEnterStateInternal<TState>(SideEffect, flags);
        }

        /// <summary>
        /// Creates and returns a new asynchronous <see cref="IFeedback"/> which will run every time a new state of type <typeparamref name="TState"/> is published and will not return an <see cref="IEvent"/>. 
        /// </summary>
        /// <param name="sideEffect">A function to run when a new state is published. This won't run if the new state isn't of type <typeparamref name="TState"/>.</param>
        /// <param name="flags">Bitwise enumeration containing a combination of the options in the <see cref="FeedbackFlags"/> enumeration.</param>
        /// <returns>A new <see cref="IFeedback"/> for a comparable <typeparamref name="TState"/></returns>
        public static IFeedback OnEnterState<TState>(Func<ExecutionContext, Task> sideEffect,
            FeedbackFlags flags = DefaultFlags) where TState : IState
        {
            APIInputObjectValidator.ValidateAndThrow(sideEffect);

            // Awaits the task before returning null, so the feedback only finishes once the
            // callback finishes.
            async Task<IEvent> SideEffect(ExecutionContext executionContext)
            {
                await sideEffect(executionContext);
                return default;
            }

            return OnEnterStateInternal<TState>(SideEffect, flags);
        }

        /// <summary>
        /// Creates and returns a new synchronous <see cref="IFeedback"/> which will run every time a new state is published.
        /// </summary>
        /// <param name="sideEffect">A function to run when a new state is published.</param>
        /// <param name="flags">Bitwise enumeration containing a combination of the options in the <see cref="FeedbackFlags"/> enumeration.</param>
        /// <returns>A new <see cref="IFeedback"/> that will run on every new state being published.</returns>
        public static IFeedback OnEnterAnyState(Action<ExecutionContext> sideEffect,
            FeedbackFlags flags = DefaultFlags)
        {
            APIInputObjectValidator.ValidateAndThrow(sideEffect);

            // No state filter; runs on every state entered and always returns null.
            Task<IEvent> SideEffect(ExecutionContext executionContext)
            {
                sideEffect(executionContext);
                return Task.FromResult<IEvent>(default);
            }

            return OnEnterAnyStateInternal(SideEffect, flags);
        }
        
        /// <summary>
        /// Creates and returns a new synchronous <see cref="IFeedback"/> which will run every time a new state is published.
        /// </summary>
        /// <param name="sideEffect">A function to run when a new state is published.</param>
        /// <param name="flags">Bitwise enumeration containing a combination of the options in the <see cref="FeedbackFlags"/> enumeration.</param>
        /// <returns>A new <see cref="IFeedback"/> that will run on every new state being published.</returns>
        public static IFeedback OnEnterAnyState(Func<ExecutionContext, IEvent> sideEffect,
            FeedbackFlags flags = DefaultFlags)
        {
            APIInputObjectValidator.ValidateAndThrow(sideEffect);

            // The callback's result, which may be null, becomes the follow-up event.
            Task<IEvent> SideEffect(ExecutionContext executionContext)
            {
                var result = sideEffect(executionContext);
                return Task.FromResult(result);
            }

            return OnEnterAnyStateInternal(SideEffect, flags);
        }

        /// <summary>
        /// Creates and returns a new asynchronous <see cref="IFeedback"/> which will run every time a new state is published and will not return an <see cref="IEvent"/>. 
        /// </summary>
        /// <param name="sideEffect">A function to run when a new state is published.</param>
        /// <param name="flags">Bitwise enumeration containing a combination of the options in the <see cref="FeedbackFlags"/> enumeration.</param>
        /// <returns>A new <see cref="IFeedback"/> that will run on every new state being published.</returns>
        public static IFeedback OnEnterAnyState(Func<ExecutionContext, Task> sideEffect,
            FeedbackFlags flags = DefaultFlags)
        {
            APIInputObjectValidator.ValidateAndThrow(sideEffect);

            // Awaits the callback and then returns null, so no follow-up event is published.
            async Task<IEvent> SideEffect(ExecutionContext executionContext)
            {
                await sideEffect(executionContext);
                return null;
            }

            return OnEnterAnyStateInternal(SideEffect, flags);
        }
        
        /// <summary>
        /// Creates and returns a new asynchronous <see cref="IFeedback"/> which will run every time a new state is published.
        /// </summary>
        /// <param name="sideEffect">A function to run when a new state is published.</param>
        /// <param name="flags">Bitwise enumeration containing a combination of the options in the <see cref="FeedbackFlags"/> enumeration.</param>
        /// <returns>A new <see cref="IFeedback"/> that will run on every new state being published.</returns>
        public static IFeedback OnEnterAnyState(Func<ExecutionContext, Task<IEvent>> sideEffect,
            FeedbackFlags flags = DefaultFlags)
        {
            APIInputObjectValidator.ValidateAndThrow(sideEffect);

            // Passes the awaited event through unchanged.
            async Task<IEvent> SideEffect(ExecutionContext executionContext)
            {
                return await sideEffect(executionContext);
            }

            return OnEnterAnyStateInternal(SideEffect, flags);
        }
    }
}
