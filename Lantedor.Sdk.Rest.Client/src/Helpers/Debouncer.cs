/*
 * Delays an action or async task until triggers stop arriving for a quiet period, and caps how
 * long a steady stream of triggers can postpone it. Both timers share one callback: the quiet
 * timer restarts on every Trigger, the cap timer starts on the first Trigger of a burst, and
 * whichever fires first runs the work under a semaphore. Triggers during a run are only recorded,
 * and afterwards one of them is replayed unless discardOnAction is set.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Helpers
{
    public class Debouncer : IDisposable
    {
        private Timer m_timer;
        private Timer m_maxTimer;
        private int m_timeout;
        private int m_maxTimeout;
        private Action m_action = null;
        private Func<Task> m_task = null;
        private bool m_suspended = false;
        private bool m_discardOnAction = false;
        private bool m_triggeredWhileSuspended = false;
        private int m_triggerCount = 0;
        private SemaphoreSlim m_semaphore = new SemaphoreSlim(1);

        public Debouncer(bool discardOnAction, Action action, int timeout, int maxTimeout)
        {
            m_action = action;
            m_timeout = timeout;
            m_maxTimeout = maxTimeout;
            // Timers built without a due time stay idle until Trigger gives them one.
            m_timer = new Timer(Timer_callbackAsync);
            m_maxTimer = new Timer(Timer_callbackAsync);
            m_discardOnAction = discardOnAction;
        }

        public Debouncer(bool discardOnAction, Func<Task> task, int timeout, int maxTimeout)
        {
            m_task = task;
            m_timeout = timeout;
            m_maxTimeout = maxTimeout;
            m_timer = new Timer(Timer_callbackAsync);
            m_maxTimer = new Timer(Timer_callbackAsync);
            m_discardOnAction = discardOnAction;
        }

        public void Trigger()
        {
            // With a timeout of 200 ms, a maxTimeout of 1000 ms and a trigger every 100 ms, the
            // quiet timer keeps being pushed back, and the cap timer runs the work at 1000 ms.
            if (m_triggerCount == 0 && !m_suspended)
            {
                m_maxTimer?.Change(m_maxTimeout, Timeout.Infinite);
            }

            m_triggerCount++;
            if (!m_suspended)
            {
                m_timer?.Change(m_timeout, Timeout.Infinite);
            }
            else
            {
                m_triggeredWhileSuspended = true;
            }
        }

        private async void Timer_callbackAsync(object state)
        {
            // Dispose clears both delegates, so a callback that arrives afterwards returns here.
            if (m_action == null && m_task == null) return;

            try
            {
                await m_semaphore.WaitAsync();
                // Both timers are stopped so neither interrupts the run, and zeroing the count
                // lets the next trigger open a new burst.
                Suspend();
                if (m_action != null)
                {
                    m_action();
                }
                else
                {
                    await m_task();
                }
            }
            catch (Exception ex)
            {
                // handle exception
                Console.WriteLine($"Timer_callback {ex}");
            }
            finally
            {
                m_semaphore.Release();
                Resume();
            }
        }

        private void Suspend()
        {
            m_suspended = true;
            m_timer.Change(-1, -1);
            m_maxTimer.Change(-1, -1);
            m_triggerCount = 0;
        }

        private void Resume()
        {
            m_suspended = false;
            m_triggerCount = 0;
            // All triggers received during the run collapse into one replayed Trigger, which opens
            // a fresh cap window because the count was just zeroed.
            if (m_triggeredWhileSuspended && !m_discardOnAction)
            {
                m_triggeredWhileSuspended = false;
                Trigger();
            }
        }

        public void Dispose()
        {
            m_action = null;
            m_task = null;

            if (m_timer != null)
            {
                m_timer.Dispose();
                m_timer = null;
            }

            if (m_maxTimer != null)
            {
                m_maxTimer.Dispose();
                m_maxTimer = null;
            }
        }
    }
}
