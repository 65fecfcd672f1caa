// Stands in for the phone and MAUI's Android platform: the UI thread's looper and MAUI's dispatcher on it.
using System.Collections.Concurrent;

namespace Lantedor.Host;

/// <summary>
/// The host's UI thread: the thread that creates it runs <see cref="RunFor"/> / <see cref="RunUntilQuiet"/>,
/// which execute the queued work one piece at a time, as Android's main looper does. Every other
/// thread dispatches onto it.
/// </summary>
public sealed class ConsoleDispatcher : IDispatcher
{
    private readonly BlockingCollection<Action> _queue = new();
    private readonly Thread _thread;
    private DateTime _lastWork = DateTime.UtcNow;

    public ConsoleDispatcher()
    {
        _thread = Thread.CurrentThread;
    }

    /// <summary>
    /// The one dispatcher of the host, set by <see cref="Install"/>.
    /// </summary>
    public static ConsoleDispatcher Main { get; private set; }

    /// <summary>
    /// Raised on the UI thread when an action run by the loop throws; the loop goes on.
    /// </summary>
    public event Action<Exception> UnhandledException;

    public bool IsDispatchRequired => Thread.CurrentThread != _thread;

    /// <summary>
    /// Gets how many actions wait in the queue.
    /// </summary>
    public int Pending => _queue.Count;

    /// <summary>
    /// Makes a dispatcher for the calling thread, and sets it as MAUI's dispatcher for every thread
    /// and as the calling thread's synchronization context, so awaits in UI code come back to it.
    /// </summary>
    public static ConsoleDispatcher Install()
    {
        Main = new ConsoleDispatcher();
        DispatcherProvider.SetCurrent(new ConsoleDispatcherProvider(Main));
        SynchronizationContext.SetSynchronizationContext(new ConsoleSynchronizationContext(Main));
        return Main;
    }

    public bool Dispatch(Action action)
    {
        ArgumentNullException.ThrowIfNull(action);
        _queue.Add(action);
        return true;
    }

    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        ArgumentNullException.ThrowIfNull(action);
        Timer timer = null;
        timer = new Timer(_ =>
        {
            timer?.Dispose();
            Dispatch(action);
        });
        timer.Change(delay < TimeSpan.Zero ? TimeSpan.Zero : delay, Timeout.InfiniteTimeSpan);
        return true;
    }

    public IDispatcherTimer CreateTimer() => new ConsoleDispatcherTimer(this);

    /// <summary>
    /// Runs queued work on the calling (UI) thread for <paramref name="duration"/>.
    /// </summary>
    public void RunFor(TimeSpan duration)
    {
        var end = DateTime.UtcNow + duration;
        while (true)
        {
            var left = end - DateTime.UtcNow;
            if (left <= TimeSpan.Zero)
            {
                break;
            }

            RunOne(left < TimeSpan.FromMilliseconds(50) ? left : TimeSpan.FromMilliseconds(50));
        }

        DrainReady();
    }

    /// <summary>
    /// Runs queued work until nothing has been queued for <paramref name="quiet"/>, or
    /// <paramref name="max"/> has passed.
    /// </summary>
    public void RunUntilQuiet(TimeSpan quiet, TimeSpan max)
    {
        var end = DateTime.UtcNow + max;
        _lastWork = DateTime.UtcNow;
        while (DateTime.UtcNow < end && DateTime.UtcNow - _lastWork < quiet)
        {
            RunOne(TimeSpan.FromMilliseconds(20));
        }
    }

    /// <summary>
    /// Runs at most one queued action, waiting up to <paramref name="timeout"/> for one.
    /// </summary>
    public bool RunOne(TimeSpan timeout)
    {
        if (!_queue.TryTake(out var action, timeout))
        {
            return false;
        }

        _lastWork = DateTime.UtcNow;
        try
        {
            action();
        }
        catch (Exception ex)
        {
            UnhandledException?.Invoke(ex);
        }

        return true;
    }

    /// <summary>
    /// Runs every action already queued.
    /// </summary>
    public void DrainReady()
    {
        while (RunOne(TimeSpan.Zero))
        {
        }
    }
}

/// <summary>
/// Gives MAUI the host's single UI dispatcher for every thread, so bindable objects made on any
/// thread find it.
/// </summary>
public sealed class ConsoleDispatcherProvider : IDispatcherProvider
{
    private readonly ConsoleDispatcher _dispatcher;

    public ConsoleDispatcherProvider(ConsoleDispatcher dispatcher)
    {
        _dispatcher = dispatcher;
    }

    public IDispatcher GetForCurrentThread() => _dispatcher;
}

/// <summary>
/// Posts continuations to the UI thread's queue.
/// </summary>
public sealed class ConsoleSynchronizationContext : SynchronizationContext
{
    private readonly ConsoleDispatcher _dispatcher;

    public ConsoleSynchronizationContext(ConsoleDispatcher dispatcher)
    {
        _dispatcher = dispatcher;
    }

    public override void Post(SendOrPostCallback d, object state) => _dispatcher.Dispatch(() => d(state));

    public override void Send(SendOrPostCallback d, object state)
    {
        if (!_dispatcher.IsDispatchRequired)
        {
            d(state);
            return;
        }

        using var done = new ManualResetEventSlim();
        Exception error = null;
        _dispatcher.Dispatch(() =>
        {
            try
            {
                d(state);
            }
            catch (Exception ex)
            {
                error = ex;
            }
            finally
            {
                done.Set();
            }
        });
        done.Wait();
        if (error != null)
        {
            throw error;
        }
    }

    public override SynchronizationContext CreateCopy() => this;
}

/// <summary>
/// A dispatcher timer whose ticks run on the UI thread.
/// </summary>
public sealed class ConsoleDispatcherTimer : IDispatcherTimer
{
    private readonly ConsoleDispatcher _dispatcher;
    private Timer _timer;

    public ConsoleDispatcherTimer(ConsoleDispatcher dispatcher)
    {
        _dispatcher = dispatcher;
    }

    public TimeSpan Interval { get; set; }

    public bool IsRepeating { get; set; } = true;

    public bool IsRunning { get; private set; }

    public event EventHandler Tick;

    public void Start()
    {
        if (IsRunning)
        {
            return;
        }

        IsRunning = true;
        var interval = Interval <= TimeSpan.Zero ? TimeSpan.FromMilliseconds(1) : Interval;
        _timer = new Timer(_ => _dispatcher.Dispatch(OnTick), null, interval, IsRepeating ? interval : Timeout.InfiniteTimeSpan);
    }

    public void Stop()
    {
        if (!IsRunning)
        {
            return;
        }

        IsRunning = false;
        _timer?.Dispose();
        _timer = null;
    }

    private void OnTick()
    {
        if (!IsRunning)
        {
            return;
        }

        if (!IsRepeating)
        {
            Stop();
        }

        Tick?.Invoke(this, EventArgs.Empty);
    }
}
