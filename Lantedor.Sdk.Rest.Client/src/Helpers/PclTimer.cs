using System;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Helpers;

/// <summary>
/// Simple async timer: each tick waits Interval after the previous tick ends; Tick runs on whatever
/// thread resumes after the delay.
/// </summary>
public class PclTimer
{
    public bool IsRunning { get; private set; }
    private int _generation;
    public TimeSpan Interval { get; set; }
    public Action Tick { get; set; }
    public bool RunOnce { get; set; }

    public Action Stopped { get; set; }

    public Action Started { get; set; }

    public PclTimer(TimeSpan interval, Action tick = null, bool runOnce = false)
    {
        Interval = interval;
        Tick = tick;
        RunOnce = runOnce;
    }

    public PclTimer Start()
    {
        if (!IsRunning)
        {
            IsRunning = true;
            _generation++;
            Started?.Invoke();
            // The loop is fire-and-forget, so an exception thrown by Tick ends the loop and is not
            // observed here.
            _ = RunTimer();
        }
        return this;
    }

    public void Stop()
    {
        // Stop does not interrupt a pending delay; the loop notices at the next check. Calling
        // Start again before that starts a new loop and the old one ends at its next check.
        IsRunning = false;
        Stopped?.Invoke();
    }

    private async Task RunTimer()
    {
        var generation = _generation;
        while (IsRunning && generation == _generation)
        {
            await Task.Delay(Interval);
            // need to check again that we're running,
            // we may have stopped the timer while
            // we were waiting
            if (IsRunning && generation == _generation)
            {
                Tick?.Invoke();
                // RunOnce stops after the first tick, which still waits one full Interval.
                if (RunOnce)
                {
                    Stop();
                }
            }
        }
    }
}
