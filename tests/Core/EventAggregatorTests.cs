/*
 * Tests the broadcast events. All event objects of one type obtained from an aggregator reach the
 * same subscribers. Unsubscribing is scoped to one event object or to one handler. Thread options
 * decide where a subscriber runs, and a failing background subscriber is reported through a static
 * event. Each test removes its subscriptions before it ends.
 */
using Lantedor.Mobile.Core.Events;

namespace Lantedor.Tests.Core;

public class EventAggregatorTests
{
    private sealed class NumberEvent : BroadcastEvent<int>
    {
    }

    private sealed class ThreadEvent : BroadcastEvent<string>
    {
    }

    private sealed class PingEvent : BroadcastEvent
    {
    }

    [Fact]
    public void EveryEventObjectOfATypeReachesAllSubscribersAndFiltersApply()
    {
        var aggregator = new EventAggregator();
        var all = new List<int>();
        var even = new List<int>();
        var first = aggregator.GetEvent<NumberEvent>();
        // Two separate GetEvent calls are made, and publishing goes through a third. The
        // assertions expect all three to share one subscriber list.
        var second = aggregator.GetEvent<NumberEvent>();
        first.Subscribe(all.Add);
        // The predicate filters deliveries: of 1 and 2, only 2 reaches this subscriber.
        second.Subscribe(even.Add, value => value % 2 == 0);

        aggregator.GetEvent<NumberEvent>().Publish(1);
        aggregator.GetEvent<NumberEvent>().Publish(2);

        Assert.Equal(new[] { 1, 2 }, all);
        Assert.Equal(new[] { 2 }, even);
        first.Unsubscribe();
        second.Unsubscribe();
    }

    [Fact]
    public void UnsubscribeRemovesOnlyTheSubscriptionsOfItsEventObjectOrOfTheGivenHandler()
    {
        var aggregator = new EventAggregator();
        int a = 0, b = 0;
        void OnB() => b++;
        var first = aggregator.GetEvent<PingEvent>();
        var second = aggregator.GetEvent<PingEvent>();
        first.Subscribe(() => a++);
        second.Subscribe(OnB);

        // This removes only the subscription made through first. The handler added through second
        // still runs, so b becomes 1 and a stays 0.
        first.Unsubscribe();
        aggregator.GetEvent<PingEvent>().Publish();
        Assert.Equal((0, 1), (a, b));

        // Unsubscribing by handler works through any event object of the type. After it, the
        // publish below reaches no one and the counts stay put.
        aggregator.GetEvent<PingEvent>().Unsubscribe(OnB);
        aggregator.GetEvent<PingEvent>().Publish();
        Assert.Equal((0, 1), (a, b));
    }

    [Fact]
    public async Task ThreadOptionsChooseWhereTheSubscriberRuns()
    {
        // Created with new rather than through an aggregator.
        var threadEvent = new ThreadEvent();
        int publisherThread = -1, publisherThreadCall = -1, requestedSynchronousCall = -1;
        var background = new TaskCompletionSource<int>();
        // With no thread option, the subscriber runs on the publisher's thread.
        threadEvent.Subscribe(_ => publisherThreadCall = Environment.CurrentManagedThreadId);
        threadEvent.Subscribe(_ => background.TrySetResult(Environment.CurrentManagedThreadId), EventThreadOption.BackgroundThread);
        // With Publish's second argument false, this subscriber is expected to run on the
        // publisher's thread as well.
        threadEvent.Subscribe(_ => requestedSynchronousCall = Environment.CurrentManagedThreadId, EventThreadOption.AsyncNonUiThreadIfRequest);

        // A dedicated publisher thread, which the background subscriber can never run on.
        var publisher = new Thread(() =>
        {
            publisherThread = Environment.CurrentManagedThreadId;
            threadEvent.Publish("go", false);
        });
        publisher.Start();
        publisher.Join();

        Assert.Equal(publisherThread, publisherThreadCall);
        Assert.Equal(publisherThread, requestedSynchronousCall);
        // The wait is capped at five seconds, so a background subscriber that never runs fails the
        // test instead of hanging it.
        Assert.NotEqual(publisherThread, await background.Task.WaitAsync(TimeSpan.FromSeconds(5)));
        threadEvent.Unsubscribe();
    }

    [Fact]
    public async Task BackgroundSubscriberFailureIsReportedAndDoesNotStopThePublisher()
    {
        var threadEvent = new ThreadEvent();
        var reported = new TaskCompletionSource<Exception>();
        EventHandler<Exception> onError = (_, exception) => reported.TrySetResult(exception);
        // SubscriberError is static, so the handler is removed in finally to keep it from seeing
        // other tests' errors.
        BroadcastEventBase.SubscriberError += onError;
        try
        {
            threadEvent.Subscribe(_ => throw new InvalidOperationException("boom"), EventThreadOption.AsynchronousWithError);

            // Publish returns normally although the subscriber throws. The exception arrives only
            // through SubscriberError.
            threadEvent.Publish("go");

            var exception = await reported.Task.WaitAsync(TimeSpan.FromSeconds(5));
            Assert.IsType<InvalidOperationException>(exception);
        }
        finally
        {
            BroadcastEventBase.SubscriberError -= onError;
            threadEvent.Unsubscribe();
        }
    }
}
