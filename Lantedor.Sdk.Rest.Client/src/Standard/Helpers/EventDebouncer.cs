/*
 * Collects events into a batch and hands the batch to a callback when the wrapped Debouncer runs
 * its action, which QueueEventAsync triggers once per event. One SemaphoreSlim guards both the
 * pending list and the Debouncer instance, so queuing, handing out a batch and replacing the
 * Debouncer do not interleave.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Standard.Helpers
{
    public class EventDebouncer<T> : IDisposable
    {
        #region Variables

        private int _timeout;
        private int _maxTimeout;
        private readonly SemaphoreSlim _debouncerEventSemaphore = new SemaphoreSlim(1);
        private List<T> _receivedEvents = new List<T>();
        private readonly bool _discardOnAction;
        private readonly Func<IEnumerable<T>, Task> _eventsReceivedCallback;
        private Debouncer _debouncerEvent;

        #endregion

        #region Constructor

        public EventDebouncer(bool discardOnAction, Func<IEnumerable<T>, Task> eventsReceivedCallback, int timeout, int maxTimeout)
        {
            _timeout = timeout;
            _maxTimeout = maxTimeout;
            _discardOnAction = discardOnAction;
            _eventsReceivedCallback = eventsReceivedCallback;
            CreateDebouncer();
        }

        #endregion

        #region IDisposable Support

        public void Dispose()
        {
            _debouncerEvent?.Dispose();
            _debouncerEvent = null;
        }

        #endregion

        private void CreateDebouncer()
        {
            // Exceptions from CallbackAsync are caught and dropped here, so they do not reach the
            // Debouncer.
            _debouncerEvent = new Debouncer(_discardOnAction, async () =>
            {
                try
                {
                    await CallbackAsync();
                }
                catch (Exception)
                {
                }
            }, _timeout, _maxTimeout);
        }

        /// <summary>
        /// Disposing the old instance and creating the new one under the semaphore means
        /// QueueEventAsync triggers only the new instance.
        /// </summary>
        private async Task ReplaceDebouncer()
        {
            try
            {
                await _debouncerEventSemaphore.WaitAsync().ConfigureAwait(false);
                if (_debouncerEvent != null)
                {
                    _debouncerEvent.Dispose();
                }
                CreateDebouncer();
            }
            finally
            {
                _debouncerEventSemaphore.Release();
            }
        }

        public async Task UpdateTimeout(int timeout, int maxTimeout)
        {
            // The Debouncer is replaced only when a value changes, e.g. (500, 2000) to (500,
            // 3000). The same pair leaves the current instance in place. Queued events stay in the
            // list and go out after a later trigger.
            if (timeout != _timeout || maxTimeout != _maxTimeout)
            {
                _timeout = timeout;
                _maxTimeout = maxTimeout;
                await ReplaceDebouncer();
            }
        }

        public async Task QueueEventAsync(T eventReceived)
        {
            try
            {
                await _debouncerEventSemaphore.WaitAsync().ConfigureAwait(false);     

                _receivedEvents.Add(eventReceived);
                // Adding and triggering under the semaphore puts the event either in the batch
                // CallbackAsync is handing out or in the next one.
                _debouncerEvent.Trigger();
            }
            finally
            {
                _debouncerEventSemaphore.Release();
            }
        }

        private async Task CallbackAsync()
        {
            List<T> receivedEvents;

            try
            {
                await _debouncerEventSemaphore.WaitAsync().ConfigureAwait(false);

                // The list is swapped rather than copied and cleared, so later QueueEventAsync
                // calls do not touch the batch handed out.
                receivedEvents = _receivedEvents;
                _receivedEvents = new List<T>();
            }
            finally
            {
                _debouncerEventSemaphore.Release();
            }

            // The callback starts outside the semaphore and is not awaited here, so a slow
            // callback does not hold up queuing.
            _eventsReceivedCallback.Invoke(receivedEvents).FireAndForget();
        }
    }
}
