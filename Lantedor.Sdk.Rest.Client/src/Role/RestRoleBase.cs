/*
 * Runs a plugin role process against a REST server. It holds one client connection, loads service
 * plugins from assemblies, keeps the role logged on and available, and gives those plugins access
 * to role configuration, diagnostics, activity trails and agent requests. Startup goes through
 * StartPluginAsync, which creates and initializes the plugins and triggers the status check. Each
 * status check runs ConnectRoleAsync (logon, entity watches, plugin start, certificate refresh,
 * feature push), sets IsAvailable and schedules the next check after ReconnectToRoleDelay. Logon
 * state, token renewal and certificate events from the client feed back into that loop or raise
 * RequestRestart. The role configuration of type U is cached behind one non-reentrant semaphore,
 * and buffered activity trails and plugin updates are sent together in one transaction.
 */
using Lantedor.Sdk.Rest.Client.Client;
using Lantedor.Sdk.Rest.Client.Client.Args;
using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Manager;
using Lantedor.Sdk.Rest.Client.Client.Model;
using static Lantedor.Sdk.Rest.Client.Client.Model.PluginRoleEntity;
using Lantedor.Sdk.Rest.Client.Client.Operations;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Queries;
using Lantedor.Sdk.Rest.Client.Role.Config;
using Lantedor.Sdk.Rest.Client.Role.CodeGeneration;
using Lantedor.Sdk.Rest.Client.Standard.Connection;
using Lantedor.Sdk.Rest.Client.Standard.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Numerics;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Role
{
    /// <summary>
    /// Base for a concrete role. The derived class supplies StartPluginAsync and
    /// ExecuteRequestAsync. U is the role's tool configuration type, built by
    /// RestParameter.BuildParam from the role's stored ConfigToolData text.
    /// </summary>
    public abstract class RestRoleBase<U> : IService<U>, IDisposable where U : RestRoleConfigToolData, new()
    {
        /// <summary>
        /// Token renewal failures allowed before OnTokenRenewFailed requests a restart. With 4, the
        /// fifth failure with no TokenApplied in between fires RequestRestart, while a 401 response
        /// fires it at once.
        /// </summary>
        const int MaxTokenRenewFail = 4;

        /// <summary>
        /// Last reported state of one diagnostic context, kept so that SetServiceDiagnosticAsync
        /// sends only changes.
        /// </summary>
        protected class DiagnosticEntry
        {
            public string Context { get; set; }
            public string Message { get; set; }
            public string Details { get; set; }
            /// <summary>
            /// Maps onto Result: true stores "Warning" and false stores "Success". Any other Result
            /// text, such as a custom result passed through the string overload, reads as false.
            /// </summary>
            public bool IsWarning
            {
                get
                {
                    return Result == "Warning";
                }

                set
                {
                    Result = value ? "Warning" : "Success";
                }
            }
            public string Result { get; set; }
            /// <summary>
            /// Set at creation and refreshed by UpdateDiagnosticState each time the entry's values
            /// change.
            /// </summary>
            public DateTime Timestamp { get; set; } = DateTime.UtcNow;
            public DiagnosticEntry(string context, string message, string details, string result)
            {
                Context = context;
                Message = message;
                Details = details;
                Result = result;
            }
        }

        /// <summary>
        /// Keyed by diagnostic context; every access goes through UpdateDiagnosticState under a
        /// lock on this dictionary.
        /// </summary>
        protected Dictionary<string, DiagnosticEntry> _currentDiagnostics = new Dictionary<string, DiagnosticEntry>();
        /// <summary>
        /// Compared with _startRoleFailureCount in CheckRoleStatusAsync. With 3, the fourth failed
        /// check since the role was last found available requests a restart.
        /// </summary>
        public int MaxStartAttempt {  get; set; } = 3;
        /// <summary>
        /// Milliseconds that CheckRoleStatusAsync waits at the end of each run before it triggers
        /// the next run.
        /// </summary>
        public int ReconnectToRoleDelay { get; set; } = 15000;

        /// <summary>
        /// Key pair generated in StartPluginAsync. The public half is sent to the server as the
        /// PublicKey header, and the private half is exposed through PrivateKey.
        /// </summary>
        protected string _publicKey = null;
        protected string _privateKey = null;
        /// <summary>
        /// Thumbprint passed in at start. RefreshAllServerCertificatesAsync always keeps it in the
        /// accepted list, together with _localCertThumbprint when that is set.
        /// </summary>
        protected string _serverCertThumbprint;
        protected string _localCertThumbprint = null;
        /// <summary>
        /// Thumbprints that ValidateServerCertificate accepts; the list is read and replaced only
        /// while _certSemaphore is held.
        /// </summary>
        protected List<string> _acceptedCertThumbprints = new List<string>();
        protected SemaphoreSlim _certSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Plugins keyed by their own Id, so a second plugin with the same Id makes Dictionary.Add
        /// throw during loading.
        /// </summary>
        protected Dictionary<Guid, IServicePlugin<U>> ServicePlugins { get; private set; } = new Dictionary<Guid, IServicePlugin<U>>();

        /// <summary>
        /// Returns a new list on every read. Callers can iterate it while plugins are added, and a
        /// saved copy does not see later additions.
        /// </summary>
        public List<IServicePlugin<U>> Plugins { get => ServicePlugins.Values.ToList(); }
        public List<Assembly> PluginAssemblies { get; private set; } = new List<Assembly>();
        public string RoleName { get; set; }
        public string DebugRoleName
        {
            get;
            set;
        }
        public Guid RoleInstanceId { get; set; }
        public Guid ServerId { get; set; }
        /// <summary>
        /// Set on each logon by RetrieveApplicationIdAsync and used as the source application for
        /// local requests.
        /// </summary>
        public Guid ApplicationId { get; private set; }
        public Guid PluginTypeId{ get; private set; }
        public ISecurityCenterClient RoleClient { get; protected set; }
        public Guid RoleTypeId { get; protected set; }
        /// <summary>
        /// REST URL given at start, reused by every reconnect in ConnectRoleAsync.
        /// </summary>
        public string MainProxyUrl { get; private set; }
        /// <summary>
        /// Holds the start token until the client applies a new one; then it holds that token's
        /// authentication header.
        /// </summary>
        public string RoleAuthToken { get; private set; }
        public string PrivateKey { 
            get {
                return _privateKey;
            }
        }

        bool _available = false;

        /// <summary>
        /// The setter raises AvailabilityChanged and logs only when the value actually changes; the
        /// log call is not awaited.
        /// </summary>
        public bool IsAvailable {
            get
            {
                return _available;
            }

            set
            {
                if (value != _available)
                {
                    _available = value;
                    AvailabilityChanged?.Invoke(this, EventArgs.Empty);

                    _logger.LogEventAsync($"Role available {_available}\r\n", "").ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Failed CheckRoleStatusAsync runs since the role was last found available; reset only
        /// when a check finds it available.
        /// </summary>
        int _startRoleFailureCount = 0;
        public event EventHandler RequestRestart;
        public event EventHandler<FeaturesUpdatedArgs> FeaturesUpdated;
        public event EventHandler AvailabilityChanged;
        protected IEntityCacheTask _cacheTask = null;
        /// <summary>
        /// Guards _cacheConfig. It is a SemaphoreSlim with one slot and is not reentrant, so code
        /// holding it must not call GetCurrentRoleConfigAsync, UpdateRoleConfigAsync or the feature
        /// registration methods.
        /// </summary>
        SemaphoreSlim _cacheConfigSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Cached, deserialized role configuration; null means the next GetCurrentRoleConfigAsync
        /// reloads it from the role entity.
        /// </summary>
        U _cacheConfig = null;
        /// <summary>
        /// Activity trails waiting for the next TriggerBuffedUpdates flush, guarded by
        /// _semaphoreBuffer.
        /// </summary>
        List<INewActivityTrail> _buffedActivityTrails = new List<INewActivityTrail>();
        SemaphoreSlim _semaphoreBuffer = new SemaphoreSlim(1);
        /// <summary>
        /// Reset to zero in OnRoleClientTokenApplied, so only failures with no applied token in
        /// between add up.
        /// </summary>
        int _tokenRenewFailedCount = 0;
        protected Logger _logger;
        Debouncer _debouncerCheckRoleStatus;
        Debouncer _debouncerRefreshCertificate;
        Debouncer _debouncerUpdate;
        protected Process _monitoredProcess = null;

        public Logger Logger
        {
            get
            {
                return _logger;
            }
        }

        public ICurrentUserInfo CurrentUserInfo { get; private set; }

        /// <summary>
        /// Uses the generic REST plugin role type as the role type.
        /// </summary>
        public RestRoleBase(Guid pluginTypeID) : this(pluginTypeID, RoleGlobals.RestPluginRoleId)
        {
        }

        public RestRoleBase(Guid pluginTypeID, Guid roleTypeId)
        {
            // ServicePointManager is process-wide, so this callback decides certificate checks for
            // every ServicePointManager-based connection in the process. A missing certificate is
            // rejected; any other is wrapped in an X509Certificate2 and checked against the
            // accepted thumbprints.
            ServicePointManager.ServerCertificateValidationCallback = (sender, cert, chain, errors) =>
            {
                if(cert != null)
                    return ValidateServerCertificate(sender, new System.Security.Cryptography.X509Certificates.X509Certificate2(cert), chain, errors);
                return false;
            };

            PluginTypeId = pluginTypeID;
            RoleTypeId = roleTypeId;

            // BuildRoleClient is virtual and runs here, inside the base constructor. An override
            // therefore runs before the derived class's constructor body and cannot rely on fields
            // that body sets.
            RoleClient = BuildRoleClient();
            RoleClient.AddAdditionalHeader("DedicatedSessionId", Guid.Empty.ToString(), normalized: false);
            // The client's own validation uses the same thumbprint check as the process-wide
            // callback.
            RoleClient.CertificateValidationRequested += (sender, e) =>
            {
                e.IsValid = ValidateServerCertificate(sender, e.CertificateValidatationData.Certificate, e.CertificateValidatationData.Chain, e.CertificateValidatationData.Errors);
            };
            // These three handlers are detached again in Dispose before the client is disposed.
            RoleClient.TokenApplied += OnRoleClientTokenApplied;
            RoleClient.LogonStateChanged += OnLogonStateChanged;
            RoleClient.TokenRenewFailed += OnTokenRenewFailed;
            _logger = new Logger(RoleClient, this);
            _cacheTask = RoleClient.BuildEntityMonitor(1000, 10000);

            // Within this class, the status check and the buffered update flush are started only
            // through Trigger on these Debouncers, never by direct calls.
            _debouncerCheckRoleStatus = new Debouncer(true, async () =>
            {
                await CheckRoleStatusAsync().ConfigureAwait(false);
            },
            1000,
            10000);

            _debouncerRefreshCertificate = new Debouncer(true, async () =>
            {
                await RefreshAllServerCertificatesAsync().ConfigureAwait(false);
            },
            1000,
            10000);

            _debouncerUpdate = new Debouncer(true, async () =>
            {
                await TriggerBuffedUpdates().ConfigureAwait(false);
            },
            3000,
            10000);
        }

        /// <summary>
        /// Plugins are disposed one by one and synchronously; a failure is logged and the rest
        /// continue. Setting _debouncerCheckRoleStatus to null makes the ?.Trigger at the end of a
        /// running CheckRoleStatusAsync do nothing, which ends the status loop.
        /// </summary>
        public virtual void Dispose()
        {
            _cacheTask?.Dispose();
            _cacheTask = null;

            foreach (var plugin in Plugins)
            {
                try
                {
                    plugin.DisposeAsync().GetAwaiter().GetResult();
                }
                catch (Exception ex)
                {
                    _logger.LogErrorAsync(ex);
                }
            }

            ServicePlugins.Clear();
            if (RoleClient != null)
            {
                RoleClient.TokenApplied -= OnRoleClientTokenApplied;
                RoleClient.LogonStateChanged -= OnLogonStateChanged;
                RoleClient.TokenRenewFailed -= OnTokenRenewFailed;

                RoleClient.Dispose();
                RoleClient = null;
            }

            _logger?.Dispose();
            _logger = null;

            _cacheTask?.Dispose();
            _cacheTask = null;

            _debouncerCheckRoleStatus?.Dispose();
            _debouncerCheckRoleStatus = null;

            _debouncerRefreshCertificate?.Dispose();
            _debouncerRefreshCertificate = null;

            _debouncerUpdate?.Dispose();
            _debouncerUpdate = null;
        }

        /// <summary>
        /// Each applied token clears the renewal failure count and refreshes RoleAuthToken, which
        /// ConnectRoleAsync passes to LogonAsync on the next reconnect.
        /// </summary>
        void OnRoleClientTokenApplied(object sender, UserTokenData e)
        {
            _tokenRenewFailedCount = 0;
            RoleAuthToken = e.GetAuthentificationHeader();
        }

        /// <summary>
        /// async void because it is an event handler. Exceptions inside the try are logged and
        /// trigger a new status check. OnRestClientLogonStateChangedAsync runs after every state
        /// once that handling is done.
        /// </summary>
        private async void OnLogonStateChanged(object source, LogonStateChangedArgs e)
        {
            try
            {
                await _logger.LogEventAsync($"LogonStateChanged to {e.State}\r\n", "");

                // After a logon or relogon, the delegated user info is refreshed and the ready
                // diagnostic is reset to Success with empty text.
                if (e.State == LogonState.LoggedOn || e.State == LogonState.ReloggedOn)
                {
                    if (RoleClient != null &&
                        RoleClient.Rest != null)
                    {
                        var userManager = await RoleClient.GetAsync<UserManager>().ConfigureAwait(false);

                        var app = RoleClient.Rest.AuthorizationHeader;
                        CurrentUserInfo = await userManager.DelegatedUserInfoAsync(app).ConfigureAwait(false);
                    }
                    await SetServiceDiagnosticAsync("ServiceReadyDiagnostic", "", "", false).ConfigureAwait(false);
                }
                else if (e.State == LogonState.ReloggingOn)
                {
                    //Nothing
                }
                else
                {
                    // Logging off marks the role unavailable and stops every plugin (a failing
                    // stop is logged and the rest continue). It then reports a localized
                    // "Connection lost" warning and triggers the status check, whose
                    // ConnectRoleAsync logs on again because the state is LoggedOff.
                    if (e.State == LogonState.LoggedOff)
                    {
                        IsAvailable = false;

                        foreach (var plugin in Plugins)
                        {
                            try
                            {
                                await plugin.StopAsync().ConfigureAwait(false);
                            }
                            catch (Exception ex)
                            {
                                await _logger.LogErrorAsync($"Plugin failed to stop {plugin.GetType()}", ex).ConfigureAwait(false);
                            }
                        }

                        try
                        {
                            // Failures while reading the resource or sending the diagnostic are
                            // swallowed, so the status check below is still triggered.
                            string msg = await ResourceTask.GetResourceAsync(RoleClient, ResourceId.RoleServiceUnavailable, "Connection lost").ConfigureAwait(false);
                            await SetServiceDiagnosticAsync("ServiceReadyDiagnostic", msg, "", true).ConfigureAwait(false);
                        }
                        catch (Exception)
                        {
                        }

                        _debouncerCheckRoleStatus.Trigger();
                    }
                    else
                    {
                        await _logger.LogErrorAsync($"Unknown state {e.State}", string.Empty).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception err)
            {
                _debouncerCheckRoleStatus.Trigger();
                await _logger.LogErrorAsync(err).ConfigureAwait(false);
            }
            await OnRestClientLogonStateChangedAsync(e);

            return;
        }

        /// <summary>
        /// A renewal rejected with 401 requests a restart immediately; other failures only count
        /// toward MaxTokenRenewFail. Example: four timeouts in a row leave the count at 4 and
        /// nothing happens; a fifth makes it 5, which is greater than 4, and fires RequestRestart.
        /// </summary>
        protected void OnTokenRenewFailed(object sender, Exception e)
        {
            _tokenRenewFailedCount++;

            if (e is RestResponseException re)
            {
                if (re.Response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    FireRequestRestart();
                    return;
                }
            }

            if (_tokenRenewFailedCount > MaxTokenRenewFail)
            {
                FireRequestRestart();
            }
        }

        /// <summary>
        /// Override to supply another client implementation; it is called once, from the
        /// constructor.
        /// </summary>
        public virtual ISecurityCenterClient BuildRoleClient()
        {
            return new SecurityCenterClient();
        }

        public abstract Task StartPluginAsync(Guid roleInstanceId, Guid serverId, string restUrl, string token, string certThumbprint);

        /// <summary>
        /// Handles a request addressed to this instance. The agent request methods call it for the
        /// local server, with Guids.Service as the source user and ApplicationId as the source
        /// application.
        /// </summary>
        public abstract Task<string> ExecuteRequestAsync(JObject request, Guid sourceUserId, Guid sourceApplicationId);

        /// <summary>
        /// When no config is given, a fresh PluginRoleConfig with all fields initialized is used.
        /// The external flag is stored in it, and its ToString output becomes the new role's
        /// SpecificXml. The entity is returned after CreateAsync completes.
        /// </summary>
        public static async Task<T> CreateRoleAsync<T>(ISecurityCenterClient client, string roleName, Guid roleTypeId, Guid pluginTypeId, Guid roleServerId, bool external, PluginRoleConfig config = null) where T : class, IRoleEntity
        {
            if (config == null)
            {
                config = new PluginRoleConfig();
                config.InitializeAllFields();
                config.Version.Major = 1;//V2
            }

            config.ExternalPlugin = external;

            T newRole = client.CreateEntityModel<T>();
            newRole.Name = roleName;
            newRole.Server = roleServerId;
            newRole.RoleTypeId = roleTypeId;
            newRole.RoleSubType = pluginTypeId;
            newRole.SpecificXml = config.ToString();

            await client.CreateAsync(newRole).ConfigureAwait(false);

            return newRole;
        }

        /// <summary>
        /// Queries only roles of the REST plugin role type, requesting just the RoleSubType field.
        /// Returns the Id of the first role whose RoleSubType equals pluginTypeId, or Guid.Empty
        /// when none matches.
        /// </summary>
        public static async Task<Guid> FindRoleAsync(ISecurityCenterClient client, Guid pluginTypeId)
        {
            var query = new RoleQuery();
            query.RoleTypeIds.Add(RoleGlobals.RestPluginRoleId);
            query.Fields.Add("RoleSubType");
            var pluginsEntities = await client.GetEntitiesAsync<IRoleEntity>(query).ConfigureAwait(false);
            foreach (var plugin in pluginsEntities)
            {
                if (plugin.RoleSubType == pluginTypeId)
                {
                    return plugin.Id;
                }
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Sets up what the status loop needs: the key pair, the accepted server thumbprint, and
        /// the ids, URL and token later used by ConnectRoleAsync. It then loads and initializes the
        /// plugins and triggers the status check, which performs the actual logon.
        /// </summary>
        protected async Task StartPluginAsync(Guid roleInstanceId, Guid serverId, string restUrl, string token, string certThumbprint, List<Assembly> pluginAssemblies)
        {
            // A new 2048-bit key pair is created on every start.
            Lantedor.Sdk.Rest.Client.Helpers.RSAHelper.GetKeys(2048, out _publicKey, out _privateKey);

            _serverCertThumbprint = certThumbprint;
            _acceptedCertThumbprints.Add(_serverCertThumbprint);

            RoleInstanceId = roleInstanceId;
            ServerId = serverId;
            RoleAuthToken = token;
            MainProxyUrl = restUrl;

            RoleClient.AddAdditionalHeader("PublicKey", _publicKey, normalized: false);

            if (pluginAssemblies != null)
            {
                PluginAssemblies = new List<Assembly>(pluginAssemblies);

                // Every type carrying ServicePluginAttribute is created through its parameterless
                // constructor and cast to IServicePlugin<U>. A failure (type load error, missing
                // constructor, wrong interface, duplicate Id) is logged and skips the rest of that
                // assembly's types, but not other assemblies.
                foreach (var asm in pluginAssemblies)
                {
                    try
                    {
                        foreach (var type in asm.GetTypes())
                        {
                            object[] attribs = type.GetCustomAttributes(typeof(ServicePluginAttribute), false);
                            if (attribs.Length > 0)
                            {
                                var plugin = (IServicePlugin<U>)Activator.CreateInstance(type);
                                ServicePlugins.Add(plugin.Id, plugin);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        await _logger.LogErrorAsync("Error loading plugin " + asm.FullName, ex.ToString());
                    }
                }
            }

            // Initialization runs plugin by plugin. An exception from InitializeAsync propagates
            // out of this method, and the status check below is then not triggered.
            foreach (var plugin in Plugins)
            {
                await plugin.InitializeAsync(this).ConfigureAwait(false);
            }

            _debouncerCheckRoleStatus.Trigger();
        }

        /// <summary>
        /// Retries every 5 seconds until the client reports LoggedOn or the token is cancelled.
        /// Cancellation is checked only at the top of each pass, so an attempt or delay already
        /// running finishes first. On success it renews the token, resolves ApplicationId and sets
        /// the streamer event filter to this role instance's entity.
        /// </summary>
        protected virtual async Task LogonAsync(Guid roleInstanceId, string restUrl, string token, CancellationToken cancelToken)
        {
            RoleInstanceId = roleInstanceId;
            while (!cancelToken.IsCancellationRequested)
            {
                try
                {
                    IRestResponse result = await RoleClient.LogonAsync(new AuthorizationHeaderLogonInfo(restUrl, token)).ConfigureAwait(false);
                    if (RoleClient.CurrentLogonState == LogonState.LoggedOn)
                    {
                        await RoleClient.RenewTokenAsync().ConfigureAwait(false);

                        await RetrieveApplicationIdAsync().ConfigureAwait(false);
                        var filter = new EventFilter();
                        filter.Entities.Add(RoleInstanceId);
                        await RoleClient.Rest.SetStreamerFilterAsync(filter).ConfigureAwait(false);

                        break;
                    }
                }
                catch (Exception ex)
                {
                    await _logger.LogErrorAsync("RestRole LogonAsync Exception", ex.ToString());
                }

                await Task.Delay(5000).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Does nothing unless the client is LoggedOff, so status checks on a live connection only
        /// re-check plugins. Otherwise it logs on within a 60-second budget and throws if still
        /// logged off. It then sets up the watches, starts the plugins, refreshes certificates,
        /// calls OnRoleConnectedAsync and pushes the feature config to plugins, in that order.
        /// </summary>
        protected virtual async Task ConnectRoleAsync()
        {
            if (RoleClient.CurrentLogonState == LogonState.LoggedOff)
            {
                using (var ct = new CancellationTokenSource(60 * 1000))
                {
                    await LogonAsync(RoleInstanceId, MainProxyUrl, RoleAuthToken, ct.Token).ConfigureAwait(false);
                }

                if (RoleClient.CurrentLogonState == LogonState.LoggedOff){
                    throw new Exception("ConnectRole Failed to logOn");
                }

                // Resets the cache monitor so that entities from a previous connection are fetched
                // again.
                await _cacheTask.ResetAsync().ConfigureAwait(false);

                IPluginRoleEntity role = await _cacheTask.GetEntityAsync<IPluginRoleEntity>(RoleInstanceId, true).ConfigureAwait(false);

                // When the role entity changes, the cached config is dropped under the semaphore,
                // so the UpdateFeaturesConfigAsync call reloads the new config instead of
                // returning the old one. The semaphore is released first because
                // GetCurrentRoleConfigAsync takes it again.
                await _cacheTask.DetectChangeAsync(role.Id, 2u, null, async (newEntity, oldEntity) =>
                {
                    try
                    {
                        await _cacheConfigSemaphore.WaitAsync().ConfigureAwait(false);
                        _cacheConfig = null;
                    }
                    finally
                    {
                        _cacheConfigSemaphore.Release();
                    }

                    await UpdateFeaturesConfigAsync().ConfigureAwait(false);

                    await OnRoleConfigUpdatedAsync().ConfigureAwait(false);
                }).ConfigureAwait(false);

                IServerEntity newserver = await _cacheTask.GetEntityAsync<IServerEntity>(ServerId, true).ConfigureAwait(false);

                var server = newserver;

                // Registers a watch on the server entity's Name field.
                await _cacheTask.DetectFieldChangeAsync(() => server.Name).ConfigureAwait(false);

                // Plugins returns a copy, so this snapshot holds the plugins present before
                // starting. The second loop starts, without waiting, any plugin added to
                // ServicePlugins while the first loop ran. A start failure in either loop is
                // logged and does not stop the others.
                var pluginsToStart = Plugins;
                foreach (var plugin in Plugins)
                {
                    try
                    {
                        await plugin.StartAsync().ConfigureAwait(false);
                    }
                    catch (Exception exception)
                    {
                       await _logger.LogErrorAsync($"plugin failed to start {plugin.GetType()}", exception).ConfigureAwait(false);
                    }
                }

                foreach (var plugin in Plugins.Except(pluginsToStart))
                {
                    plugin.StartAsync()
                          .OnException(async (exception) =>
                          {
                              await _logger.LogErrorAsync($"plugin failed to start {plugin.GetType()}", exception).ConfigureAwait(false);
                          })
                          .FireAndForget();
                }

                // Refreshed here so that the thumbprints of all servers are accepted as soon as
                // the connection is up.
                await RefreshAllServerCertificatesAsync().ConfigureAwait(false);

                await OnRoleConnectedAsync().ConfigureAwait(false);

                await UpdateFeaturesConfigAsync().ConfigureAwait(false);
            }
        }

        protected virtual Task OnRoleConnectedAsync()
        {
            return Task.CompletedTask;
        }

        protected virtual Task OnRoleConfigUpdatedAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Runs through _debouncerCheckRoleStatus and reschedules itself at the end, forming a loop
        /// that lasts until Dispose clears the debouncer. The role counts as available only when
        /// the client is logged on and every plugin marked IsRequired reports Ready; other plugins
        /// do not affect it.
        /// </summary>
        protected virtual async Task CheckRoleStatusAsync()
        {
            if (RoleClient == null)
            {
                return;
            }

            try
            {
                if (RoleClient != null)
                {
                    await ConnectRoleAsync().ConfigureAwait(false);

                    bool pluginAvailable = true;
                    foreach (var plugin in Plugins)
                    {
                        await plugin.CheckStatusAsync().ConfigureAwait(false);
                        if (plugin.IsRequired && !plugin.Ready)
                        {
                            pluginAvailable = false;
                        }
                    }

                    if (RoleClient.IsLoggedOn && pluginAvailable)
                    {
                        IsAvailable = true;
                        _startRoleFailureCount = 0;
                    }
                    else
                    {
                        IsAvailable = false;
                    }

                    // Reports Success with empty text whenever connecting and the plugin checks
                    // finish without throwing, whether or not IsAvailable became true.
                    await SetServiceDiagnosticAsync("ServiceReadyDiagnostic", "", "", false).ConfigureAwait(false);
                }
            }
            catch (Exception ee)
            {
                // Any failure marks the role unavailable, reports a localized initialization
                // warning with the exception text and counts the attempt. Errors in this handling
                // are ignored, so the rescheduling below still runs.
                try
                {
                    IsAvailable = false;

                    string readyDetailsLocalized = await ResourceTask.GetResourceAsync(RoleClient, ResourceId.ErrorDurringInitMessage, "Error during initialization").ConfigureAwait(false);
                    await SetServiceDiagnosticAsync("ServiceReadyDiagnostic", readyDetailsLocalized, ee.ToString(), true).ConfigureAwait(false);

                    await _logger.LogErrorAsync(ee).ConfigureAwait(false);

                    _startRoleFailureCount++;

                    if (_startRoleFailureCount > MaxStartAttempt)
                    {
                        await _logger.LogErrorAsync("Max reconnection attempts, restarting host\r\n", string.Empty).ConfigureAwait(false);
                        // host will kill itself and restarts
                        FireRequestRestart();
                    }
                }
                catch (Exception)
                {
                    //ignore
                }
            }
            // Runs on every path, so each check is followed by another after ReconnectToRoleDelay.
            // The ?. covers a Dispose that happened during the wait.
            try
            {
                await Task.Delay(ReconnectToRoleDelay).ConfigureAwait(false);
                _debouncerCheckRoleStatus?.Trigger();
            }
            catch (Exception)
            {
                //ignore
            }
            return;
        }

        public virtual void FireRequestRestart()
        {
            // Raises RequestRestart; what happens next depends on whoever handles the event.
            RequestRestart?.Invoke(this, EventArgs.Empty);
        }

        protected virtual Task OnRestClientLogonStateChangedAsync(LogonStateChangedArgs e)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Sends only while the client is logged on; otherwise it returns a completed task and the
        /// diagnostic is not sent.
        /// </summary>
        public virtual Task SendDiagnosticAsync(string context, string message, string details, bool isWarning)
        {
            if (RoleClient != null &&
                RoleClient.IsLoggedOn)
            {
                var entity = RoleClient.CreateLocalEntity<IRoleEntity>(RoleInstanceId);
                return entity.SendDiagnosticAsync(context, message, details, isWarning);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Same as the bool overload, but the result text is passed through unchanged.
        /// </summary>
        public virtual Task SendDiagnosticAsync(string context, string message, string details, string diagnosticResult)
        {
            if(RoleClient != null && 
                RoleClient.IsLoggedOn )
            {
                var entity = RoleClient.CreateLocalEntity<IRoleEntity>(RoleInstanceId);
                return entity.SendDiagnosticAsync(context, message, details, diagnosticResult);
            }
            
            return Task.CompletedTask;
        }

        /// <summary>
        /// Packs every manifest resource whose name contains htmlFolder into an in-memory zip,
        /// naming each entry by the text after htmlFolder and turning the css., lib. and
        /// directives. prefixes into folders. It sums each resource's MD5 into one hash and hands
        /// the zip and hash to the upload overload. Example: with htmlFolder "Web.", resource
        /// "Asm.Web.css.site.css" becomes entry "css/site.css", while "Asm.Web.index.html" stays
        /// "index.html".
        /// </summary>
        protected virtual async Task CreateUpdateConfigToolPackageAsync(Assembly resourceAssembly, string htmlFolder, string startPage, string iconRes)
        {
            var pattern = htmlFolder;

            MemoryStream ms = new MemoryStream();
            // Built by adding each resource's MD5 as a BigInteger, so the total does not depend on
            // resource order. It is compared with the decimal string stored in the role config.
            var hash = new BigInteger();
            var role = await RoleClient.GetEntityAsync<IPluginRoleEntity>(RoleInstanceId).ConfigureAwait(false);
            var restRoleConfig = await role.GetPluginRoleConfigAsync().ConfigureAwait(false);

            var htmlFolders = new List<string>() { "css.", "lib.", "directives." };

            // leaveOpen is true so ms stays usable after the archive is disposed. The archive must
            // be disposed before ms.ToArray so that the zip's central directory gets written.
            ZipArchive archive = new ZipArchive(ms, ZipArchiveMode.Create, true);
            var resources = resourceAssembly.GetManifestResourceNames();
            foreach (var res in resources)
            {
                int index = res.IndexOf(pattern, 0);
                if (index != -1)
                {
                    string file = res.Substring(index + pattern.Length);
                    foreach (var folder in htmlFolders)
                    {
                        if (file.StartsWith(folder))
                        {
                            file = file.Replace(folder, folder.Replace(".", "/"));
                        }
                    }

                    var entry = archive.CreateEntry(file);
                    using (var entryStream = entry.Open())
                    {
                        Stream projectFile = resourceAssembly.GetManifestResourceStream(res);
                        await projectFile.CopyToAsync(entryStream);

                        // Rewinds the resource stream after the copy so the hash reads the full
                        // content.
                        projectFile.Position = 0;
                        hash += ComputeHash(projectFile);
                        projectFile.Close();
                    }
                }
            }
            archive.Dispose();

            await CreateUpdateConfigToolPackageAsync(hash, Convert.ToBase64String(ms.ToArray()), startPage).ConfigureAwait(false);

            // The icon is set only when the role has no custom icon yet and an icon resource name
            // is given.
            if (role.CustomIconId == Guid.Empty &&
                !string.IsNullOrEmpty(iconRes))
            {
                var icon = GetImageString(resourceAssembly, iconRes);
                var newIcon = await role.GetCustomIconAsync().ConfigureAwait(false);
                newIcon.DataSmall = icon;
                await RoleClient.UpdateAsync(role).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Uploads zipData only when no package is stored or the stored hash differs from hash; a
        /// differing old package is first deleted from the role's file cache. During upload
        /// IsSynchronizing is set on the role and then cleared, and the new file id, start page and
        /// hash are written into the role config before the final save. Example: stored "12345"
        /// with a hash of 12345 sends nothing.
        /// </summary>
        protected async Task CreateUpdateConfigToolPackageAsync(BigInteger hash, string zipData, string startPage)
        {
            bool needToUpload = false;
            IPluginRoleEntity role = RoleClient.CreateLocalEntity<IPluginRoleEntity>(RoleInstanceId);
            IPluginRoleConfig roleConfig = await role.GetPluginRoleConfigAsync().ConfigureAwait(false);

            Guid zipPackage = roleConfig.ConfigToolHtmlZip;
            string zipPackageMd5 = roleConfig.ConfigToolHtmlZipMd5;
            if (zipPackage != Guid.Empty)
            {
                // BigInteger.Parse throws a FormatException if a package id exists but its stored
                // hash text is not a number.
                var zipHash = BigInteger.Parse(zipPackageMd5);
                if (zipHash != hash)
                {
                    needToUpload = true;
                    await RoleClient.Rest.ExecuteRequestAsync($"v2/Entities/{RoleInstanceId}/FilesCache/{zipPackage}", "DELETE").ConfigureAwait(false);
                }
            }
            else
            {
                needToUpload = true;
            }

            if (needToUpload)
            {
                role.IsSynchronizing = true;
                await RoleClient.UpdateAsync(role).ConfigureAwait(false);

                // Kilobytes of the base64 text, used only in the log message.
                double fileSize = zipData.Length / 1024;

                await _logger.LogEventAsync($"Uploading configuration page ({fileSize} kb)", "");

                JObject body = new JObject();
                body.Add("data", zipData);
                IRestResponse response = await RoleClient.Rest.ExecuteRequestAsync($"v2/Entities/{RoleInstanceId}/FilesCache", "POST", body.ToString()).ConfigureAwait(false);
                var newFileIdId = response.GetFieldFromResponse<Guid>("id");

                roleConfig.ConfigToolHtml = startPage;
                roleConfig.ConfigToolHtmlZip = newFileIdId;
                roleConfig.ConfigToolHtmlZipMd5 = hash.ToString();

                role.IsSynchronizing = false;
                await RoleClient.UpdateAsync(role).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Reads ms from its current position to the end. BigInteger(byte[]) reads the 16 MD5 bytes
        /// as little-endian two's complement, so the value can be negative.
        /// </summary>
        protected BigInteger ComputeHash(Stream ms)
        {
            using (var md5 = MD5.Create())
            {
                var fileHash = md5.ComputeHash(ms);
                return new BigInteger(fileHash);
            }
        }

        /// <summary>
        /// Picks the first manifest resource whose lower-cased name contains imageFile with slashes
        /// turned into dots; for example, "img/icon.png" matches "Asm.Img.icon.png". First throws
        /// InvalidOperationException when nothing matches. The resource bytes are returned as
        /// base64.
        /// </summary>
        protected string GetImageString(Assembly resourceAssembly, string imageFile)
        {
            var pattern = imageFile.Replace("/", ".").ToLower();
            string[] resources = resourceAssembly.GetManifestResourceNames();

            string res = resources.First(x => x.ToLower().Contains(pattern));

            Stream projectFile = resourceAssembly.GetManifestResourceStream(res);

            using (MemoryStream ms = new MemoryStream())
            {
                projectFile.CopyTo(ms);
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        /// <summary>
        /// Rebuilds the accepted list from the start thumbprint, the local one when set, and every
        /// server's certificate thumbprint while logged on. When not logged on, the list shrinks to
        /// those first entries. When the server query throws, the error is logged and the old list
        /// is kept.
        /// </summary>
        protected virtual async Task RefreshAllServerCertificatesAsync()
        {
            List<string> certs = new List<string>() { _serverCertThumbprint };
            if (_localCertThumbprint != null)
            {
                certs.Add(_localCertThumbprint);
            }

            var query = new ServerQuery();

            try
            {
                if (RoleClient.IsLoggedOn)
                {
                    var servers = await RoleClient.GetEntitiesAsync<IServerEntity>(query).ConfigureAwait(false);
                    foreach (var server in servers)
                    {
                        if (!certs.Contains(server.ServerCertificateThumbprint))
                        {
                            certs.Add(server.ServerCertificateThumbprint);
                        }
                    }
                }


                try
                {
                    // The list is swapped under _certSemaphore because ValidateServerCertificate
                    // reads it from network callbacks at the same time.
                    await _certSemaphore.WaitAsync().ConfigureAwait(false);
                    _acceptedCertThumbprints.Clear();
                    _acceptedCertThumbprints.AddRange(certs);
                }
                finally
                {
                    _certSemaphore.Release();
                }
            }
            catch (Exception ex)
            {
                await _logger.LogErrorAsync(ex).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Takes the agent application registered for this instance's server, or Guid.Empty when
        /// the role lists no agent for ServerId.
        /// </summary>
        private async Task RetrieveApplicationIdAsync()
        {
            var role = RoleClient.CreateLocalEntity<IPluginRoleEntity>(RoleInstanceId);
            var agentMap = await role.GetRoleAgentApplicationsAsync().ConfigureAwait(false);
            var agentInfo = agentMap.FirstOrDefault(x => x.ServerId == ServerId);
            if (agentInfo != null)
            {
                ApplicationId = agentInfo.AppId;
            }
            else
            {
                ApplicationId = Guid.Empty;
            }
        }

        /// <summary>
        /// Accepts a certificate when its thumbprint is in the accepted list. Unknown thumbprints
        /// are rejected and trigger a list refresh, so a server added later is refused until that
        /// refresh has picked up its certificate. It waits on the semaphore synchronously because
        /// the callback itself is synchronous.
        /// </summary>
        public virtual bool ValidateServerCertificate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate2 certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            try
            {
                _certSemaphore.Wait();
                if (_acceptedCertThumbprints.Contains(certificate.Thumbprint))
                {
                    return true;
                }
            }
            finally
            {
                _certSemaphore.Release();
            }

            _debouncerRefreshCertificate.Trigger();

            return false;
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown id and InvalidCastException when the plugin
        /// is not a T.
        /// </summary>
        public T GetServicePlugin<T>(Guid id)
        {
            return (T)(object)ServicePlugins[id];
        }      

        public async Task<IServerEntity> GetCurrentServerAsync()
        {
            return await _cacheTask.GetEntityAsync<IServerEntity>(ServerId, true).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns the cached config, or loads and deserializes ConfigToolData from the role entity
        /// on a cache miss. OnCacheConfigUpdatedAsync runs while the semaphore is still held, so an
        /// override must not call any method that takes _cacheConfigSemaphore. Callers get the
        /// cached instance itself, so changes they make to it are seen by every later caller.
        /// </summary>
        public async Task<U> GetCurrentRoleConfigAsync()
        {
            try
            {
                await _cacheConfigSemaphore.WaitAsync().ConfigureAwait(false);
                if (_cacheConfig != null)
                {
                    return _cacheConfig;
                }

                var role = await _cacheTask.GetEntityAsync<IPluginRoleEntity>(RoleInstanceId, true).ConfigureAwait(false);
                var restRoleConfig = await role.GetPluginRoleConfigAsync().ConfigureAwait(false);
                _cacheConfig = RestParameter.BuildParam<U>(restRoleConfig.ConfigToolData);

                await OnCacheConfigUpdatedAsync(this._cacheConfig); //take care for potential deadlock

                return _cacheConfig;
            }
            finally
            {
                _cacheConfigSemaphore.Release();
            }           
        }

        /// <summary>
        /// Writes newConfig's ToString output into the role config, saves the role and only then
        /// replaces the cache, so a failed save leaves the cache as it was.
        /// OnCacheConfigUpdatedAsync runs under the semaphore, as in GetCurrentRoleConfigAsync.
        /// </summary>
        public async Task UpdateRoleConfigAsync(U newConfig)
        {
            try
            {
                await _cacheConfigSemaphore.WaitAsync().ConfigureAwait(false);

                var role = await _cacheTask.GetEntityAsync<IPluginRoleEntity>(RoleInstanceId, true).ConfigureAwait(false);
                var restRoleConfig = await role.GetPluginRoleConfigAsync().ConfigureAwait(false);
                restRoleConfig.ConfigToolData = newConfig.ToString();
                await RoleClient.UpdateAsync(role).ConfigureAwait(false);
                _cacheConfig = newConfig;

                await OnCacheConfigUpdatedAsync(_cacheConfig);
            }
            finally
            {
                _cacheConfigSemaphore.Release();
            }
        }

        /// <summary>
        /// Called with _cacheConfigSemaphore held, so it must not call methods that take it.
        /// </summary>
        protected virtual Task OnCacheConfigUpdatedAsync(U config)
        {
            return Task.CompletedTask;
        }

        public Task<T> GetCurrentRoleAsync<T>() where T:class, IEntity
        {
            return _cacheTask.GetEntityAsync<T>(RoleInstanceId, true);
        }

        /// <summary>
        /// True when the role entity is assigned to this instance's server.
        /// </summary>
        public async Task<bool> IsMainAsync()
        {
            var role = await _cacheTask.GetEntityAsync<IPluginRoleEntity>(RoleInstanceId, true).ConfigureAwait(false);
            return role.Server == ServerId;
        }

        /// <summary>
        /// Return the application Id of Server Admin that sits on the main server
        /// </summary>
        /// <returns></returns>
        public async Task<Guid> GetMainAgentApplicationIdAsync()
        {
            // Returns Guid.Empty when no agent entry matches the role's server.
            var role = await _cacheTask.GetEntityAsync<IPluginRoleEntity>(RoleInstanceId, true).ConfigureAwait(false);
            var servers = await role.GetRoleAgentApplicationsAsync().ConfigureAwait(false);
            foreach (var server in servers)
            {
                if (server.ServerId == role.Server)
                {
                    return server.AppId;
                }
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Ties this process to another one: when the process with processId exits, the Exited
        /// handler ends this process with exit code -1. Process.GetProcessById throws
        /// ArgumentException when no such process is running.
        /// </summary>
        public void StartProcessMonitoring(int processId)
        {
            _monitoredProcess = Process.GetProcessById(processId);
            _monitoredProcess.EnableRaisingEvents = true;
            _monitoredProcess.Exited += OnMonitoredProcessExited;
        }

        void OnMonitoredProcessExited(object sender, EventArgs e)
        {
            Environment.Exit(-1);
        }

        /// <summary>
        /// Under _semaphoreBuffer it queues every buffered activity trail, empties the buffer and
        /// lets each plugin add its own updates. It releases the lock before ExecuteAsync so new
        /// trails can be buffered while the request runs. A non-OK status and any exception are
        /// logged.
        /// </summary>
        async Task TriggerBuffedUpdates()
        {
            if(RoleClient == null)
            {
                return;
            }

            try
            {
                var config = RoleClient.CreateLocalEntity<ISystemConfigurationEntity>(Guids.SystemConfiguration);

                using (var transaction = RoleClient.CreateTransaction())
                {
                    try
                    {
                        await _semaphoreBuffer.WaitAsync().ConfigureAwait(false);
                        foreach (var activity in _buffedActivityTrails)
                        {
                            // The response callback does nothing, so individual results are not
                            // inspected.
                            await transaction.QueueAsync(config.SendActivityTrailsAsync(activity), (response) =>
                            {
                                return Task.CompletedTask;
                            }
                            ).ConfigureAwait(false);
                        }
                        _buffedActivityTrails.Clear();
                        foreach (var plugin in Plugins)
                        {
                            await plugin.FillBufferedUpdateAsync(transaction).ConfigureAwait(false);
                        }
                    }
                    finally
                    {
                        _semaphoreBuffer.Release();
                    }
                    var transResult = await transaction.ExecuteAsync().ConfigureAwait(false);
                    if (transResult.StatusCode != System.Net.HttpStatusCode.OK)
                    {
                        await _logger.LogErrorAsync($"Transaction failed {transResult.StatusCode}\r\n", string.Empty).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception ex)
            {
                await _logger.LogErrorAsync(ex).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Adds the trail to the buffer and triggers the update Debouncer, whose callback is
        /// TriggerBuffedUpdates.
        /// </summary>
        public async Task SendActivityTrailAsync(INewActivityTrail actity)
        {
            try
            {
                await _semaphoreBuffer.WaitAsync().ConfigureAwait(false);
                _buffedActivityTrails.Add(actity);
            }
            finally
            {
                _semaphoreBuffer.Release();
            }

            _debouncerUpdate.Trigger();
        }

        public void TriggerBuffedUpdateRequest()
        {
            // Lets plugins ask for a flush of the updates they add through
            // FillBufferedUpdateAsync.
            _debouncerUpdate.Trigger();
        }

        /// <summary>
        /// Sends request to every agent of the role. Other servers are called in parallel, while
        /// the local server runs ExecuteRequestAsync, awaited inside the loop. The result maps
        /// server id to reply text; a server whose call faults or is cancelled is logged and left
        /// out. The lock is needed because continuations add to result from other threads.
        /// </summary>
        public async Task<Dictionary<Guid, string>> SendRequestAllAgents(JObject request, CancellationToken token)
        {
            Dictionary<Guid, string> result = new Dictionary<Guid, string>();
            var role = await GetCurrentRoleAsync<IPluginRoleEntity>();
            var servers = await role.GetRoleAgentApplicationsAsync();
            var tasks = new List<Task>();

            foreach (var server in servers)
            {
                if (server.ServerId != ServerId)
                {
                    var appEntity = RoleClient.CreateLocalEntity<IApplicationEntity>(server.AppId);
                    // The JObject reply is serialized back to indented JSON text so every value in
                    // result is a string.
                    var task = appEntity.SendRequestAsync<JObject>(request, token).ContinueWith(x =>
                    {
                        if (x.IsFaulted)
                        {
                            Logger.LogErrorAsync($"SendRequestAllAgents {server.AppId}", x.Exception.Message + "\r\n\r\n" + x.Exception.StackTrace + "\r\n", "SendRequestAllAgents");
                        }
                        else if (x.IsCanceled)
                        {
                            Logger.LogErrorAsync($"SendRequestAllAgents {server.AppId}", "Cancelled", "SendRequestAllAgents");
                        }
                        else
                        {
                            lock (result)
                            {
                                result.Add(server.ServerId, JsonConvert.SerializeObject(x.Result, Formatting.Indented));
                            }
                        }
                    });
                    tasks.Add(task);
                }
                else
                {
                    // An exception from the local ExecuteRequestAsync propagates and ends the
                    // whole call, unlike failures of remote calls.
                    var output = await ExecuteRequestAsync(request, Guids.Service, ApplicationId);
                    lock (result)
                    {
                        result.Add(server.ServerId, output);
                    }
                }
            }

            // The continuation tasks complete even when their sends fault or are cancelled, so
            // this waits for all replies without throwing for them.
            await Task.WhenAll(tasks);
            return result;
        }

        /// <summary>
        /// Like SendRequestAllAgents, but with one request per server. The key ServerId or
        /// Guid.Empty runs locally, other keys go to that server's agent, and keys with no agent in
        /// the role are skipped with neither an entry nor a log.
        /// </summary>
        public async Task<Dictionary<Guid, string>> SendRequestsAllAgentsAsync(Dictionary<Guid, JObject> requests, CancellationToken token)
        {

            Dictionary<Guid, string> result = new Dictionary<Guid, string>();
            var role = await GetCurrentRoleAsync<IPluginRoleEntity>();
            var servers = await role.GetRoleAgentApplicationsAsync();
            var tasks = new List<Task>();

            foreach (var server in requests.Keys)
            {
                if (requests.TryGetValue(server, out var request))
                {
                    if (server != ServerId && server != Guid.Empty)
                    {
                        var roleAgentApp = servers.FirstOrDefault(item => item.ServerId == server);
                        if (roleAgentApp != null)
                        {
                            var appEntity = RoleClient.CreateLocalEntity<IApplicationEntity>(roleAgentApp.AppId);
                            var task = appEntity.SendRequestAsync<JObject>(request, token).ContinueWith(x =>
                            {
                                if (x.IsFaulted)
                                {
                                    Logger.LogErrorAsync($"SendRequestAllAgents {roleAgentApp.AppId}", x.Exception.Message + "\r\n\r\n" + x.Exception.StackTrace + "\r\n", "SendRequestsAllAgentsAsync");
                                }
                                else if (x.IsCanceled)
                                {
                                    Logger.LogErrorAsync($"SendRequestAllAgents {roleAgentApp.AppId}", "Cancelled", "SendRequestsAllAgentsAsync");
                                }
                                else
                                {
                                    lock (result)
                                    {
                                        result.Add(server, JsonConvert.SerializeObject(x.Result, Formatting.Indented));
                                    }
                                }
                            });

                            tasks.Add(task);
                        }
                    }
                    else
                    {
                        var output = await ExecuteRequestAsync(request, Guids.Service, ApplicationId);
                        lock (result)
                        {
                            result.Add(server, output);
                        }
                    }
                }
            }

            await Task.WhenAll(tasks);
            return result;
        }

        /// <summary>
        /// Runs locally for this server; otherwise it loads request into a FieldObject and sends it
        /// to that server's agent. Returns "" when the role has no agent for serverId.
        /// </summary>
        public async Task<string> SendRequestsToAgentAsync(JObject request, Guid serverId, CancellationToken token)
        {
            if (serverId == ServerId)
            {
                return await ExecuteRequestAsync(request, Guids.Service, ApplicationId).ConfigureAwait(false);
            }

            var role = await GetCurrentRoleAsync<IPluginRoleEntity>();
            var servers = await role.GetRoleAgentApplicationsAsync();
            var roleAgentApp = servers.FirstOrDefault(item => item.ServerId == serverId);
            if (roleAgentApp != null)
            {
                var appEntity = RoleClient.CreateLocalEntity<IApplicationEntity>(roleAgentApp.AppId);

                var fo = new FieldObject();
                fo.LoadFields(request);
                return await appEntity.SendRequestAsync(fo, token);
            }
            return "";
        }

        /// <summary>
        /// Sends {"Id": status} to every agent and returns the replies as one indented JSON array,
        /// in the result dictionary's enumeration order. Any failure, such as a reply that is not a
        /// JSON object, is logged and yields an empty string. Example: replies {"a":1} and {"b":2}
        /// produce [{"a":1},{"b":2}].
        /// </summary>
        public async Task<string> GetRequestAllAgentsAsync(string status, CancellationToken token)
        {
            try
            {
                var result = new JArray();
                var loadCommand = new JObject();
                loadCommand.Add("Id", status);
                Dictionary<Guid, string> requestResult = await SendRequestAllAgents(loadCommand, token).ConfigureAwait(false);
                foreach (KeyValuePair<Guid, string> entry in requestResult)
                {
                    result.Add(JObject.Parse(entry.Value));
                }
                var output = JsonConvert.SerializeObject(result, Formatting.Indented);
                result.Clear();
                return output;
            }
            catch (Exception ex)
            {
                await _logger.LogErrorAsync(ex).ConfigureAwait(false);
            }

            return string.Empty;
        }

        /// <summary>
        /// True only when a feature with this descriptor id exists in the config and is enabled; a
        /// missing feature counts as disabled.
        /// </summary>
        public async Task<bool> IsFeatureEnabledAsync(Guid featureId)
        {
            var config = await GetCurrentRoleConfigAsync().ConfigureAwait(false);
            return config.Features.Exists(item => item.Descriptor.Id == featureId && item.Enabled);
        }

        /// <summary>
        /// Only the main instance writes feature registrations; on other servers this does nothing.
        /// </summary>
        public async Task RegisterFeaturesAsync(List<FeatureDescriptor> featureDescriptors)
        {
            if (await IsMainAsync().ConfigureAwait(false))
            {
                // The config must be read before the semaphore is taken.
                // GetCurrentRoleConfigAsync takes and releases the same non-reentrant semaphore,
                // so swapping these two calls would deadlock. The read stays outside the try, so a
                // failed read does not release a semaphore this call never took.
                var config = await GetCurrentRoleConfigAsync().ConfigureAwait(false);
                try
                {
                    await _cacheConfigSemaphore.WaitAsync().ConfigureAwait(false);

                    // Add or update descriptors in config data
                    foreach (var featureDescriptor in featureDescriptors)
                    {
                        // config is the cached instance, so edits made here are seen by other
                        // readers before the save below.
                        var existingDescriptor = config.Features.FirstOrDefault(item => item.Descriptor.Id == featureDescriptor.Id);

                        // Add or update existing descriptor from script
                        if (existingDescriptor != null)
                        {
                            existingDescriptor.Descriptor = featureDescriptor;
                            // An existing feature keeps its Enabled value, and a feature that is
                            // already visible never becomes hidden here. Example: IsVisible true
                            // stays true even with GeneralAvailability false, while IsVisible
                            // false with GeneralAvailability true becomes true.
                            if (!existingDescriptor.IsVisible)
                            {
                                existingDescriptor.IsVisible = featureDescriptor.GeneralAvailability;
                            }
                        }
                        else
                        {
                            // Feature Admin update complies with below code, not with documentation
                            var newFeature = new Feature(featureDescriptor)
                            {
                                Enabled = featureDescriptor.EnabledByDefault,
                                IsVisible = featureDescriptor.GeneralAvailability
                            };
                            config.Features.Add(newFeature);
                        }
                    }

                    // The updated config text is written into the role and saved; the cache is set
                    // only after a successful save.
                    var role = await _cacheTask.GetEntityAsync<IPluginRoleEntity>(RoleInstanceId, true).ConfigureAwait(false);
                    var restRoleConfig = await role.GetPluginRoleConfigAsync().ConfigureAwait(false);

                    restRoleConfig.ConfigToolData = config.ToString();

                    await RoleClient.UpdateAsync(role).ConfigureAwait(false);

                    _cacheConfig = config;
                }
                finally
                {
                    _cacheConfigSemaphore.Release();
                }
            }
        }

        /// <summary>
        /// Only on the main instance, removes every feature whose descriptor id is listed, saves
        /// the role and refreshes the cache; listed ids that are not present are ignored.
        /// </summary>
        public async Task UnregisterFeaturesAsync(List<Guid> featureIds)
        {
            if (await IsMainAsync().ConfigureAwait(false))
            {
                // Read before the lock, and outside the try, for the same reasons as in
                // RegisterFeaturesAsync.
                var config = await GetCurrentRoleConfigAsync().ConfigureAwait(false);
                try
                {
                    await _cacheConfigSemaphore.WaitAsync().ConfigureAwait(false);

                    // Remove descriptors in config data
                    config.Features.RemoveAll(feature => featureIds.Contains(feature.Descriptor.Id));

                    var role = await _cacheTask.GetEntityAsync<IPluginRoleEntity>(RoleInstanceId, true).ConfigureAwait(false);
                    var restRoleConfig = await role.GetPluginRoleConfigAsync().ConfigureAwait(false);

                    restRoleConfig.ConfigToolData = config.ToString();

                    await RoleClient.UpdateAsync(role).ConfigureAwait(false);

                    _cacheConfig = config;
                }
                finally
                {
                    _cacheConfigSemaphore.Release();
                }
            }
        }

        /// <summary>
        /// For each feature id a plugin declares, the matching feature entry, when present, is
        /// passed to that plugin's UpdateConfigurationAsync. Ids missing from the config are
        /// skipped, and a failing update is logged without stopping the rest. FeaturesUpdated is
        /// raised afterwards with the full feature list.
        /// </summary>
        async Task UpdateFeaturesConfigAsync()
        {
            var config = await GetCurrentRoleConfigAsync().ConfigureAwait(false);
            foreach (var plugin in Plugins)
            {
                foreach (var feature in plugin.FeatureIds)
                {
                    var mobileFeature = config.Features.FirstOrDefault(item => item.Descriptor.Id == feature);
                    if (mobileFeature != null)
                    {
                        try
                        {
                            await plugin.UpdateConfigurationAsync(config, mobileFeature).ConfigureAwait(false);
                        }
                        catch (Exception ex)
                        {
                            await _logger.LogErrorAsync(ex).ConfigureAwait(false);
                        }
                    }
                }
            }

            FeaturesUpdated?.Invoke(this, new FeaturesUpdatedArgs(config.Features));
        }
        
        public Task SetServiceDiagnosticAsync(string context, string message, string details, bool isWarning)
        {
            // Maps the flag onto the "Warning" and "Success" result strings that DiagnosticEntry
            // uses.
            return SetServiceDiagnosticAsync(context, message, details, isWarning ? "Warning" : "Success");
        }

        /// <summary>
        /// Returns true when the context is new or any of result, message or details differ, and
        /// then updates the stored entry and its timestamp. Returns false for an exact repeat.
        /// Example: setting ("ServiceReadyDiagnostic", "", "", "Success") twice sends only the
        /// first time.
        /// </summary>
        bool UpdateDiagnosticState(string context, string message, string details, string diagnosticResult)
        {
            lock (_currentDiagnostics)
            {
                if (!_currentDiagnostics.TryGetValue(context, out DiagnosticEntry diag))
                {
                    _currentDiagnostics.Add(context, new DiagnosticEntry(context, message, details, diagnosticResult));
                }
                else 
                {
                    if(diag.Result == diagnosticResult &&
                        diag.Message == message && 
                        diag.Details == details)
                    {
                        return false;
                    }

                    diag.Timestamp = DateTime.UtcNow;
                    diag.Message = message;
                    diag.Details = details;
                    diag.Result = diagnosticResult;
                }                
            }

            return true;
        }

        /// <summary>
        /// Sends only changed diagnostics. The entry is recorded even when SendDiagnosticAsync does
        /// not send because the client is logged off, so an identical call made later is not sent
        /// either.
        /// </summary>
        public async Task SetServiceDiagnosticAsync(string context, string message, string details, string diagnosticResult)
        {
            if (UpdateDiagnosticState(context, message, details, diagnosticResult))
            {
                await SendDiagnosticAsync(context, message, details, diagnosticResult).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Records every entry in the local state, then, when logged on, sends the whole list in
        /// one call whether or not entries changed.
        /// </summary>
        public async Task SetServiceDiagnosticAsync(List<IRoleDiagnostic> diags)
        {
            foreach (var diag in diags)
            {
                UpdateDiagnosticState(diag.Context, diag.Message, diag.Details, diag.Result);
            }

            if (RoleClient != null && RoleClient.IsLoggedOn)
            {
                var role = RoleClient.CreateLocalEntity<IPluginRoleEntity>(RoleInstanceId);
                await role.SetDiagnosticListAsync(diags).ConfigureAwait(false);
            }
        }
    }
}
