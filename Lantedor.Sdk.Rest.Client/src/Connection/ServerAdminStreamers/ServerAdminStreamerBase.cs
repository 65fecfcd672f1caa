namespace Lantedor.Sdk.Rest.Client.Connection.ServerAdminStreamers
{
    using Lantedor.Sdk.Rest.Client.Client.Args;
    using Lantedor.Sdk.Rest.Client.Client.Interfaces;
    using Lantedor.Sdk.Rest.Client.Connection.Streamers;
    using Lantedor.Sdk.Rest.Client.Helpers;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Net;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Base class for all Streamers.
    /// </summary>
    public abstract class ServerAdminStreamerBase : IDisposable
    {
        /// <summary>
        /// Delay between calls to prevent the streamer from being hammered with ".start" requests.
        /// </summary>
        protected const int MaxStreamerCallDelay = 60000;

        /// <summary>
        /// Delay to let the REST service restart.
        /// </summary>
        protected const int WaitForRestDelay = 3000;

        #region Private Fields
        /// <summary>
        /// Control the retry delay. Restarts streamer after a given amount of time.
        /// </summary>
        protected readonly Timer _restartStreamer;

        /// <summary>
        /// Time before trying to reconnect.
        /// </summary>
        protected readonly Timer _connectionRetryTimer;

        /// <summary>
        /// Time in milliseconds before a REST Timeout
        /// Math.Max() is used to guarantee a value of at least 10 seconds.
        /// </summary>
        private int RestTimeout => (int)Math.Max((RetryCount * RetryDelay.TotalMilliseconds) * 2 , 10 * 1000);

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Gets the ID of the Streamer's SignalR connection.
        /// </summary>
        public abstract string StreamerConnectionId { get; }
        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Starts the Streamer connection.
        /// </summary>
        /// <param name="cancelToken">The cancel token.</param>
        /// <returns>The response from the Start Call.</returns>
        public abstract Task<IRestResponse> StartStreamerAsync(CancellationToken cancelToken);

        /// <summary>
        /// Gets or sets the connection state of the Streamer.
        /// </summary>
        public virtual StreamerBase.ConnectionState StreamerConnectionState { get; protected set; }
        #endregion Public Methods

        #region Public Properties

        /// <summary>
        /// When connection was lost, this attribute controls the retry delay of reconnecting.
        /// </summary>
        public TimeSpan RetryDelay { get; set; } = TimeSpan.Zero;

        /// <summary>
        /// Gets or sets the retry count. Default is 0, resulting in once connected, no reconnection attempt ever.
        /// </summary>
        public uint RetryCount { get; set; } = 0;

        /// <summary>
        /// Gets a value indicating whether or not the connection was started.
        /// </summary>
        public bool StreamerStarted => _streamerStarted;

        /// <summary>
        /// Header for authorization on Streamer.
        /// </summary>
        public virtual string AuthorizationHeader { get; set; }

        #endregion Public Properties

        #region Protected Fields
        /// <summary>
        /// Parent of the Streamer.
        /// </summary>
        protected IRestConnection _parent = null;

        /// <summary>
        /// Flag for current connection status.
        /// </summary>
        protected bool _streamerStarted = false;

        /// <summary>
        /// CancelationTokenSource of Streamer.
        /// </summary>
        protected CancellationTokenSource _startStreamerToken = null;

        /// <summary>
        /// Current retry attempt index. Index starts at zero.
        /// </summary>
        protected int _currentRetryAttempt = 0;

        #endregion Protected Fields

        #region Public Events
        /// <summary>
        /// Gets triggered when a directory connection state changes.
        /// </summary>
        public event EventHandler<ConnectionStateArgs> StreamerStateChanged;

        /// <summary>
        /// Gets triggered when the directory started state changes.
        /// </summary>
        public event EventHandler<DirectoryStartedUpdatedArgs> DirectoryStartedUpdated;

        /// <summary>
        /// Gets triggered when the directory ready state changes.
        /// </summary>
        public event EventHandler<DirectoryReadyUpdatedArgs> DirectoryReadyUpdated;

        /// <summary>
        /// Gets triggered when the database operation states changes.
        /// </summary>
        public event EventHandler<DirectoryDatabaseUpdatedArgs> DirectoryDatabaseUpdated;

        /// <summary>
        /// Gets triggered while a database operation is running.
        /// </summary>
        public event EventHandler<DatabaseOperationProgressArgs> DatabaseOperationProgress;

        /// <summary>
        /// Gets triggered during database upgrade operation.
        /// </summary>
        public event EventHandler<DatabaseUpgradeProgressArgs> DatabaseUpgradeProgress;

        /// <summary>
        /// Gets triggered when database upgrade operation completes.
        /// </summary>
        public event EventHandler<DatabaseUpgradeCompletedArgs> DatabaseUpgradeCompleted;

        /// <summary>
        /// Gets triggered when the status server availability state is changed.
        /// </summary>
        public event EventHandler<ServerAvailabilityStateUpdatedArgs> ServerAvailabilityStateUpdated;

        /// <summary>
        /// Gets triggered when the service readiness changes, i.e. the health check status.
        /// </summary>
        public event EventHandler<ServiceReadyUpdatedArgs> ServiceReadyUpdated;

        /// <summary>
        /// Gets triggered when the dynamic encryption backup restore configuration state changes.
        /// </summary>
        public event EventHandler<DynamicEncryptionBackupRestoreConfigurationUpdatedArgs> DynamicEncryptionBackupRestoreConfigurationUpdated;

        /// <summary>
        /// Gets triggered when the dynamic encryption backup restore state changes.
        /// </summary>
        public event EventHandler<DynamicEncryptionBackupRestoreUpdatedArgs> DynamicEncryptionBackupRestoreUpdated;

        /// <summary>
        /// Gets triggered when the data rotation state changes.
        /// </summary>
        public event EventHandler<DataRotationUpdatedArgs> DataRotationUpdated;

        /// <summary>
        /// Triggered when the license changes in the user's server
        /// </summary>
        public event EventHandler LicenseChanged;

        #endregion Public Events

        /// <summary>
        /// Constructor.
        /// </summary>
        public ServerAdminStreamerBase(IRestConnection parent)
        {
            // Kept so derived streamers can reach the owning connection; nothing in this base
            // class reads it.
            _parent = parent;

            // Starts Disconnected so the first real transition raises StreamerStateChanged with a
            // change.
            StreamerConnectionState = StreamerBase.ConnectionState.Disconnected;

            // Both timers are created disarmed (Infinite due time and period) and are only armed
            // through Change when a retry or restart is needed.
            _connectionRetryTimer = new Timer(OnConnectionRetryDelayExpired, null, Timeout.Infinite, Timeout.Infinite);

            _restartStreamer = new Timer(OnRestartStreamer, null, Timeout.Infinite, Timeout.Infinite);
        }

        #region Public Methods

        /// <summary>
        /// Disposes the Streamer and all its event handlers.
        /// </summary>
        public virtual void Dispose()
        {
            // Only a started streamer is stopped; the stop is not awaited, so disposal returns
            // before the connection is down.
            if (_streamerStarted)
            {
                StopStreamerAsync().FireAndForget();
            }

            // Both the restart timer and the retry timer are disposed here.
            _restartStreamer.Dispose();
            _connectionRetryTimer.Dispose();
        }

        /// <summary>
        /// Disposes this instance after waiting for this task to stop.
        /// </summary>
        public virtual async System.Threading.Tasks.Task DisposeAsync()
        {
            if (_streamerStarted)
            {
                // Unlike Dispose, this waits for the stop to finish before releasing the timers.
                await StopStreamerAsync().ConfigureAwait(false);
            }

            _restartStreamer.Dispose();
            _connectionRetryTimer.Dispose();
        }

        /// <summary>
        /// Stops the streamer.
        /// </summary>
        /// <returns>Async task</returns>
        public virtual Task StopStreamerAsync()
        {
            // Passing true raises StreamerStateChanged when the state was not already
            // Disconnected.
            return StopStreamerInternalAsync(true);
        }

        /// <summary>
        /// Verify the streamer connection status.
        /// </summary>
        /// <returns>If the streamer is connected and exception is thrown if not connected.</returns>
        public virtual Task<JObject> VerifyConnectionAsync()
        {
            return this.InvokeOnStreamerAsync<JObject>("VerifyConnection");
        }
        #endregion Public Methods

        #region Internal Events

        /// <summary>
        /// Invokes the ServiceReadyUpdated event.
        /// </summary>
        protected void Streamer_ServiceReadyUpdated(bool ready)
        {
            // Each raiser checks for subscribers and swallows any handler exception, so a failing
            // subscriber cannot break the streamer callback that raised it.
            if (this.ServiceReadyUpdated != null)
            {
                try
                {
                    this.ServiceReadyUpdated(this, new ServiceReadyUpdatedArgs(ready));
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Invokes the ServerAvailabilityStateUpdated event.
        /// </summary>
        protected void Streamer_ServerAvailabilityStateUpdated(string state)
        {
            if (this.ServerAvailabilityStateUpdated != null)
            {
                try
                {
                    this.ServerAvailabilityStateUpdated(this, new ServerAvailabilityStateUpdatedArgs(state));
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// DatabaseUpgradeProgress
        /// </summary>
        protected void Streamer_DatabaseUpgradeProgress(Guid id, string title, string state, int progress, string message)
        {
            if (this.DatabaseUpgradeProgress != null)
            {
                try
                {
                    this.DatabaseUpgradeProgress(this, new DatabaseUpgradeProgressArgs(id, title, state, progress, message));
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// DatabaseUpgradeCompleted
        /// </summary>
        protected void Streamer_DatabaseUpgradeCompleted(Guid id, bool success, string msg, string details)
        {
            if (this.DatabaseUpgradeCompleted != null)
            {
                try
                {
                    this.DatabaseUpgradeCompleted(this, new DatabaseUpgradeCompletedArgs(id, success, msg, details));
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// DatabaseOpProgress
        /// </summary>
        protected void Streamer_DatabaseOperationProgress(Guid id, int progress, bool completed, bool success, string msg, string details)
        {
            if (this.DatabaseOperationProgress != null)
            {
                try
                {
                    this.DatabaseOperationProgress(this, new DatabaseOperationProgressArgs(id, progress, completed, success, msg, details));
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// DirectoryDatabaseStateUpdated
        /// </summary>
        protected void Streamer_DirectoryDatabaseUpdated(JObject state)
        {
            if (this.DirectoryDatabaseUpdated != null)
            {
                try
                {
                    this.DirectoryDatabaseUpdated(this, new DirectoryDatabaseUpdatedArgs(state));
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// DynamicEncryptionBackupRestoreConfigurationStateUpdated.
        /// </summary>
        protected void Streamer_dynamicEncryptionBackupRestoreConfigurationUpdated(JObject state)
        {
            if (this.DynamicEncryptionBackupRestoreConfigurationUpdated != null)
            {
                try
                {
                    this.DynamicEncryptionBackupRestoreConfigurationUpdated(this, new DynamicEncryptionBackupRestoreConfigurationUpdatedArgs(state));
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// dynamicEncryptionBackupRestoreStateUpdated.
        /// </summary>
        protected void Streamer_dynamicEncryptionBackupRestoreStateUpdated(JObject state)
        {
            if (this.DynamicEncryptionBackupRestoreUpdated != null)
            {
                try
                {
                    this.DynamicEncryptionBackupRestoreUpdated(this, new DynamicEncryptionBackupRestoreUpdatedArgs(state));
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// dataRotationStateUpdated.
        /// </summary>
        protected void Streamer_dataRotationStateUpdated(JObject state)
        {
            if (this.DataRotationUpdated != null)
            {
                try
                {
                    this.DataRotationUpdated(this, new DataRotationUpdatedArgs(state));
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Directory Started Updated.
        /// </summary>
        protected void Streamer_DirectoryStartedUpdated(bool started)
        {
            if (this.DirectoryStartedUpdated != null)
            {
                try
                {
                    this.DirectoryStartedUpdated(this, new DirectoryStartedUpdatedArgs(started));
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Directory Ready Updated.
        /// </summary>
        protected void Streamer_DirectoryReadyUpdated(bool ready)
        {
            if (this.DirectoryReadyUpdated != null)
            {
                try
                {
                    this.DirectoryReadyUpdated(this, new DirectoryReadyUpdatedArgs(ready));
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// License Changed.
        /// </summary>
        protected void Streamer_LicenseChanged()
        {
            if (this.LicenseChanged != null)
            {
                try
                {
                    // LicenseChanged carries no payload, so EventArgs.Empty is sent.
                    this.LicenseChanged(this, EventArgs.Empty);
                }
                catch (Exception) { }
            }
        }

        #endregion Internal Events

        #region Internal Methods

        /// <summary>
        /// Calls a method on a server event Streamer.
        /// </summary>
        protected abstract Task<T> InvokeOnStreamerAsync<T>(string method, params object[] args);

        /// <summary>
        /// Calls a method on a server event Streamer.
        /// </summary>
        protected abstract Task InvokeOnStreamerAsync(string method, params object[] args);

        /// <summary>
        /// Stops the underlying streamer connection.
        /// </summary>
        protected abstract Task StopStreamerInternalImplAsync();

        /// <summary>
        /// Called when [state changed].
        /// </summary>
        protected async Task OnStateChangedAsync(StreamerBase.ConnectionState newState)
        {
            try
            {
                // When not started, every state is forwarded unchanged; the switch below only
                // applies while _streamerStarted is true.
                bool sendState = true;

                if (_streamerStarted)
                {
                    switch (newState)
                    {
                        case StreamerBase.ConnectionState.Connected:

                            // A successful connection cancels any pending forced restart and
                            // resets the retry index, so a later drop starts a fresh retry cycle.
                            _restartStreamer.Change(Timeout.Infinite, Timeout.Infinite);
                            _currentRetryAttempt = 0;
                            // Reaching here also means a later Disconnected will schedule a
                            // reconnection, since the index is zero again.
                            break;

                        case StreamerBase.ConnectionState.Disconnected:

                            //After the first disconnection on a re-Start (indicated by the seconds clause),
                            //switch to reconnecting instead of disconnecting unless RetryCount == 0
                            sendState = RetryCount == 0;

                            // Only the first drop starts the cycle; later drops during retries
                            // leave scheduling to OnConnectionRetryDelayExpired, so retries are
                            // not doubled.
                            if (RetryCount > 0 && _currentRetryAttempt == 0)
                            {
                                //This indicates the first disconnection
                                await ScheduleReconnectionAsync().ConfigureAwait(false);
                            }
                            // With RetryCount > 0 the Disconnected state is hidden from listeners,
                            // who keep seeing the last state until retries run out.
                            break;

                        case StreamerBase.ConnectionState.Connecting:

                            //after the first disconnection on a re-Start, switch to reconnecting instead of connecting
                            if (StreamerStarted && _currentRetryAttempt > 0)
                            {
                                // Arms a one-shot watchdog: if still not Connected after
                                // RestTimeout, OnRestartStreamer stops the streamer and
                                // schedules a new start. Example:
                                // RetryCount 3, RetryDelay 5 s gives 30000 ms.
                                _restartStreamer.Change(RestTimeout, Timeout.Infinite);
                                // Listeners see Reconnecting rather than Connecting for any
                                // attempt after the first drop.
                                newState = StreamerBase.ConnectionState.Reconnecting;
                            }
                            break;

                        case StreamerBase.ConnectionState.Reconnecting:

                            //Connecting has been happening for too long, Stop it and Restart it.
                            _restartStreamer.Change(RestTimeout, Timeout.Infinite);

                            // Each Reconnecting report restarts the watchdog countdown from the
                            // full RestTimeout.
                            break;
                    }
                }

                if (sendState)
                {
                    StreamerConnectionState = newState;
                    // The stored state is set before the event is raised, so handlers reading
                    // StreamerConnectionState see the new value.
                    StreamerStateChanged?.Invoke(this, new ConnectionStateArgs(StreamerConnectionState));
                }
            }
            catch (Exception ex)
            {
                //Something bad has happened, stop all streamers.
                DisposeAsync().FireAndForget();
                // Any failure in state handling tears the whole streamer down rather than leaving
                // it half reconnected.
                Console.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Delay between connection retries.
        /// </summary>
        private async void OnConnectionRetryDelayExpired(object state)
        {
            // Starts as failed so that any path not reaching a 200 OK response counts as a failed
            // attempt.
            bool failed = true;

            try
            {
                // Disarms the timer first so a slow start attempt is not overlapped by another
                // callback.
                _connectionRetryTimer.Change(Timeout.Infinite, Timeout.Infinite);

                // Each start attempt is cancelled after WaitForRestDelay (3000 ms).
                using (CancellationTokenSource tokenSource = new CancellationTokenSource(ServerAdminStreamerBase.WaitForRestDelay))
                {
                    IRestResponse response = await this.StartStreamerAsync(tokenSource.Token).ConfigureAwait(false);
                    // A null response or any status other than 200 OK counts as failure.
                    failed = (response?.StatusCode != HttpStatusCode.OK);
                }
            }
            catch
            {
                failed = true;
            }

            // This is an async void timer callback, so every exception is caught above; an
            // escaping one would not reach a caller.
            if (failed)
            {
                //restart failed
                if (!await ScheduleReconnectionAsync().ConfigureAwait(false))
                {
                    // Retries are used up or the streamer was stopped, so Disconnected is finally
                    // reported to listeners.
                    StreamerConnectionState = StreamerBase.ConnectionState.Disconnected;
                    StreamerStateChanged?.Invoke(this, new ConnectionStateArgs(StreamerConnectionState));
                }
            }
        }

        /// <summary>
        /// Call to restart the streamer.
        /// </summary>
        private async void OnRestartStreamer(object state)
        {
            // Fired by the watchdog; if the connection recovered in the meantime nothing is
            // stopped.
            if (StreamerConnectionState != StreamerBase.ConnectionState.Connected)
            {
                // The streamer is stopped and a new start is scheduled; once retries are used up
                // a full stop clears _streamerStarted and no further reconnection is scheduled.
                try
                {
                    if (!await ScheduleReconnectionAsync().ConfigureAwait(false))
                    {
                        await StopStreamerAsync().ConfigureAwait(false);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Communicate with Streamer Stop.
        /// </summary>
        protected async Task StopStreamerInternalAsync(bool fireEvent)
        {
            // Cleared before stopping so state callbacks raised during the stop skip the reconnect
            // logic in OnStateChangedAsync.
            _streamerStarted = false;

            await this.StopStreamerInternalImplAsync();

            // The event fires only on a real change and only when fireEvent is true; the state is
            // always left Disconnected.
            if (fireEvent && StreamerConnectionState != StreamerBase.ConnectionState.Disconnected)
            {
                StreamerConnectionState = StreamerBase.ConnectionState.Disconnected;
                StreamerStateChanged?.Invoke(this, new ConnectionStateArgs(StreamerBase.ConnectionState.Disconnected));
            }
            else
            {
                StreamerConnectionState = StreamerBase.ConnectionState.Disconnected;
            }
        }

        /// <summary>
        /// Call to schedule a Streamer reconnection.
        /// </summary>
        /// <returns>The status of the RetryCount.</returns>
        internal async Task<bool> ScheduleReconnectionAsync()
        {
            // Returns false without side effects when stopped or when RetryCount attempts are used
            // up. Example: RetryCount 2 allows attempts 1 and 2, then returns false.
            if(_streamerStarted && _currentRetryAttempt < RetryCount)
            {
                _currentRetryAttempt++;

                //Kill the streamer
                try
                {
                    // The stop passes false, so listeners are not told Disconnected between
                    // retries, and it runs before the timer is armed.
                    await StopStreamerInternalAsync(false).ConfigureAwait(false);
                }
                catch(Exception ex)
                {
                    // A failed stop is logged and ignored so the retry is still scheduled.
                    Console.WriteLine($"Error while stopping Streamer {ex}");
                }

                //Mark a delay
                try
                {
                    // RetryDelay is cast to int milliseconds; a TimeSpan.Zero delay fires the
                    // retry immediately.
                    _connectionRetryTimer.Change((int)RetryDelay.TotalMilliseconds, Timeout.Infinite);
                }
                catch { }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Waits for the streamer connection to be valid, throwing when it cannot be restored.
        /// </summary>
        protected async Task EnsureRestConnectionValidAsync()
        {
            // A streamer that was never started is not waited for; the call returns at once.
            if (!StreamerStarted)
            {
                return;
            }

            int retryCount = 0;
            bool allowedToContinue = false;

            do
            {
                // StreamerStarted is re-checked each pass because a stop can happen during the
                // delay.
                if (StreamerStarted && (StreamerConnectionState == StreamerBase.ConnectionState.Connected))
                {
                    allowedToContinue = true;
                }
                else if (StreamerStarted && retryCount < RetryCount)
                {
                    // Polls up to RetryCount times, waiting RetryDelay between checks. Example:
                    // RetryCount 3, RetryDelay 2 s waits at most about 6 s before throwing.
                    await Task.Delay(RetryDelay).ConfigureAwait(false);
                    retryCount++;
                }
                else
                {
                    //Throw a connection closed error on the streamer.
                    throw new RestResponseException(new RestResponse(WebExceptionStatus.ConnectionClosed));
                }
            } while (!allowedToContinue && retryCount <= RetryCount);
        }
        #endregion Internal Methods
    }

}
