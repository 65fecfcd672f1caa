/*
 * Central client contract that extends ISecurityCenterClient, is disposable, and gets logon state
 * change notifications. It exposes connection details, sign-out, event filter management, and
 * decoding of notifications into actions or events. It also provides alarm, user, role, feature
 * and push managers and connection lifecycle events. Several members are marked obsolete in favour
 * of narrower role and identity services or newer sign-out members.
 */
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Enums;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Manager;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Role.Config;
using Lantedor.Sdk.Rest.Client.Standard.Connection;
using Action = Lantedor.Sdk.Rest.Client.Client.Action.ActionBase;
using Event = Lantedor.Sdk.Rest.Client.Client.Event.EventBase;
using Notification = Lantedor.Mobile.Client.Model.Notifications.Notification;

namespace Lantedor.Mobile.Interfaces.Services;
public interface IWorkspaceSecurityCenterClient : ISecurityCenterClient, IDisposable, Lantedor.Mobile.Client.ILogonStateChangeNotifiable, Lantedor.Mobile.Core.IDiagnosticHost
{
    [Obsolete("Use is discouraged in favor of enforcing the Interface Segregation Principle, please use the IRoleInformationService instead")]
    string Directory { get; }
    string LastLoadBalancedServerUsed { get; }
    IReadOnlyList<string> LoadBalancedServers { get; }
    Guid MobileApplicationId { get; }
    Version MobileVersion { get; }
    string RedirectedServer { get; }
    /// <summary>
    /// PreventRedirection and AcceptOnlyDnsNameServer are the only connection details here with
    /// setters, so callers can change them.
    /// </summary>
    bool PreventRedirection { get; set; }
    bool AcceptOnlyDnsNameServer { get; set; }

    /// <summary>
    /// Carries the sign-out method itself, unlike the obsolete LastLogoffHasBeenRequested bool
    /// below.
    /// </summary>
    SignOutMethod LastSignOutMethod { get; }

    [Obsolete("Use LastSignOutMethod instead")]
    bool LastLogoffHasBeenRequested { get; }

    /*  EDGE    v9.*        v10.*
     *  ========================
     *  9.*     BREAK(1)    OK
     *  10.*    OK(2)       OK
     *
     *  Notes:
     *  (1): The 'AdvancedSettings' used to be in the 'mail box fetch'. Our CurrentApplication target was 9.x too.
     *  (2): The 'AdvancedSettings' is now in the event sent by the client for the PTT. Our CurrentApplication target is v10 now.
     *
     *  Based on the above table, don't:
     *  - Remove the AdvancedSettings (we'll used the AdvancedSettings of "mail box fetch" when running against v9.x)
     *  - Remove the "mail box fetch" code in PdaApplication
     */
    [Obsolete("Use is discouraged in favor of enforcing the Interface Segregation Principle, please use the IRoleAdvancedSettingsService instead")]
    Client.AdvancedSettings AdvancedSettings { get; }

    [Obsolete("Use SignOutAsync instead")]
    Task ManualLogoffAsync();

    /// <summary>
    /// Takes the sign-out method explicitly and supersedes the obsolete ManualLogoffAsync above.
    /// </summary>
    Task SignOutAsync(SignOutMethod method);
    /// <summary>
    /// The returned Guid identifies the filter for later RemoveFilter or RemoveFilters calls.
    /// </summary>
    Task<Guid> AddFilter(EventFilter filter);
    Task RemoveFilter(Guid filterId);
    Task RemoveFilters(IEnumerable<Guid> filterIds);

    /// <summary>
    /// Notifications from this event can be decoded with TryGetActionFromNotification or
    /// TryGetEventFromNotification below.
    /// </summary>
    event EventHandler<Notification>? NotificationReceived;

    event EventHandler<ConnectedEventArgs> Connected;
    event EventHandler<DisconnectedEventArgs> Disconnected;
    event EventHandler ClearTokenRequested;
    event EventHandler LicenseModified;
    event EventHandler UnauthorizedAccess;


    AlarmManager AlarmManager { get; }
    IUserManager UserManager { get; }
    IRoleManager RoleManager { get; }

    [Obsolete("Use is discouraged in favor of enforcing the Interface Segregation Principle, please use the IRoleFeatureService instead")]
    Interface.IFeatureManager FeatureManager { get; }

    Client.IPushNotificationsManager PushNotificationManager { get; }

    int InboxSizePerUser { get; }

    int PasswordExpiryNotificationPeriod { get; }

    [Obsolete("Use is discouraged in favor of enforcing the Interface Segregation Principle, please consider the IRoleInformationService to see if it could fit your needs")]
    LicenseDetails LicenseDetails { get; }

    [Obsolete("Use is discouraged in favor of enforcing the Interface Segregation Principle, please use the IUserIdentityClaimsService instead")]
    TokenIdentityClaims IdentityClaims { get; }
    Guid DirectoryId { get; }

    Task<bool> IsDirectoryTrusted(LogonInfo logonInfo, CancellationToken cancelToken);

    Task<IRestResponse> SetLanguageAsync(string language);

    /// <summary>
    /// Uses the try pattern: a false result means no action was produced, and the out value is
    /// nullable; Action here is the ActionBase alias.
    /// </summary>
    bool TryGetActionFromNotification(Notification notification, out Action? actionObject);

    /// <summary>
    /// Event here is the EventBase alias from the REST client, not a CLR event; it follows the same
    /// try pattern as above.
    /// </summary>
    bool TryGetEventFromNotification(Notification notification, out Event? eventObject);

    void RegisterEntityTypeMapping(Type interfaceType, Type modelType);

    Task<IRestResponse> SuspendApplicationAsync();

    Task<int> GetServerLoadAsync(string url, CancellationToken cancelToken);

    /// <summary>
    /// This token is non-nullable, unlike the nullable AuthorizationToken on
    /// IRestConnectionDetailsProvider.
    /// </summary>
    string AuthorizationToken { get; }
}
