/*
 * Runs the session against the server on top of the SDK's mobile client. Sign-in first checks the
 * directory's certificates through the caller's certificate context, and only then calls the base
 * sign-in. Once the streamer is up, the client swaps in a token with the requested privileges and
 * reads the application id, version, inbox size, password expiry and licence. It then loads
 * features, sends any pending push registration, sets _connected and raises Connected. Sign-out
 * and a logged-off state change both end in OnDisconnected, which the _connected flag lets run
 * only once per connection. _token follows every token the base client applies.
 */
using System.Reflection;
using Lantedor.Mobile.Client;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Analytics;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Enums;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client;
using Lantedor.Sdk.Rest.Client.Client.Action;
using Lantedor.Sdk.Rest.Client.Client.Args;
using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using Lantedor.Sdk.Rest.Client.Client.Event;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Manager;
using Lantedor.Sdk.Rest.Client.Client.Model;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Standard.Connection;
using Lantedor.Workspace.Services.SignIn;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;
using Notification = Lantedor.Mobile.Client.Model.Notifications.Notification;

namespace Lantedor.Workspace.SecurityCenterClient;

/// <summary>
/// The application's client of the server, over the mobile client of the SDK. Once the streamer
/// is up it reads what the workspace needs (identity claims, licence, features), then raises
/// <see cref="Connected"/>; it raises <see cref="Disconnected"/> when the session ends.
/// </summary>
public abstract class WorkspaceSecurityCenterClientBase : MobileClient, IWorkspaceSecurityCenterClient,
    IMobileDeviceRegistrationService, IMobileCertificateValidator
{
    private readonly IAnalyticsService _analyticsService;
    private readonly IUserTokenPrivilegesHelper _userTokenPrivilegesHelper;
    private readonly ILogger _logger;
    /// <summary>
    /// The three managers are created on first access of their properties and then reused.
    /// </summary>
    private AlarmManager _alarmManager;
    private UserManager _userManager;
    private RoleManager _roleManager;
    /// <summary>
    /// Set only at the end of AfterLogonOperationAsync and cleared by OnDisconnected; it keeps
    /// Disconnected from being raised twice or without a prior Connected.
    /// </summary>
    private bool _connected;
    /// <summary>
    /// Mirrors the latest applied token; a null token clears it, so AuthorizationToken falls back
    /// to the authorization header.
    /// </summary>
    private string _token;
    /// <summary>
    /// The preferences key under which the generated device id is stored.
    /// </summary>
    private const string UniqueDeviceIdKey = "MobileUniqueDeviceId";

    protected WorkspaceSecurityCenterClientBase(IAnalyticsService analyticsService, IUserTokenPrivilegesHelper userTokenPrivilegesHelper, ILogger logger)
    {
        _analyticsService = analyticsService;
        _userTokenPrivilegesHelper = userTokenPrivilegesHelper;
        _logger = logger;
        // The tracer is named after the runtime type, for example WorkspaceSecurityCenterClient
        // rather than this base class.
        DiagnosticTracer = new DiagnosticTracer(GetType().Name);
        TokenApplied += (_, token) => _token = token?.Token;
    }

    public event EventHandler<Notification> NotificationReceived;

    /// <summary>
    /// Raised only at the end of AfterLogonOperationAsync, even when reading the session
    /// information failed.
    /// </summary>
    public event EventHandler<ConnectedEventArgs> Connected;

    /// <summary>
    /// Raised only through OnDisconnected, and only while connected.
    /// </summary>
    public event EventHandler<DisconnectedEventArgs> Disconnected;

    /// <summary>
    /// Raised only for a manual sign-out, before the logoff request.
    /// </summary>
    public event EventHandler ClearTokenRequested;

    public event EventHandler LicenseModified;

    public event EventHandler UnauthorizedAccess;

    /// <summary>
    /// Raised at the start of every LogonAsync, before any certificate check.
    /// </summary>
    public event EventHandler RegistrationInProgress;

    /// <summary>
    /// Raised when sign-in answers anything but OK. It is not raised when the certificate check
    /// alone stops the sign-in.
    /// </summary>
    public event EventHandler<Exception> RegistrationFailed;

    /// <summary>
    /// Gets or sets the language the server answers in.
    /// </summary>
    public string Language { get; set; }

    public IDiagnosticTracer DiagnosticTracer { get; }

    public string Directory { get; private set; }

    /// <summary>
    /// Set to the directory of the last sign-in that answered OK.
    /// </summary>
    public string LastLoadBalancedServerUsed { get; private set; }

    /// <summary>
    /// Empty until the first LogonAsync copies the load-balanced servers known to the logon info.
    /// </summary>
    public IReadOnlyList<string> LoadBalancedServers { get; private set; } = [];

    public Guid MobileApplicationId { get; private set; }

    public Version MobileVersion { get; private set; }

    /// <summary>
    /// The REST server address the connection ended up on after an OK sign-in.
    /// </summary>
    public string RedirectedServer { get; private set; }

    public bool PreventRedirection { get; set; }

    public bool AcceptOnlyDnsNameServer { get; set; }

    public SignOutMethod LastSignOutMethod { get; private set; }

    public bool LastLogoffHasBeenRequested => LastSignOutMethod == SignOutMethod.ManuallySignOut;

    public AlarmManager AlarmManager => _alarmManager ??= CreateManager<AlarmManager>();

    public IUserManager UserManager => _userManager ??= CreateManager<UserManager>();

    public IRoleManager RoleManager => _roleManager ??= CreateManager<RoleManager>();

    public int InboxSizePerUser { get; private set; }

    public int PasswordExpiryNotificationPeriod { get; private set; }

    public LicenseDetails LicenseDetails { get; private set; }

    public TokenIdentityClaims IdentityClaims { get; private set; }

    public Guid DirectoryId => DirectoryGuid;

    /// <summary>
    /// For example, a header of "Token abc" gives "abc". A header with any other prefix, or none,
    /// gives null when no token has been applied.
    /// </summary>
    public string AuthorizationToken => _token ?? TokenOf(Rest?.AuthorizationHeader);

    /// <summary>
    /// Computed once, when each instance is constructed. It is null where the phone's services are
    /// not registered.
    /// </summary>
    public MobileRegistrationInfo RegistrationInfo { get; protected set; } = CreateRegistrationInfo();

    public string RegistrationFailReason { get; private set; }

    public override async Task<IRestResponse> LogonAsync(LogonInfo logonInfo, CancellationToken cancelToken)
    {
        // The caller's certificate context is kept per thread: it is read before the first wait.
        var certificateHandler = CertificateHandler.CurrentContext;
        Directory = logonInfo.Directory;
        LoadBalancedServers = logonInfo.GetKnownLoadBalancedServers();
        LastSignOutMethod = SignOutMethod.None;
        // Null when no helper was given or it returns no privileges. AfterLogonOperationAsync
        // passes this list on when it asks for the user token.
        RequestedPrivileges = _userTokenPrivilegesHelper?.GetRequestedPrivileges()?.ToList();
        RegistrationInProgress?.Invoke(this, EventArgs.Empty);
        // The certificate check runs only when the caller set a certificate context. An untrusted
        // directory ends the sign-in here, before any credentials are sent.
        if (certificateHandler != null && !(await ReachAsync(logonInfo, certificateHandler, cancelToken).ConfigureAwait(false)).Trusted)
        {
            return new RestResponse(System.Net.HttpStatusCode.RequestTimeout, true);
        }

        var response = await base.LogonAsync(logonInfo, cancelToken).ConfigureAwait(false);
        if (response.StatusCode == System.Net.HttpStatusCode.OK)
        {
            LastLoadBalancedServerUsed = logonInfo.Directory;
            RedirectedServer = Rest?.RestServerUrl;
        }
        else
        {
            RegistrationFailReason = response.StatusCode.ToString();
            RegistrationFailed?.Invoke(this, new InvalidOperationException($"Sign-in answered {response.StatusCode}"));
        }

        return response;
    }

    /// <summary>
    /// Reads, once the streamer is up, what the session needs, then raises <see cref="Connected"/>.
    /// </summary>
    public override async Task AfterLogonOperationAsync(LogonState logonState, CancellationToken? token)
    {
        await base.AfterLogonOperationAsync(logonState, token).ConfigureAwait(false);
        try
        {
            // The session goes on with a token carrying the privileges the application checks.
            var tokenValidity = TokenValidity == TimeSpan.Zero ? -1 : TokenValidity.TotalMilliseconds;
            // A TimeSpan.Zero validity is sent as -1; otherwise the value is in milliseconds, so
            // 30 minutes is sent as 1800000.
            var userToken = await GetUserToken(Rest.AuthorizationHeader, TokenApplicationType, RequestedPrivileges, tokenValidity).ConfigureAwait(false);
            await ApplyTokenAsync(userToken).ConfigureAwait(false);

            MobileApplicationId = await Rest.GetApplicationId().ConfigureAwait(false);
            var mobileVersion = _restServiceInfo?.GetField("MobileVersion");
            // Falls back to the server's version when the service information has no parsable
            // MobileVersion.
            MobileVersion = Version.TryParse(mobileVersion, out var version) ? version : SecurityCenterVersion;
            InboxSizePerUser = int.TryParse(_restServiceInfo?.GetField("InboxSizePerUser"), out var inboxSize) ? inboxSize : 0;

            var systemConfiguration = await GetEntityAsync<ISystemConfigurationEntity>(Guids.SystemConfiguration, token,
                "PasswordExpiryNotificationPeriod").ConfigureAwait(false);
            // Both values fall back to 0 when a field is missing or unparsable, or when the system
            // configuration could not be read.
            PasswordExpiryNotificationPeriod = systemConfiguration?.GetField<int>("PasswordExpiryNotificationPeriod") ?? 0;
            var licenseFields = systemConfiguration == null ? null : await systemConfiguration.GetLicenseDetailsAsync().ConfigureAwait(false);
            // A LicenseDetails object is built even from null fields, so the property is non-null
            // after a connection.
            LicenseDetails = new LicenseDetails(licenseFields);
            // Raised even when no system configuration was read.
            LicenseModified?.Invoke(this, EventArgs.Empty);

            if (FeatureManager is FeatureManager featureManager)
            {
                await featureManager.LoadFeaturesAsync().ConfigureAwait(false);
            }

            // A push registration asked for while no connection was open goes out now.
            if (PushNotificationManager is PushNotificationsManager { PendingRegistration: { } registration } pushNotificationsManager)
            {
                await pushNotificationsManager.RegisterNotificationHandleAsync(registration).ConfigureAwait(false);
            }
        }
        catch (Exception exception)
        {
            // Any failure skips the remaining steps. Values already read are kept, and the
            // connection still goes on as connected below.
            _logger?.LogError(exception, "The session information could not be read");
        }

        // The flag is set before Connected is raised, so a disconnect during a Connected handler
        // still raises Disconnected.
        _connected = true;
        // The version is sent as null when the server version is unknown.
        _analyticsService?.TrackEvent("Connected", new Dictionary<string, string> { ["Version"] = SecurityCenterVersion?.ToString() });
        Connected?.Invoke(this, new ConnectedEventArgs(0));
    }

    /// <summary>
    /// The claims of each token applied are read before the token's listeners hear of it.
    /// </summary>
    protected override async Task AfterTokenAppliedAsync()
    {
        await base.AfterTokenAppliedAsync().ConfigureAwait(false);
        IdentityClaims = await GetTokenIdentityClaimsAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// The device as the server knows it, from the phone's services; its id is made once and kept
    /// in the preferences. None where the phone's services aren't registered.
    /// </summary>
    private static MobileRegistrationInfo CreateRegistrationInfo()
    {
        var registry = InstanceResolver.ContainerRegistry;
        // Checking the registry first returns null where these services are absent, instead of
        // resolving them.
        if (!registry.IsRegistered(typeof(IDeviceInfoService)) || !registry.IsRegistered(typeof(IAppInfoService))
            || !registry.IsRegistered(typeof(IPreferencesService)))
        {
            return null;
        }

        var deviceInfo = InstanceResolver.Resolve<IDeviceInfoService>();
        var preferences = InstanceResolver.Resolve<IPreferencesService>();
        var deviceId = preferences.Get(UniqueDeviceIdKey, string.Empty);
        // The id is generated only when none is stored, so the same device keeps the same id
        // across runs.
        if (string.IsNullOrEmpty(deviceId))
        {
            deviceId = Guid.NewGuid().ToString();
            preferences.Set(UniqueDeviceIdKey, deviceId);
        }

        return new MobileRegistrationInfo(deviceId, deviceInfo.Name, deviceInfo.DeviceOS.ToString(),
            InstanceResolver.Resolve<IAppInfoService>().AppVersionString, null, null,
            System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
    }

    [Obsolete("Use SignOutAsync instead")]
    public Task ManualLogoffAsync() => SignOutAsync(SignOutMethod.ManuallySignOut);

    public async Task SignOutAsync(SignOutMethod method)
    {
        // Recorded before logging off, so LastLogoffHasBeenRequested is already true when
        // Disconnected is raised.
        LastSignOutMethod = method;
        if (method == SignOutMethod.ManuallySignOut)
        {
            ClearTokenRequested?.Invoke(this, EventArgs.Empty);
        }

        // If logging off also reports a logged-off state, OnDisconnected runs twice; the
        // _connected guard makes the second call do nothing.
        await LogoffAsync().ConfigureAwait(false);
        OnDisconnected();
    }

    public Task<Guid> AddFilter(EventFilter filter) => AddToSignalRFilterAsync(filter);

    public Task RemoveFilter(Guid filterId) => RemoveFromSignalRFilterAsync(filterId);

    public Task RemoveFilters(IEnumerable<Guid> filterIds) => RemoveFromSignalRFilterAsync(filterIds);

    /// <summary>
    /// Tells whether <paramref name="logonInfo"/>'s directory answers over a connection the
    /// certificate checks accepted (whatever it answers to the empty credentials); a directory
    /// that can't be reached throws, for the caller to tell why.
    /// </summary>
    public async Task<bool> IsDirectoryTrusted(LogonInfo logonInfo, CancellationToken cancelToken)
    {
        // Uses the calling thread's certificate context. When that context is null, ReachAsync
        // treats the directory as trusted.
        var (response, trusted) = await ReachAsync(logonInfo, CertificateHandler.CurrentContext, cancelToken).ConfigureAwait(false);
        // A status code of 0 means no answer, so an unreachable directory gives false even though
        // the certificate check passed.
        return response.StatusCode != 0 && trusted;
    }

    /// <summary>
    /// The event hub checks the server's certificate as the connection's requests do; the
    /// notifications the server sends the user on the connection's event channel are raised as
    /// <see cref="NotificationReceived"/>.
    /// </summary>
    protected override void ConfigureRestConnection(RestConnection restConnection, string deviceCookie = null)
    {
        // The base configuration runs first, so the handlers below attach to a fully configured
        // connection. Each call adds a further handler to the given connection.
        base.ConfigureRestConnection(restConnection, deviceCookie);
        if (restConnection is MobileRestConnection mobileRestConnection)
        {
            mobileRestConnection.NotificationReceived += payload => OnNotificationReceived(payload.ToObject<Notification>());
        }

        if (restConnection.Streamer is Lantedor.Sdk.Rest.Client.Connection.Streamers.SignalRStreamer signalRStreamer)
        {
            // The SignalR transport is replaced with one whose HTTP client sends every certificate
            // to the connection's own validation callback, with the connection's server address.
            signalRStreamer.OverrideDefaultSignalRTransport(new Microsoft.AspNet.SignalR.Client.Transports.AutoTransport(new SignalRHttpClient((_, certificate, chain, errors) =>
                restConnection.CertificateValidationCallback(restConnection.RestServerUrl, new CertificateValidationData(certificate, chain, errors)))));
        }
    }

    /// <summary>
    /// Asks <paramref name="logonInfo"/>'s directory once, then hands the addresses whose certificate
    /// it presented to the caller's certificate context, which checks them (asking the user where a
    /// certificate needs it); trusted when no certificate was presented or the context accepts them.
    /// </summary>
    private async Task<(IRestResponse Response, bool Trusted)> ReachAsync(LogonInfo logonInfo, CertificateHandler certificateHandler, CancellationToken cancelToken)
    {
        var presented = new List<string>();
        void Presented(object sender, ValidateCertificateEventArgs e) => presented.Add(e.ServerUrl);
        // The handler is attached before the request, so it collects every certificate validation
        // the request triggers.
        CertificateValidationRequested += Presented;
        IRestResponse response;
        try
        {
            // The connection carries no user name or password, only the logon's authorization
            // header, and it is disposed after the single request.
            using var connection = BuildRestConnection(logonInfo.Directory, null, null, logonInfo.AuthorizationHeader);
            response = await connection.ExecuteRequestAsync("v2/help", "GET", null, cancelToken).ConfigureAwait(false);
        }
        finally
        {
            // The handler is removed in finally, so it does not stay attached when the request
            // throws. The exception then reaches the caller.
            CertificateValidationRequested -= Presented;
        }

        // For example, if two addresses presented certificates, the context validates both. If
        // none were presented, or no context was given, the directory is trusted without asking.
        var trusted = presented.Count == 0 || certificateHandler == null || await certificateHandler.ValidateCertificates(presented).ConfigureAwait(false);
        return (response, trusted);
    }

    public Task<IRestResponse> SetLanguageAsync(string language)
    {
        // The language is kept locally even if the update request fails.
        Language = language;
        // Updates the application entity whose id AfterLogonOperationAsync reads.
        return UpdateMobileApplicationAsync(new JObject { ["Language"] = language });
    }

    public Task<IRestResponse> SuspendApplicationAsync()
    {
        return UpdateMobileApplicationAsync(new JObject { ["IsSuspended"] = true });
    }

    public async Task<int> GetServerLoadAsync(string url, CancellationToken cancelToken)
    {
        // Opens a separate connection to the given address for each call and disposes it
        // afterwards.
        using var connection = new RestConnection(ValidateUrl(url), null, StreamerType);
        var response = await connection.ExecuteRequestAsync("v2/help", "GET", null, cancelToken).ConfigureAwait(false);
        if (response.StatusCode != System.Net.HttpStatusCode.OK)
        {
            // A server that does not answer OK reports the highest possible load.
            return int.MaxValue;
        }

        // A body without CpuAverage gives 0. A body that is not JSON throws.
        return JObject.Parse(response.Body).Value<int?>("CpuAverage") ?? 0;
    }

    public bool TryGetActionFromNotification(Notification notification, out ActionBase actionObject)
    {
        actionObject = null;
        // Fails when the payload is missing, is not valid JSON, or lacks a string ActionType.
        if (ParsePayload(notification) is not JObject payload || payload.SelectStringToken("ActionType") is not string type)
        {
            return false;
        }

        // An unmapped ActionType still succeeds and yields a plain ActionBase built from the
        // payload.
        actionObject = ActionTypeMapping.TryGetValue(type, out var activator) ? activator(payload) : new ActionBase(payload);
        return true;
    }

    public bool TryGetEventFromNotification(Notification notification, out EventBase eventObject)
    {
        // Only the first event built from the payload is returned; a payload that yields no events
        // gives false.
        eventObject = ParsePayload(notification) is JObject payload ? BuildEvents(payload).FirstOrDefault() : null;
        return eventObject != null;
    }

    public void RegisterEntityTypeMapping(Type interfaceType, Type modelType)
    {
        // Uses the model's first public constructor.
        var activator = modelType.GetConstructors().First().GetActivator<IEntity>();
        // The lock on EntityTypeDic guards the updates to both dictionaries.
        lock (EntityTypeDic)
        {
            EntityInterfaceTypeDic[interfaceType] = activator;
            EntityInterfaceTypeDic[modelType] = activator;
            // The attribute is read only from the model type itself, not from its base types. An
            // empty entity type name adds no entry.
            if (modelType.GetCustomAttribute<EntityTypeAttribute>(false)?.EntityType is { Length: > 0 } entityType)
            {
                // The key is lower-cased, for example "Camera" is stored as "camera".
                EntityTypeDic[entityType.ToLower()] = activator;
            }
        }
    }

    public bool ValidateCertificate(string serverUrl, CertificateValidationData validationData)
    {
        return OnRestConnectionCertificateValidationRequested(serverUrl, validationData);
    }

    protected override async Task FireLogonStateChangedAsync(LogonStateChangedArgs args)
    {
        await base.FireLogonStateChangedAsync(args).ConfigureAwait(false);
        // A logged-off state reported by the base client ends the session as sign-out does.
        if (args.State == LogonState.LoggedOff)
        {
            OnDisconnected();
        }
    }

    protected override void OnUnauthorizedAccess()
    {
        // The base handling runs before listeners of UnauthorizedAccess are told.
        base.OnUnauthorizedAccess();
        UnauthorizedAccess?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Raises <see cref="NotificationReceived"/>.
    /// </summary>
    protected void OnNotificationReceived(Notification notification)
    {
        NotificationReceived?.Invoke(this, notification);
    }

    private void OnDisconnected()
    {
        if (!_connected)
        {
            return;
        }

        _connected = false;
        // Clearing the claims and licence keeps a later session from seeing stale values before
        // its own have been read.
        IdentityClaims = null;
        LicenseDetails = null;
        Disconnected?.Invoke(this, new DisconnectedEventArgs());
    }

    private Task<IRestResponse> UpdateMobileApplicationAsync(JObject fields)
    {
        return Rest.ExecuteRequestAsync($"v2/Entities/{MobileApplicationId}", "PUT", fields.ToString());
    }

    private T CreateManager<T>() where T : RestObject, new()
    {
        var manager = new T();
        // The manager is loaded with an empty object and is bound to this client.
        manager.Load(this, new JObject());
        return manager;
    }

    private static JObject ParsePayload(Notification notification)
    {
        // A null notification or an empty payload gives null.
        if (string.IsNullOrEmpty(notification?.Payload))
        {
            return null;
        }

        try
        {
            return JObject.Parse(notification.Payload);
        }
        catch (Newtonsoft.Json.JsonReaderException)
        {
            return null;
        }
    }

    private static string TokenOf(string authorizationHeader)
    {
        const string prefix = "Token ";
        // The comparison is ordinal and case-sensitive, so "token abc" gives null.
        return authorizationHeader?.StartsWith(prefix, StringComparison.Ordinal) == true ? authorizationHeader.Substring(prefix.Length) : null;
    }
}
