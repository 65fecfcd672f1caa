/*
 * Exercises the feedback loop library with a small state machine. A reducer maps the current state
 * and each published event to the next state, and feedbacks registered for entering a state run
 * and may return an event that goes back into the loop. The tests poll for the state they expect
 * instead of assuming that the work is finished when Publish returns.
 */
using System.Collections.Concurrent;
using Lantedor.FeedbackLoop;

namespace Lantedor.Tests.Leaf;

public class FeedbackLoopTests
{
    private sealed record Idle : IState;
    private sealed record Working(int Job) : IState;
    private sealed record Done(string Result) : IState;

    private sealed record Start(int Job) : IEvent;
    private sealed record Finished(string Result) : IEvent;
    private sealed record Stop : IEvent;
    private sealed record Ignored : IEvent;

    private sealed class Reducer : IStateReducer
    {
        /// <summary>
        /// Start only moves Idle to Working, and Stop only moves Working to Idle. Finished leads to
        /// Done from any state. Ignored reduces to null, which the loop must treat as keeping the
        /// current state. Every other pair keeps the state.
        /// </summary>
        public IState Reduce(IState currentState, IEvent publishedEvent) => (currentState, publishedEvent) switch
        {
            (Idle, Start s) => new Working(s.Job),
            (Working, Stop) => new Idle(),
            (_, Finished f) => new Done(f.Result),
            (_, Ignored) => null,
            _ => currentState,
        };
    }

    private static IFeedbackLoop Build(params IFeedback[] feedbacks) =>
        new FeedbackLoopBuilder().WithFeedbacks(feedbacks).Build(new Idle(), new Reducer());

    /// <summary>
    /// Polls every 10 ms for up to 500 tries, about five seconds. It then asserts the type, so a
    /// state that is never reached fails and shows the state actually held.
    /// </summary>
    private static async Task<T> WaitForState<T>(IFeedbackLoop loop) where T : IState
    {
        for (var i = 0; i < 500 && loop.CurrentState is not T; i++)
        {
            await Task.Delay(10);
        }

        return Assert.IsType<T>(loop.CurrentState);
    }

    [Fact]
    public void Publishing_before_start_is_refused()
    {
        using var loop = Build();

        // Publish throws until Start is called, and after Start the loop holds the initial Idle
        // state.
        Assert.Throws<InvalidOperationException>(() => loop.Publish(new Start(1)));

        loop.Start();
        Assert.IsType<Idle>(loop.CurrentState);
    }

    [Fact]
    public async Task Published_events_are_reduced_and_feedbacks_of_the_entered_state_feed_back_events()
    {
        var entered = new ConcurrentQueue<IState>();
        var idleRuns = 0;
        var workingRuns = 0;
        // Entering Working runs the second feedback, which publishes Finished carrying the job
        // number. This drives the loop on to Done with no further event from the test.
        using var loop = Build(
            Feedback.OnEnterState<Idle>((ExecutionContext<Idle> _) => Interlocked.Increment(ref idleRuns), FeedbackFlags.None),
            Feedback.OnEnterState<Working>((ExecutionContext<Working> context) =>
            {
                Interlocked.Increment(ref workingRuns);
                return (IEvent)new Finished($"job {context.State.Job}");
            }));
        loop.StateChanged += (_, state) => entered.Enqueue(state);

        loop.Start();
        loop.Publish(new Start(7));

        var done = await WaitForState<Done>(loop);
        Assert.Equal("job 7", done.Result);
        // StateChanged also reports the initial Idle, before Working(7) and Done. The records
        // compare by value.
        Assert.Equal(new IState[] { new Idle(), new Working(7), new Done("job 7") }, entered.ToArray());
        // The Idle feedback may still be running when Done is reached, so the count waits for it.
        // Each feedback runs exactly once because each state is entered once.
        for (var i = 0; i < 500 && Volatile.Read(ref idleRuns) == 0; i++) await Task.Delay(10);
        Assert.Equal((1, 1), (idleRuns, workingRuns));
    }

    [Fact]
    public async Task A_null_reduction_keeps_the_current_state()
    {
        using var loop = Build();
        loop.Start();

        // The null reduction keeps Idle, so the later Start still applies. Start is only honoured
        // from Idle.
        loop.Publish(new Ignored());
        loop.Publish(new Start(3));

        Assert.Equal(new Working(3), await WaitForState<Working>(loop));
    }

    [Theory]
    [InlineData(FeedbackFlags.CancelOnNewState, false)]
    [InlineData(FeedbackFlags.None, true)]
    public async Task An_event_fed_back_after_its_state_was_left_is_dropped_when_the_feedback_cancels_on_new_state(FeedbackFlags flags, bool applied)
    {
        // started tells the test the feedback is running, release holds the feedback until the
        // test lets it go, and returning shows that it is about to hand back its event.
        var started = new TaskCompletionSource();
        var release = new TaskCompletionSource();
        var returning = new TaskCompletionSource();
        using var loop = Build(Feedback.OnEnterState<Working>(async (ExecutionContext<Working> context) =>
        {
            started.SetResult();
            await release.Task;
            returning.SetResult();
            return (IEvent)new Finished("late");
        }, flags));
        loop.Start();
        loop.Publish(new Start(1));
        await started.Task.WaitAsync(TimeSpan.FromSeconds(5));
        // Stop moves the loop from Working back to Idle while the Working feedback is still
        // blocked.
        loop.Publish(new Stop());
        await WaitForState<Idle>(loop);

        release.SetResult();
        await returning.Task;

        // With no flags, the late Finished still reduces from Idle to Done. With CancelOnNewState
        // it is dropped, which is checked by waiting 300 ms and still seeing Idle.
        if (applied)
        {
            Assert.Equal("late", (await WaitForState<Done>(loop)).Result);
        }
        else
        {
            await Task.Delay(300);
            Assert.IsType<Idle>(loop.CurrentState);
        }
    }
}
