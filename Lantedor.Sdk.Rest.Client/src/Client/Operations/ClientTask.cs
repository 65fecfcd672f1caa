using System;

using Lantedor.Sdk.Rest.Client.Client.Args;
using Lantedor.Sdk.Rest.Client.Client;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Model;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Operations
{
    public static class ClientTask
    {
        /// <summary>
        /// Awaitable task that finishes when the monitored entity is invalidated, or on timeout. Setfilter initializes connection with the server.
        /// </summary>
        public static Task<bool> WaitForInvalidateAsync(ISecurityCenterClient client, Guid entityMonitored, int timeout, bool setFilter = true)
        {
            return WaitForInvalidateAsync(client, entityMonitored, timeout, null, null, setFilter);
        }

        /// <summary>
        /// Awaitable task that runs executeBeforeWait, then finishes when the monitored entity is invalidated, or on timeout. Setfilter initializes connection with the server.
        /// </summary>
        public static Task<bool> WaitForInvalidateAsync(ISecurityCenterClient client, Guid entityMonitored, int timeout, Task executeBeforeWait, bool setFilter = true)
        {
            return WaitForInvalidateAsync(client, entityMonitored, timeout, executeBeforeWait, null, setFilter);
        }

        /// <summary>
        /// Awaitable task that finishes when the conditionTest task returns true, or on timeout. The condition is tested again each time the monitored entity is invalidated.
        /// </summary>
        public static Task<bool> WaitForInvalidateAsync(ISecurityCenterClient client, Guid entityMonitored, int timeout, Func<Task<bool>> conditionTest, bool setFilter = true)
        {
            return WaitForInvalidateAsync(client, entityMonitored, timeout, null, conditionTest, setFilter);
        }

        /// <summary>
        /// Awaitable task that runs executeBeforeWait, then finishes when the monitored entity is invalidated (or, when given, when conditionTest returns true), or on timeout. Use executeBeforeWait to create the trigger that the condition test will evaluate.
        /// </summary>
        public static async Task<bool> WaitForInvalidateAsync(ISecurityCenterClient client, Guid entityMonitored, int timeout, Task executeBeforeWait, Func<Task<bool>> conditionTest, bool setFilter = true)
        {
            // Kept outside the try so the finally block can tell whether the handler was ever
            // attached.
            EventHandler<EntityInvalidatedArgs> entityInvalidatedEventHandler = null;
            try
            {
                if (setFilter)
                {
                    var filter = new EventFilter();
                    filter.Entities.Add(entityMonitored);

                    // Adds the entity to the server-side event filter so its invalidations are
                    // pushed to this client; pass setFilter false when the filter is already set.
                    await client.AddToSignalRFilterAsync(filter).ConfigureAwait(false);
                }

                var resetEvent = new AsyncManualResetEvent();
                entityInvalidatedEventHandler = (source, args) =>
                {
                    if (args.Id == entityMonitored)
                    {
                        resetEvent.Set();
                    }
                };

                // The handler is attached after the filter is set and before the action runs; the
                // finally block detaches it on every exit path, including exceptions.
                client.EntityInvalidated += entityInvalidatedEventHandler;

                using (var token = new System.Threading.CancellationTokenSource())
                {
                    if (timeout != -1)
                    {
                        // The timeout is in milliseconds and starts before executeBeforeWait runs,
                        // so that action's time counts against it; -1 means wait with no limit.
                        token.CancelAfter(timeout);
                    }

                    if (executeBeforeWait != null)
                    {
                        // executeBeforeWait must be a cold task created with its constructor;
                        // Start throws InvalidOperationException on a task that is already running
                        // or finished. It starts only after the handler is attached so a change it
                        // causes cannot be missed.
                        executeBeforeWait.Start();
                        await executeBeforeWait.ConfigureAwait(false);
                    }

                    // When a condition is given, it is tested before the first wait so a state
                    // already reached by executeBeforeWait ends the call without needing an
                    // invalidation.
                    while (!token.IsCancellationRequested)
                    {
                        if (conditionTest != null)
                        {
                            bool isTrue = await conditionTest().ConfigureAwait(false);

                            if (isTrue)
                            {
                                return isTrue;
                            }
                        }

                        // AsyncManualResetEvent is never reset, so after the first invalidation
                        // this wait returns at once on later passes and the condition is polled in
                        // a tight loop until it is true or the timeout fires.
                        await resetEvent.WaitAsync(token.Token).ConfigureAwait(false);

                        if (conditionTest == null)
                        {
                            // With no condition, one wake is enough: true when the invalidation
                            // arrived, false when the timeout cancelled the wait, assuming
                            // WaitAsync returns on cancellation rather than throwing.
                            return !token.IsCancellationRequested;
                        }

                    }

                    return false;
                }
            }
            finally
            {
                if (entityInvalidatedEventHandler != null)
                {
                    client.EntityInvalidated -= entityInvalidatedEventHandler;
                }
            }
        }

        /// <summary>
        /// Awaitable task that finishes when a specific running status propagates through the entity cache.
        /// </summary>
        public static async Task<bool> WaitForRunningStatusAsync(ISecurityCenterClient client, Guid entityMonitored, string runningStatus, int timeout)
        {
            // Create a cache task
            using (IEntityCacheTask cache = client.BuildEntityMonitor(1000, 10000, new FieldList(nameof(Entity.RunningState))))
            {
                var tcs = new TaskCompletionSource<bool>();

                // The callback is registered before the current state is read, so a change landing
                // between the read and the wait still completes tcs.
                await cache.DetectChangeAsync(entityMonitored, 32u, null, (newEntity, oldEntity) =>
                {
                    if (newEntity.RunningState == runningStatus)
                    {
                        // SetResult throws if called twice, so a second matching change after the
                        // first would fault inside the callback.
                        tcs.SetResult(true);
                    }

                    return Task.CompletedTask;
                });

                // The cached entity may already be in the target state, in which case no change
                // would ever be reported and the wait would only end on timeout.
                var e = await cache.GetEntityAsync<Entity>(entityMonitored, true);
                if (e.RunningState == runningStatus)
                {
                    return true;
                }

                // Any exception from the wait, including the timeout, is swallowed and reported as
                // false.
                try
                {
                    // Wait the task event to complete
                    return await tcs.Task.WithTimeout(timeout);
                }
                catch (Exception)
                {
                }

                return false;
            }
        }

        /// <summary>
        /// Awaitable task that finishes when an event is received, given by the event type and source entity that are compared with the attributes of the EventReceivedArgs received.
        /// </summary>
        public static Task<EventReceivedArgs> WaitForEventAsync(ISecurityCenterClient client, Guid entityMonitored, string eventType, int timeout)
        {
            // -1 as customEventId is only used when eventType is "CustomEvent", which this
            // overload does not single out.
            return WaitForEventAsync(client, entityMonitored, eventType, -1, timeout, null);
        }

        /// <summary>
        /// Awaitable task that finishes when an event is received or on timeout. Must be configured with the following parameters.
        /// </summary>
        public static async Task<EventReceivedArgs> WaitForEventAsync(ISecurityCenterClient client, Guid entityMonitored, string eventType, int customEventId, int timeout, Task executeBeforeWait, bool setFilter = true)
        {
            EventHandler<EventReceivedArgs> eventReceivedEventHandler = null;
            EventReceivedArgs result = null;
            try
            {
                if (setFilter)
                {
                    var filter = new EventFilter();
                    filter.Entities.Add(entityMonitored);
                    filter.EventTypes.Add(eventType);
                    // Custom events are told apart by their type id, so only then is the id added
                    // to the filter.
                    if (eventType == "CustomEvent")
                    {
                        filter.CustomEventTypeIds.Add(customEventId);
                    }

                    await client.AddToSignalRFilterAsync(filter).ConfigureAwait(false);
                }

                var resetEvent = new AsyncManualResetEvent();
                eventReceivedEventHandler = (source, e) =>
                {
                    // The handler also checks the type and source because the filter can be shared
                    // with other waits on the same client.
                    if (e.Event.SourceEntity == entityMonitored && e.Event.EventType == eventType)
                    {
                        result = e;
                        resetEvent.Set();
                    }
                };

                client.EventReceived += eventReceivedEventHandler;

                using (var token = new System.Threading.CancellationTokenSource())
                {
                    if (timeout != -1)
                    {
                        token.CancelAfter(timeout);
                    }

                    if (executeBeforeWait != null)
                    {
                        executeBeforeWait.Start();
                        await executeBeforeWait.ConfigureAwait(false);
                    }

                    // On timeout result stays null, so callers tell a timeout apart from a
                    // received event by checking for null.
                    await resetEvent.WaitAsync(token.Token).ConfigureAwait(false);
                }

                return result;
            }
            finally
            {
                if (eventReceivedEventHandler != null)
                {
                    client.EventReceived -= eventReceivedEventHandler;
                }
            }
        }

        /// <summary>
        /// Awaitable task that finishes when the logon state reaches the target state.
        /// </summary>
        public static Task<bool> WaitForLogonStateChangeEventAsync(ISecurityCenterClient client, LogonState logonStateTarget, int timeout)
        {
            return WaitForLogonStateChangeEventAsync(client, logonStateTarget, timeout, null);
        }

        /// <summary>
        /// Awaitable task that finishes when the logon state reaches the target state or on timeout.
        /// </summary>
        public static async Task<bool> WaitForLogonStateChangeEventAsync(ISecurityCenterClient client, LogonState logonStateTarget, int timeout, Task executeBeforeWait)
        {
            EventHandler<LogonStateChangedArgs> logonStateChangeHandler = null;
            try
            {
                bool received = false;
                var resetEvent = new AsyncManualResetEvent();
                logonStateChangeHandler = (source, e) =>
                {
                    if (e.State == logonStateTarget)
                    {
                        received = true;
                        resetEvent.Set();
                    }
                };

                client.LogonStateChanged += logonStateChangeHandler;

                using (var token = new System.Threading.CancellationTokenSource())
                {
                    if (timeout != -1)
                    {
                        token.CancelAfter(timeout);
                    }

                    if (executeBeforeWait != null)
                    {
                        executeBeforeWait.Start();
                        await executeBeforeWait.ConfigureAwait(false);
                    }

                    // Checked after the action runs so a state already reached before or during it
                    // ends the wait at once instead of waiting for a change that already happened.
                    if (client.CurrentLogonState == logonStateTarget)
                    {
                        received = true;
                        resetEvent.Set();
                    }

                    await resetEvent.WaitAsync(token.Token).ConfigureAwait(false);
                }

                // received is set only on the target state, so it is false exactly when the wait
                // ended by timeout.
                return received;
            }
            finally
            {
                if (logonStateChangeHandler != null)
                {
                    client.LogonStateChanged -= logonStateChangeHandler;
                }
            }
        }
    }
}
