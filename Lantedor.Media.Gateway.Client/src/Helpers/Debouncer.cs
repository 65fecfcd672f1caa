/*
 * Delays an action until triggers stop arriving for a set time, but never longer than a cap
 * measured from the first trigger of a burst. Both timers call one callback, which pauses
 * triggering, runs the action and then resumes. Triggers that arrive during the action either
 * schedule one more run or are dropped, as chosen at construction.
 */
using System;
using System.Threading;

namespace Lantedor.Media.Gateway.Client.Helpers
{
    /// <summary>
    /// Debouncer utility
    /// Accumulates triggers of an action to avoid uncessary calls
    /// </summary>
    public class Debouncer : IDisposable
    {
        private Timer m_timer;
        private Timer m_maxTimer;

        private int m_timeout;
        private int m_maxTimeout;

        private Action m_action = null;

        private bool m_suspended = false;

        private bool m_discardOnAction = false;

        private bool m_triggeredWhileSuspended = false;

        private int m_triggerCount = 0;

        public Debouncer(bool discardOnAction, Action action, int timeout, int maxTimeout)
        {
            m_action = action;
            m_timeout = timeout;
            m_maxTimeout = maxTimeout;

            // Created with no due time, so neither timer runs until Trigger calls Change.
            m_timer = new Timer(Timer_callback);
            m_maxTimer = new Timer(Timer_callback);

            m_discardOnAction = discardOnAction;
        }

        public void Trigger()
        {
            // Only the first trigger of a burst arms the cap. With timeout 100 and maxTimeout 500,
            // triggers every 50 ms keep pushing the short timer back, so the cap runs the action
            // at 500 ms.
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

        private void Timer_callback(object state)
        {
            if (m_action == null)
            {
                return;
            }

            // Stops both timers and clears the count, so triggers during the action cannot restart
            // them.
            Suspend();

            try
            {
                m_action();
            }
            catch (Exception e)
            {
                // Failures are only logged, so Resume still runs and the debouncer is not left
                // suspended.
                Console.WriteLine($"Timer_callback {e}");
            }

            Resume();
        }

        private void Suspend()
        {
            m_suspended = true;

            m_timer?.Change(Timeout.Infinite, Timeout.Infinite);
            m_maxTimer?.Change(Timeout.Infinite, Timeout.Infinite);

            m_triggerCount = 0;
        }

        private void Resume()
        {
            m_suspended = false;
            m_triggerCount = 0;

            // Any number of triggers seen during the action start just one new burst.
            if (m_triggeredWhileSuspended && !m_discardOnAction)
            {
                m_triggeredWhileSuspended = false;
                Trigger();
            }
        }

        public void Dispose()
        {
            // With the action cleared, a callback that is already queued returns without running
            // it.
            m_action = null;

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
