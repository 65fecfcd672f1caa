using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Connection.Streamers
{
    /// <summary>
    /// Base for a live streamer connection. Every call that changes the filter or talks to the
    /// server goes through _streamerTaskQueue, so the filter state is only changed in queue order.
    /// Subclasses supply the transport through the abstract invoke and stop methods and report
    /// state changes through OnStateChangedAsync.
    /// </summary>
    public abstract class StreamerBase : IDisposable
    {
        protected const int MaxStreamerCallDelay = 60000; // 60 Seconds
        protected const int WaitForRestDelay = 3000; // 3 Seconds
        protected readonly System.Threading.Timer _restartStreamer;
        protected readonly Timer _connectionRetryTimer;

        protected RestConnection _parent = null;
        protected EventFilter _currentStreamerFilter = null;
        protected Dictionary<Guid, EventFilter> _requestedStreamerFilters = new Dictionary<Guid, EventFilter>();
        protected TaskQueue _streamerTaskQueue = new TaskQueue();
        protected bool _streamerStarted = false;
        protected CancellationTokenSource _startStreamerToken = null;
        protected uint _currentRetryAttempt = 0;

        /// <summary>
        /// The delay between consecutive retries when the RetryCount is greater than zero.
        /// </summary>
        public TimeSpan RetryDelay { get; set; } = TimeSpan.Zero;
        /// <summary>
        /// The number of retries that should be performed if the connection to directory is lost. 
        /// If set to 0 the connection will not retried whatsoever.
        /// </summary>
        public uint RetryCount { get; set; } = 0;
        /// <summary>
        /// If set to true event filters sent will be merged with the current filter.
        /// If set to false event filters sent will replace the current filter.
        /// Only change this if you have an implementation of REST that does not support
        /// removing from the filter which is the case of "pure" REST.
        /// </summary>
        public bool SupportDifferentialFilters { get; set; } = true;
        /// <summary>
        /// Returns the current connection status of the streamer.
        /// </summary>
        public virtual ConnectionState StreamerConnectionState { get; protected set; }
        /// <summary>
        /// Returns true if the streamer is started, false otherwise.
        /// </summary>
        public bool StreamerStarted { get => _streamerStarted; }
        /// <summary>
        /// Signals the connection change for a streamer.
        /// </summary>
        public event Action<ConnectionState> StreamerStateChanged;
        /// <summary>
        /// Returns a clone of the current event filter.
        /// </summary>
        public EventFilter CurrentEventFilter => _currentStreamerFilter?.Clone();

        /// <summary>
        /// Returns the connection id.
        /// </summary>
        public abstract string StreamerConnectionId { get; }
        /// <summary>
        /// Gets or sets the authorization header.
        /// </summary>
        /// <value>The authorization header.</value>
        public virtual string AuthorizationHeader { get; set; }
        /// <summary>
        /// Calculates a calculated minimum from the retry attempts.
        /// </summary>
        private int RestTimeout => (int)Math.Max((RetryCount * RetryDelay.TotalMilliseconds * 2), 10000);
        /// <summary>
        /// Gets the REST session identifier.
        /// </summary>
        /// <value>The rest session identifier.</value>
        public Guid RestSessionId { get => _restSessionId; }
        /// <summary>
        /// The REST session id. Assigned when starting the streamer.
        /// </summary>
        protected Guid _restSessionId;
        /// <summary>
        /// Called by the streamer producer to indicate an entity has been invalidated.
        /// </summary>
        public event Action<Guid, string, uint> EntityInvalidated;
        /// <summary>
        /// Called by the streamer producer to indicate an entity has been removed.
        /// </summary>
        public event Action<Guid, string> EntityRemoved;
        /// <summary>
        /// Called by the streamer producer to indicate an entity has been added.
        /// </summary>
        public event Action<Guid, string> EntityAdded;
        /// <summary>
        /// Called when an event has been received by the streamer.
        /// </summary>
        public event Action<Newtonsoft.Json.Linq.JObject> EventReceived;
        /// <summary>
        /// Called when a report query has been received by the streamer.
        /// </summary>
        public event Action<Newtonsoft.Json.Linq.JObject> QueryReceived;
        /// <summary>
        /// Called when a request has been received by the streamer.
        /// </summary>
        public event Action<Guid, Newtonsoft.Json.Linq.JObject, Guid, Guid> RequestReceived;
        /// <summary>
        /// Called when a console debug command has been received by the streamer.
        /// </summary>
        public event Action<Guid, string, string, string, string, string> ConsoleCommandRequestReceived;

        /// <summary>
        /// Creates the streamer for the given connection.
        /// </summary>
        /// <param name="parent">The owning connection.</param>
        public StreamerBase(RestConnection parent)
        {
            _parent = parent;
            StreamerConnectionState = ConnectionState.Disconnected;
            // Both timers are created stopped (-1) and are used as one-shots. They are only armed
            // by Change.
            _connectionRetryTimer = new Timer(OnConnectionRetryDelayExpired, null, -1, -1);
            _restartStreamer = new Timer(OnRestartStreamer, null, -1, -1);
        }

        /// <summary>
        /// Disposes the streamer.
        /// </summary>
        public virtual void Dispose()
        {
            // Stopping is not awaited here, so the queued stop can run after the timers and the
            // token are already disposed. DisposeAsync waits for it instead.
            if (_streamerStarted)
            {
                StopStreamerAsync().FireAndForget();
            }

            DisposeTimers();
            DisposeCancellationToken();
        }

        /// <summary>
        /// Disposes the streamer.
        /// </summary>
        public virtual async Task DisposeAsync()
        {
            if (_streamerStarted)
            {
                await StopStreamerAsync().ConfigureAwait(false);
            }

            DisposeTimers();
            DisposeCancellationToken();
        }

        /// <summary>
        /// Clears the current event filter as dictated by the user.
        /// </summary>
        public virtual void ClearCurrentFilter()
        {
            // This goes through the queue so it cannot interleave with a filter change that is in
            // progress. The server's filter is left as it is, and only what a reconnect resends is
            // affected.
            var _ = _streamerTaskQueue.Enqueue(() =>
            {
                _currentStreamerFilter = null;
                return Task.CompletedTask;
            });
        }

        private void DisposeTimers()
        {
            _restartStreamer.Dispose();
            _connectionRetryTimer.Dispose();
        }

        private void DisposeCancellationToken()
        {
            _startStreamerToken?.Cancel();
            _startStreamerToken?.Dispose();
            _startStreamerToken = null;
        }

        /// <summary>
        /// Starts the streamer.
        /// </summary>
        /// <returns>The REST Response returned after making the start call to directory.</returns>
        public abstract Task<Client.Interfaces.IRestResponse> StartStreamerAsync(CancellationToken cancelToken);
        /// <summary>
        /// Stops the streamer.
        /// </summary>
        public virtual Task StopStreamerAsync()
        {
            return StopStreamerInternalAsync(true);
        }

        /// <summary>
        /// Set the filter to use for events.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns>The generated id for this filter (for differential filter).</returns>
        public Task<Guid> SetStreamerFilterAsync(EventFilter filter)
        {
            return _streamerTaskQueue.Enqueue(async () =>
            {
                Guid newId = Guid.NewGuid();
                // The filter is stored before it is sent. If sending fails, the stored filter
                // stays as the one ApplyCurrentFilter resends after the next reconnect.
                _currentStreamerFilter = filter?.Clone();

                // In differential mode this filter replaces all earlier requests, so the ids
                // returned by earlier Add calls no longer match anything.
                if (SupportDifferentialFilters)
                {
                    _requestedStreamerFilters.Clear();
                    _requestedStreamerFilters.Add(newId, filter);
                }

                try
                {
                    // A filter with more than 1000 entities is sent in parts of 1000 each. For
                    // example, 2500 entities go out as SetFilter with 1000, then AddToFilter with
                    // 1000, then AddToFilter with 500.
                    if (_currentStreamerFilter.Entities.Count > 1000)
                    {
                        var subLists = filter.Entities.Split(1000);
                        for (int i = 0; i < subLists.Count; i++)
                        {
                            if (i == 0)
                            {
                                // Only the first part keeps the filter's other settings. The later
                                // parts are plain entity lists that are added to what the first
                                // SetFilter set up.
                                EventFilter cpy = filter.Clone();
                                cpy.Entities.Clear();
                                subLists[i].ForEach(x => cpy.Entities.Add(x));
                                await InvokeOnStreamerWithRetryAsync("SetFilter", Newtonsoft.Json.JsonConvert.SerializeObject(cpy.ToJObject())).ConfigureAwait(false);
                            }
                            else
                            {
                                EventFilter cpy = new EventFilter();
                                subLists[i].ForEach(x => cpy.Entities.Add(x));
                                await InvokeOnStreamerWithRetryAsync("AddToFilter", Newtonsoft.Json.JsonConvert.SerializeObject(cpy.ToJObject())).ConfigureAwait(false);
                            }
                        }
                    }
                    else
                    {
                        await InvokeOnStreamerWithRetryAsync("SetFilter", Newtonsoft.Json.JsonConvert.SerializeObject(_currentStreamerFilter.ToJObject())).ConfigureAwait(false);
                    }
                }
                catch
                {
                    // Any failure while sending, including a timeout, reaches the caller as a
                    // ConnectionClosed response exception. The original exception is not kept.
                    throw new RestResponseException(new RestResponse(WebExceptionStatus.ConnectionClosed), null);
                }

                return newId;
            });
        }
        /// <summary>
        /// Add to the existing filter to use for events.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns>The generated id for this filter (for differential filter).</returns>
        public virtual Task<Guid> AddToStreamerFilterAsync(EventFilter filter)
        {
            return _streamerTaskQueue.Enqueue(async () =>
            {
                Guid newId = Guid.NewGuid();
                if (_currentStreamerFilter == null)
                {
                    _currentStreamerFilter = new EventFilter();
                }

                // Only the part of the filter that is new compared with the current filter is
                // sent. If nothing is new, the request is still recorded, so the caller gets an id
                // it can pass to RemoveFromStreamerFilterAsync later.
                _currentStreamerFilter.CompareTo(filter, out var addedFilter, out bool added, out var removedFilter, out bool removed);
                if (added)
                {
                    if (addedFilter.Entities.Count > 1000)
                    {
                        var subLists = addedFilter.Entities.Split(1000);
                        for (int i = 0; i < subLists.Count; i++)
                        {
                            if (i == 0)
                            {
                                EventFilter cpy = addedFilter.Clone();
                                cpy.Entities.Clear();
                                subLists[i].ForEach(x => cpy.Entities.Add(x));
                                await InvokeOnStreamerWithRetryAsync("AddToFilter", Newtonsoft.Json.JsonConvert.SerializeObject(cpy.ToJObject())).ConfigureAwait(false);
                            }
                            else
                            {
                                EventFilter cpy = new EventFilter();
                                subLists[i].ForEach(x => cpy.Entities.Add(x));
                                await InvokeOnStreamerWithRetryAsync("AddToFilter", Newtonsoft.Json.JsonConvert.SerializeObject(cpy.ToJObject())).ConfigureAwait(false);
                            }
                        }
                    }
                    else
                    {
                        await InvokeOnStreamerWithRetryAsync("AddToFilter", Newtonsoft.Json.JsonConvert.SerializeObject(addedFilter.ToJObject())).ConfigureAwait(false);
                    }

                    if (SupportDifferentialFilters)
                    {
                        _requestedStreamerFilters.Add(newId, filter);
                    }

                    // The current filter is merged only after every AddToFilter call has
                    // succeeded. If a call throws, the request is not recorded and the current
                    // filter is unchanged.
                    _currentStreamerFilter.Merge(filter, true);
                }
                else if (SupportDifferentialFilters)
                {
                    _requestedStreamerFilters.Add(newId, filter);
                }

                return newId;
            });
        }
        /// <summary>
        /// Remove from the existing filter to use for events.
        /// </summary>
        /// <param name="filterIds">The filter id.</param>
        public virtual Task RemoveFromStreamerFilterAsync(IEnumerable<Guid> filterIds)
        {
            // Without differential filters there are no recorded requests to remove by id, so
            // nothing is done.
            if (!SupportDifferentialFilters)
            {
                return Task.CompletedTask;
            }

            return _streamerTaskQueue.Enqueue(async () =>
            {
                EventFilter currentFilter = _currentStreamerFilter;

                if (currentFilter == null)
                {
                    // No need to remove anything, no filter exists.
                    return;
                }

                foreach (Guid filterId in filterIds)
                {
                    if (_requestedStreamerFilters.ContainsKey(filterId))
                    {
                        _requestedStreamerFilters.Remove(filterId);
                    }
                }

                // The new filter is rebuilt from the requests that remain, and only the difference
                // from the old one is sent. Ids that are not known are skipped silently.
                EventFilter newFilter = EventFilter.Build(_requestedStreamerFilters.Values);

                currentFilter.CompareTo(newFilter, out var addedFilter, out bool added, out var removedFilter, out bool removed);
                // The new filter is stored before the server calls. If one of them fails, the
                // local filter is already ahead of the server until ApplyCurrentFilter sends it
                // again.
                _currentStreamerFilter = newFilter;

                if (added && addedFilter is not null)
                {
                    await InvokeOnStreamerWithRetryAsync("AddToFilter", Newtonsoft.Json.JsonConvert.SerializeObject(addedFilter.ToJObject())).ConfigureAwait(false);
                }
                if (removed && removedFilter is not null)
                {
                    await InvokeOnStreamerWithRetryAsync("RemoveFromFilter", Newtonsoft.Json.JsonConvert.SerializeObject(removedFilter.ToJObject())).ConfigureAwait(false);
                }
            });
        }
        /// <summary>
        /// Called to send a response to an application request.
        /// </summary>
        /// <param name="id">The request id.</param>
        /// <param name="response">The response to send.</param>
        public virtual Task SendRequestResponseAsync(Guid id, string response)
        {
            return _streamerTaskQueue.Enqueue(() => InvokeOnStreamerWithRetryAsync("SendRequestResponse", id, response));
        }
        /// <summary>
        /// Called to increase an console debug commands timeout.
        /// </summary>
        /// <param name="id">The request id.</param>
        /// <param name="timeout">How much to increase the timeout by.</param>
        public virtual Task IncreaseDelayRequestResponseAsync(Guid id, int timeout)
        {
            return _streamerTaskQueue.Enqueue(() => InvokeOnStreamerWithRetryAsync("IncreaseDelayRequestResponse", id, timeout));
        }
        /// <summary>
        /// Called to set a report filter.
        /// </summary>
        /// <param name="customReportIds">The custom report ids to which to subscribe.</param>
        public virtual Task SetReportFilterAsync(List<Guid> customReportIds)
        {
            return _streamerTaskQueue.Enqueue(() =>
            {
                var filterObject = new Newtonsoft.Json.Linq.JObject();
                var ids = new Newtonsoft.Json.Linq.JArray();
                foreach (var id in customReportIds)
                {
                    ids.Add(id);
                }
                filterObject.Add("CustomReports", ids);

                // The report filter is not stored, so ApplyCurrentFilter does not send it again
                // after a reconnect.
                return InvokeOnStreamerWithRetryAsync("SetReportFilter", filterObject.ToString());
            });
        }
        /// <summary>
        /// Called to reply to an ongoing query.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        public virtual Task SendQueryResultAsync(Newtonsoft.Json.Linq.JObject result)
        {
            return _streamerTaskQueue.Enqueue(() => InvokeOnStreamerWithRetryAsync("SendQueryResult", Newtonsoft.Json.JsonConvert.SerializeObject(result)));
        }
        /// <summary>
        /// Queries the completed.
        /// </summary>
        /// <param name="result">The result.</param>
        public virtual Task SendQueryCompletedAsync(Newtonsoft.Json.Linq.JObject result)
        {
            return _streamerTaskQueue.Enqueue(() => InvokeOnStreamerWithRetryAsync("SendQueryCompleted", Newtonsoft.Json.JsonConvert.SerializeObject(result)));
        }
        /// <summary>
        /// Adds the console debug command.
        /// Only works in a VM/Demo with enabled console debug commands
        /// Call SetFilter with query first, otherwise the server will be unable to call the clients..
        /// </summary>
        /// <param name="group">The group, if null: empty string.</param>
        /// <param name="method">The method, if null: empty string.</param>
        /// <param name="param1">The param1, if null: empty string.</param>
        /// <param name="param2">The param2, if null: empty string.</param>
        /// <param name="param3">The param3, if null: empty string.</param>
        public virtual Task AddConsoleDebugCommand(string group, string method, string param1 = "", string param2 = "", string param3 = "")
        {
            return _streamerTaskQueue.Enqueue(() => InvokeOnStreamerWithRetryAsync("AddConsoleDebugCommand", group, method, param1, param2, param3));
        }
        /// <summary>
        /// Gets the application id.
        /// </summary>
        public Task<Guid> GetApplicationId()
        {
            return StreamerInvokeAsync<Guid>("GetApplicationId");
        }
        /// <summary>
        /// Invokes a method on Directory and immediately return T. (Session is managed on queue)
        /// </summary>
        /// <typeparam name="T">The type being returned by the server. (Type must be Serializable and have zero knowedge of private types)</typeparam>
        /// <param name="method">The method name to call on Directory.</param>
        /// <param name="args">The arguments to pass to the server.</param>
        public virtual Task<T> StreamerInvokeAsync<T>(string method, params object[] args)
        {
            return _streamerTaskQueue.Enqueue(() =>
            {
                return InvokeOnStreamerWithRetryAsync<T>(method, args);
            });
        }

        /// <summary>
        /// Invokes a method on Directory. (Session is managed on queue)
        /// </summary>
        /// <param name="method">The method name to call on Directory.</param>
        /// <param name="args">The arguments to pass to the server.</param>
        public virtual Task StreamerInvokeAsync(string method, params object[] args)
        {
            return _streamerTaskQueue.Enqueue(() =>
            {
                return InvokeOnStreamerAsync(method, args);
            });
        }

        /// <summary>
        /// Invokes a method on Directory immediately, outside of the queue.
        /// </summary>
        /// <param name="method">The method name to call on Directory.</param>
        /// <param name="args">The arguments to pass to the server.</param>
        public virtual Task UnsafeStreamerInvokeAsync(string method, params object[] args)
        {
            // Performs an unsafe (immediate) call to directory - does not resend filters, does not ensure connection valid etc.
            return InvokeOnStreamerAsync(method, args);
        }

        /// <summary>
        /// Verify if the connection is valid. Meant to check credentials.
        /// </summary>
        public virtual async Task<Newtonsoft.Json.Linq.JObject> VerifyConnectionAsync()
        {
            var logonResult = await InvokeOnStreamerWithRetryAsync<Newtonsoft.Json.Linq.JObject>("VerifyConnection").ConfigureAwait(false);
            var sessionId = logonResult.SelectGuidToken("SessionId");
            // The session id from the first successful verification is kept. Later verifications
            // do not replace it.
            if (sessionId.HasValue && (_restSessionId == Guid.Empty))
            {
                _restSessionId = sessionId.Value;
            }

            return logonResult;
        }

        protected abstract Task StopStreamerInternalImplAsync();
        protected abstract Task<T> InvokeOnStreamerAsync<T>(string method, params object[] args);
        protected abstract Task InvokeOnStreamerAsync(string method, params object[] args);

        protected async Task OnStateChangedAsync(ConnectionState newState)
        {
            try
            {
                bool sendState = true;

                if (!_streamerStarted)
                {
                    return;
                }

                // Every Connected state stops the restart watchdog, resets the retry count and
                // sends the filter again. The server may have lost the subscription while the link
                // was down.
                if (newState == ConnectionState.Connected)
                {
                    // Stop the restart timer.
                    _restartStreamer.Change(-1, -1);
                    // Reset the reconnection retry attempt.
                    _currentRetryAttempt = 0;

                    ApplyCurrentFilter();
                }
                else if (newState == ConnectionState.Disconnected)
                {
                    // Do not notify client when signalR retries are active.
                    sendState = RetryCount == 0;
                    // A reconnection is scheduled only for the first disconnect. Later attempts
                    // are chained from OnConnectionRetryDelayExpired, so reacting here again would
                    // count each attempt twice.
                    if ((RetryCount > 0) && (_currentRetryAttempt == 0))
                    {
                        // We are disconnected, we need to attempt to reconnect.
                        await ScheduleReconnectionAsync().ConfigureAwait(false);
                    }
                }
                else if (newState == ConnectionState.Connecting)
                {
                    // Connecting during a retry attempt is reported as Reconnecting. The watchdog
                    // is armed so that the streamer is stopped and started again if no Connected
                    // state follows within RestTimeout.
                    if ((StreamerStarted) && (_currentRetryAttempt != 0))
                    {
                        // We are connecting, we need to monitor it and take actions if it takes too long.
                        _restartStreamer.Change(RestTimeout, -1);
                        newState = ConnectionState.Reconnecting;
                    }
                }
                else if (newState == ConnectionState.Reconnecting)
                {
                    _restartStreamer.Change(RestTimeout, -1);
                }

                if (sendState)
                {
                    StreamerConnectionState = newState;
                    StreamerStateChanged?.Invoke(StreamerConnectionState);
                }
            }
            catch (System.Exception e)
            {
                // If handling a state change fails, the streamer is disposed, which also disposes
                // the timers. Reusing this object afterwards would hit disposed timers.
                DisposeAsync().FireAndForget();
                Console.WriteLine(e);
            }
        }

        protected void Entity_Removed(Guid id, string entityType) => EntityRemoved?.Invoke(id, entityType);
        protected void Entity_Added(Guid id, string entityType) => EntityAdded?.Invoke(id, entityType);
        protected void Entity_Invalidated(Guid id, string entityType, uint flags) => EntityInvalidated?.Invoke(id, entityType, flags);
        public void Entity_EventReceived(string eventMsg)
        {
            if (EventReceived != null)
            {
                try
                {
                    // A message that does not parse, or an exception from a handler, is written to
                    // the console and dropped, so it cannot stop the streamer's receive path.
                    var eventObject = Newtonsoft.Json.Linq.JObject.Parse(eventMsg);
                    EventReceived(eventObject);
                }
                catch (Exception e)
                {
                    Console.WriteLine("EventReceived " + e.ToString());
                }
            }
        }
        protected void Report_QueryReceived(string szQuery)
        {
            if (QueryReceived != null)
            {
                try
                {
                    var objQuery = Newtonsoft.Json.Linq.JObject.Parse(szQuery);
                    QueryReceived(objQuery);
                }
                catch (Exception e)
                {
                    Console.WriteLine("QueryReceived " + e.ToString());
                }
            }
        }
        protected void Request_Received(Guid id, Newtonsoft.Json.Linq.JObject request, Guid user, Guid application)
        {
            RequestReceived?.Invoke(id, request, user, application);
        }
        protected void Request_ConsoleCommandReceived(Guid id, string group, string method, string param1, string param2, string param3)
        {
            ConsoleCommandRequestReceived?.Invoke(id, group, method, param1, param2, param3);
        }

        /// <summary>
        /// Retry timer callback. Each attempt to start has WaitForRestDelay (3 seconds) to answer.
        /// A missing response, a status other than OK, or an exception schedules the next attempt,
        /// until RetryCount is used up.
        /// </summary>
        private async void OnConnectionRetryDelayExpired(object state)
        {
            bool failed;
            try
            {
                // Stop the timer.
                _connectionRetryTimer.Change(-1, -1);
                using var tokenSource = new CancellationTokenSource(WaitForRestDelay);
                var response = await StartStreamerAsync(tokenSource.Token).ConfigureAwait(false);
                failed = response?.StatusCode != HttpStatusCode.OK;
            }
            catch
            {
                failed = true;
            }

            if (failed)
            {
                if (!await ScheduleReconnectionAsync().ConfigureAwait(false))
                {
                    // This is reached when retries are used up or the streamer was stopped. It is
                    // the one place where a Disconnected state is reported while retries are on.
                    StreamerConnectionState = ConnectionState.Disconnected;
                    StreamerStateChanged?.Invoke(StreamerConnectionState);
                }
            }
        }
        /// <summary>
        /// Watchdog callback. A streamer that has not reached Connected by the time the timer fires
        /// is stopped and a new start is scheduled; once retries are used up it is stopped for good.
        /// </summary>
        private async void OnRestartStreamer(object state)
        {
            if (StreamerConnectionState != ConnectionState.Connected)
            {
                try
                {
                    if (!await ScheduleReconnectionAsync().ConfigureAwait(false))
                    {
                        await StopStreamerAsync().ConfigureAwait(false);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }
            }
        }
        
        protected Task StopStreamerInternalAsync(bool fireEvent)
        {
            return _streamerTaskQueue.Enqueue(async () =>
            {
                // Requests are cleared but _currentStreamerFilter is kept. After a start, the
                // Connected handler sends the same filter again.
                _requestedStreamerFilters.Clear();
                _streamerStarted = false;

                await StopStreamerInternalImplAsync();

                // With fireEvent false, as during a reconnect, the state is set quietly, so the
                // host does not see the drop between attempts.
                if ((fireEvent) && (StreamerConnectionState != ConnectionState.Disconnected))
                {
                    StreamerConnectionState = ConnectionState.Disconnected;
                    StreamerStateChanged?.Invoke(ConnectionState.Disconnected);
                }
                else
                {
                    StreamerConnectionState = ConnectionState.Disconnected;
                }
            });
        }

        protected void ApplyCurrentFilter()
        {
            // The work is queued and not awaited, because this is called from OnStateChangedAsync.
            // Awaiting it there could hold up the state event behind other queued calls.
            _streamerTaskQueue.Enqueue(async () =>
            {
                bool skipResetFilter = false;
                try
                {
                    // An empty filter is sent first, with a 5 second limit, so that the server
                    // holds no leftover subscription from before the reconnect. The stored filter
                    // is then sent in full with SetFilter.
                    await InvokeOnStreamerWithRetryAsync("SetFilter", Newtonsoft.Json.JsonConvert.SerializeObject(new EventFilter()))
                        .WithTimeout(5000)
                        .ConfigureAwait(false);
                    // From here on, a failure means only the second SetFilter failed. The catch
                    // block then skips the reset and resends just the stored filter.
                    skipResetFilter = true;

                    if (_currentStreamerFilter != null)
                    {
                        await InvokeOnStreamerWithRetryAsync("SetFilter", Newtonsoft.Json.JsonConvert.SerializeObject(_currentStreamerFilter.ToJObject()))
                            .ConfigureAwait(false);
                    }
                }
                catch
                {
                    try
                    {
                        if (!skipResetFilter)
                        {
                            await InvokeOnStreamerWithRetryAsync("SetFilter", Newtonsoft.Json.JsonConvert.SerializeObject(new EventFilter()))
                                .WithTimeout(5000)
                                .ConfigureAwait(false);
                        }

                        if (_currentStreamerFilter != null)
                        {
                            await InvokeOnStreamerWithRetryAsync("SetFilter", Newtonsoft.Json.JsonConvert.SerializeObject(_currentStreamerFilter.ToJObject()))
                                .ConfigureAwait(false);
                        }
                    }
                    catch (Exception)
                    {
                        // If the second try also fails, the streamer is stopped. This marks it
                        // Disconnected and clears the requested filters instead of leaving it
                        // connected with an unknown subscription.
                        StopStreamerAsync().FireAndForget();
                    }
                }
            }).FireAndForget();
        }

        internal async Task<bool> ScheduleReconnectionAsync()
        {
            // Returns false when the streamer was stopped or all retries are used, so the caller
            // can report the final disconnect. Each call uses one attempt.
            if (StreamerStarted && (_currentRetryAttempt < RetryCount))
            {
                _currentRetryAttempt++;
                try
                {
                    // Ensure complete disconnection from our current connection.
                    await StopStreamerInternalAsync(false).ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    Console.WriteLine($"Error while stopping Streamer {e}");
                }

                try
                {
                    // Reset the timer for reconnection.
                    _connectionRetryTimer.Change((int)RetryDelay.TotalMilliseconds, -1);
                }
                catch { }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Waits for Connected, checking up to RetryCount times with RetryDelay between checks. It
        /// throws ConnectionClosed when the streamer is still not connected after that. It returns
        /// at once if the streamer was never started.
        /// </summary>
        protected async Task EnsureRestConnectionValidAsync()
        {
            if (!StreamerStarted)
            {
                return;
            }

            int retryCount = 0;
            bool allowedToContinue = false;

            do
            {
                if (StreamerStarted && (StreamerConnectionState is ConnectionState.Connected))
                {
                    allowedToContinue = true;
                }
                else if (StreamerStarted && (retryCount < RetryCount))
                {
                    await Task.Delay(RetryDelay).ConfigureAwait(false);
                    retryCount++;
                }
                else
                {
                    throw new RestResponseException(new RestResponse(WebExceptionStatus.ConnectionClosed), null);
                }
            }
            while (!allowedToContinue && (retryCount <= RetryCount));
        }

        /// <summary>
        /// After an InvalidOperationException while not connected, the call is repeated once after
        /// waiting for the connection. Each try has a 60 second limit, and other failures are
        /// passed on to the caller.
        /// </summary>
        private async Task InvokeOnStreamerWithRetryAsync(string method, params object[] args)
        {
            try
            {
                await InvokeOnStreamerAsync(method, args).WithTimeout(MaxStreamerCallDelay).ConfigureAwait(false);
            }
            catch (InvalidOperationException)
            {
                if (StreamerConnectionState != ConnectionState.Connected)
                {
                    await EnsureRestConnectionValidAsync().ConfigureAwait(false);
                    await InvokeOnStreamerAsync(method, args).WithTimeout(MaxStreamerCallDelay).ConfigureAwait(false);
                }
                else
                    throw;
            }
        }

        /// <summary>
        /// Unlike the version with no result, this one puts no time limit on the call.
        /// </summary>
        protected async Task<T> InvokeOnStreamerWithRetryAsync<T>(string method, params object[] args)
        {
            try
            {
                return await InvokeOnStreamerAsync<T>(method, args).ConfigureAwait(false);
            }
            catch (InvalidOperationException)
            {
                if (StreamerConnectionState != ConnectionState.Connected)
                {
                    await EnsureRestConnectionValidAsync().ConfigureAwait(false);
                    return await InvokeOnStreamerAsync<T>(method, args).ConfigureAwait(false);
                }
                else
                    throw;
            }
        }

        /// <summary>
        /// Signals the connection state of the streamer.
        /// </summary>
        public enum ConnectionState
        {
            /// <summary>
            /// Streamer is establishing a connection to Directory.
            /// </summary>
            Connecting,
            /// <summary>
            /// Streamer is connected to Directory.
            /// </summary>
            Connected,
            /// <summary>
            /// Streamer is reestablishing a connection to Directory.
            /// </summary>
            Reconnecting,
            /// <summary>
            /// Streamer is disconnected.
            /// </summary>
            Disconnected,
        }
    }
}
