namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

using System.ComponentModel;
using System.Collections.ObjectModel;
using Lantedor.Sdk.Rest.Client.Attributes;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Helpers;

/// <summary>
/// Contract for a user entity. Properties tagged with the Summary flag belong to that flagged set,
/// and the many LogIncident-tagged properties hold per-user preferences and last-used choices.
/// Members without a setter, such as IncludeAuditMetadata, IsDomainDisplayed, PasswordLastModified
/// and QueryUsingDeviceTimeZones, can be read but not assigned through this interface. The type is
/// disposable and raises property change notifications, so its owner must dispose it.
/// </summary>
public interface IUserEntity : IPrivilegedEntity, IEntity, IRestObject, IFieldObject, INotifyPropertyChanged, System.IDisposable
{
    #region Properties
    /// <summary>
    /// Gets or sets a value indicating whether the incident content is append in the same tab as the map.
    /// </summary>
    [Field("AppendMapToIncidentContent")]
    [FieldValidFlags(ValidFlags.LogIncident)]
    bool AppendMapToIncidentContent { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the incident monitoring task for applications like Web client or MS Health Authority
    /// are synchronized or not. If it's not synchronized, the user can create an incident monitoring task for each application,
    /// else, the incident monitoring task restricted to Web client will be displayed on MS Health Authority. Required.
    /// </summary>
    [Field("AreIncidentMonitoringTasksSynchronized")]
    [FieldValidFlags(ValidFlags.LogIncident)]
    bool AreIncidentMonitoringTasksSynchronized { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether automatic log off is enabled.
    /// </summary>
    [Field("AutoLogOffIsActivated")]
    [FieldValidFlags(ValidFlags.Summary)]
    bool AutoLogOffIsActivated { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the incident state should be automatically
    /// changed once all the actions attached to an existing incident are completed.
    /// </summary>
    [Field("AutomaticallyChangeIncidentState")]
    [FieldValidFlags(ValidFlags.LogIncident)]
    bool AutomaticallyChangeIncidentState { get; set; }

    /// <summary>
    /// Gets or sets the default map identity of this user.
    /// </summary>
    [Field("DefaultMapId")]
    [FieldValidFlags(ValidFlags.LogIncident)]
    System.Guid DefaultMapId { get; set; }

    /// <summary>
    /// Gets or sets the default measurement system. Required.
    /// </summary>
    [Field("DefaultMeasurementSystem")]
    [FieldValidFlags(ValidFlags.LogIncident)]
    string DefaultMeasurementSystem { get; set; }

    /// <summary>
    /// Gets or sets the first name of this user.
    /// </summary>
    [Field("FirstName")]
    [FieldValidFlags(ValidFlags.Summary)]
    string FirstName { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the Hide area view when an Incident
    /// <br>opens option is checked for this user.</br> Required.
    /// </summary>
    [Field("HideAreaViewForIncident")]
    [FieldValidFlags(ValidFlags.LogIncident)]
    bool HideAreaViewForIncident { get; set; }

    /// <summary>
    /// Gets or sets the incident content specific screen.
    /// </summary>
    [Field("IncidentContentSpecificScreen")]
    [FieldValidFlags(ValidFlags.LogIncident)]
    int IncidentContentSpecificScreen { get; set; }

    /// <summary>
    /// Gets a value indicating whether the <see cref="AuditMetadataEventArgs"/> on <see cref="ILogRequest"/> and <see cref="ILogResponse"/> should be included.
    /// </summary>
    [Field("IncludeAuditMetadata")]
    [FieldValidFlags(ValidFlags.LogIncident)]
    bool IncludeAuditMetadata { get; }

    /// <summary>
    /// Gets or sets a value indicating whether this user is active or not.
    /// </summary>
    [Field("IsActive")]
    [FieldValidFlags(ValidFlags.Summary)]
    bool IsActive { get; set; }

    /// <summary>
    /// Gets a value indicating whether the domain is displayed with the user’s name between brackets.
    /// </summary>
    [Field("IsDomainDisplayed")]
    [FieldValidFlags(ValidFlags.LogIncident)]
    bool IsDomainDisplayed { get; }

    /// <summary>
    /// Gets or sets a value indicating whether the options of the user have already been migrated from a previous version to the
    /// current version or <br>not.</br>
    /// </summary>
    [Field("IsOptionsAlreadyImported")]
    [FieldValidFlags(ValidFlags.LogIncident)]
    bool IsOptionsAlreadyImported { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the private task should be sorted by type instead of manual
    /// ordering.
    /// </summary>
    [Field("IsPrivateTasksSortedByType")]
    [FieldValidFlags(ValidFlags.LogIncident)]
    bool IsPrivateTasksSortedByType { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the public task should be sorted by type instead of manual
    /// ordering.
    /// </summary>
    [Field("IsPublicTasksSortedByType")]
    [FieldValidFlags(ValidFlags.LogIncident)]
    bool IsPublicTasksSortedByType { get; set; }

    /// <summary>
    /// Gets or sets the last mobile application identity.
    /// </summary>
    [Field("LastMobileApplicationId")]
    [FieldValidFlags(ValidFlags.LogIncident)]
    string LastMobileApplicationId { get; set; }

    /// <summary>
    /// Gets or sets the last name of this user.
    /// </summary>
    [Field("LastName")]
    [FieldValidFlags(ValidFlags.Summary)]
    string LastName { get; set; }

    /// <summary>
    /// Gets or sets the last selected badge template identity for this user.
    /// </summary>
    [Field("LastSelectedBadgeTemplate")]
    [FieldValidFlags(ValidFlags.LogIncident)]
    System.Guid LastSelectedBadgeTemplate { get; set; }

    /// <summary>
    /// Gets or sets the last selected bypass anti-passback rules option for this user.
    /// </summary>
    [Field("LastSelectedBypassAntipassbackRulesOption")]
    [FieldValidFlags(ValidFlags.LogIncident)]
    bool LastSelectedBypassAntipassbackRulesOption { get; set; }

    /// <summary>
    /// Gets or sets the last selected camera for last snapshot for this user.
    /// </summary>
    [Field("LastSelectedCameraForSnapshot")]
    [FieldValidFlags(ValidFlags.LogIncident)]
    System.Guid LastSelectedCameraForSnapshot { get; set; }

    /// <summary>
    /// Gets or sets the last selected cardholder group for this user.
    /// </summary>
    [Field("LastSelectedCardholderGroup")]
    [FieldValidFlags(ValidFlags.LogIncident)]
    System.Guid LastSelectedCardholderGroup { get; set; }

    /// <summary>
    /// Gets or sets the last selected credential configuration for this user.
    /// </summary>
    [Field("LastSelectedCredentialConfiguration")]
    [FieldValidFlags(ValidFlags.LogIncident)]
    int LastSelectedCredentialConfiguration { get; set; }

    /// <summary>
    /// Gets or sets the last selected credential format for this user.
    /// </summary>
    [Field("LastSelectedCredentialFormat")]
    [FieldValidFlags(ValidFlags.LogIncident)]
    System.Guid LastSelectedCredentialFormat { get; set; }

    /// <summary>
    /// Gets or sets the last selected Partition.
    /// </summary>
    [Field("LastSelectedPartition")]
    [FieldValidFlags(ValidFlags.LogIncident)]
    System.Guid LastSelectedPartition { get; set; }

    /// <summary>
    /// Gets or sets the last selected save as public task instead of private task for this user.
    /// </summary>
    [Field("LastSelectedSaveAsPublicTask")]
    [FieldValidFlags(ValidFlags.LogIncident)]
    bool LastSelectedSaveAsPublicTask { get; set; }

    /// <summary>
    /// Gets or sets the last selected temporary card expiration for this user.
    /// </summary>
    [Field("LastSelectedTemporaryCardExpiration")]
    [FieldValidFlags(ValidFlags.LogIncident)]
    int LastSelectedTemporaryCardExpiration { get; set; }

    /// <summary>
    /// Gets or sets the last selected use extended grant time option for this user.
    /// </summary>
    [Field("LastSelectedUseExtendedGrantTimeOption")]
    [FieldValidFlags(ValidFlags.LogIncident)]
    bool LastSelectedUseExtendedGrantTimeOption { get; set; }

    /// <summary>
    /// Gets or sets the last selected visitor's escort 1 for this user.
    /// </summary>
    [Field("LastSelectedVisitorEscort")]
    [FieldValidFlags(ValidFlags.LogIncident)]
    System.Guid LastSelectedVisitorEscort { get; set; }

    /// <summary>
    /// Gets or sets the last selected visitor's escort 2 for this user.
    /// </summary>
    [Field("LastSelectedVisitorEscort2")]
    [FieldValidFlags(ValidFlags.LogIncident)]
    System.Guid LastSelectedVisitorEscort2 { get; set; }

    /// <summary>
    /// Gets or sets the last selected visitor's escort mandatory for this user.
    /// </summary>
    [Field("LastSelectedVisitorEscortMandatory")]
    [FieldValidFlags(ValidFlags.LogIncident)]
    bool LastSelectedVisitorEscortMandatory { get; set; }

    /// <summary>
    /// Gets or sets the last selected visitor's expiration time for this user.
    /// </summary>
    [Field("LastSelectedVisitorExpirationTime")]
    [FieldValidFlags(ValidFlags.LogIncident)]
    System.TimeSpan LastSelectedVisitorExpirationTime { get; set; }

    /// <summary>
    /// Gets or sets the last selected visitor group for this user.
    /// </summary>
    [Field("LastSelectedVisitorGroup")]
    [FieldValidFlags(ValidFlags.LogIncident)]
    System.Guid LastSelectedVisitorGroup { get; set; }

    /// <summary>
    /// Gets or sets the maximum concurrent logons that is supported or set for this user.
    /// </summary>
    [Field("MaxConcurrentLogons")]
    [FieldValidFlags(ValidFlags.Summary)]
    int MaxConcurrentLogons { get; set; }

    /// <summary>
    /// Gets or sets the measurement system that is supported or set for this user. Required.
    /// </summary>
    [Field("MeasurementSystem")]
    [FieldValidFlags(ValidFlags.LogIncident)]
    string MeasurementSystem { get; set; }

    /// <summary>
    /// Gets or sets the minimum incident priority in tray to display pop-up notification for this user.
    /// </summary>
    [Field("MinumumIncidentPriorityInTray")]
    [FieldValidFlags(ValidFlags.LogIncident)]
    System.Guid MinumumIncidentPriorityInTray { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the password of this user must be changed upon
    /// the next logon.
    /// </summary>
    [Field("NeedChangePassword")]
    [FieldValidFlags(ValidFlags.Summary)]
    bool NeedChangePassword { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the use of fictitious names of areas and devices for display
    /// purpose is obfuscated or not for this user. If the value is true, the real names of areas and devices
    /// will be anonymously replaced by fictitious names elsewhere.
    /// <br>For instance, «Parking Lot» can be displayed instead of «Area_00001».</br>
    /// </summary>
    [Field("ObfuscateEntityNames")]
    [FieldValidFlags(ValidFlags.Summary)]
    bool ObfuscateEntityNames { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the incident content is open in a specific screen or in the main screen for this user.
    /// </summary>
    [Field("OpenIncidentContentInSpecificScreen")]
    [FieldValidFlags(ValidFlags.LogIncident)]
    bool OpenIncidentContentInSpecificScreen { get; set; }

    /// <summary>
    /// Gets or sets the password of this user.
    /// </summary>
    [Field("Password")]
    [FieldValidFlags(ValidFlags.Summary)]
    string Password { get; set; }

    /// <summary>
    /// Gets or sets the password expiration, in number of days.
    /// </summary>
    [Field("PasswordExpiration")]
    [FieldValidFlags(ValidFlags.Summary)]
    int PasswordExpiration { get; set; }

    /// <summary>
    /// Gets the password last modified.
    /// </summary>
    [Field("PasswordLastModified")]
    [FieldValidFlags(ValidFlags.Summary)]
    System.DateTime PasswordLastModified { get; }

    /// <summary>
    /// Gets a value indicating whether each device's time zone should be used when fetching information from the Archiver
    /// (e.g. received/started, timeZone).
    /// </summary>
    [Field("QueryUsingDeviceTimeZones")]
    [FieldValidFlags(ValidFlags.LogIncident)]
    bool QueryUsingDeviceTimeZones { get; }

    /// <summary>
    /// Gets or sets a value indicating whether to show all incidents on map is checked or not for this user.
    /// </summary>
    [Field("ShowAllIncidentsOnDefaultMap")]
    [FieldValidFlags(ValidFlags.LogIncident)]
    bool ShowAllIncidentsOnDefaultMap { get; set; }

    /// <summary>
    /// Gets or sets a value indicating if the map assistant should be shown on the panel.
    /// </summary>
    [Field("ShowMapAssistant")]
    [FieldValidFlags(ValidFlags.LogIncident)]
    bool ShowMapAssistant { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether to ignore PTZ capabilities when creating an archive transfer.
    /// </summary>
    [Field("SkipPtzEvaluation")]
    [FieldValidFlags(ValidFlags.LogIncident)]
    bool SkipPtzEvaluation { get; set; }

    /// <summary>
    /// Gets or sets the specific timezone.
    /// </summary>
    [Field("SpecificTimezone")]
    [FieldValidFlags(ValidFlags.LogIncident)]
    string SpecificTimezone { get; set; }

    /// <summary>
    /// Gets or sets the user thumbnail identity.
    /// </summary>
    [Field("ThumbnailId")]
    [FieldValidFlags(ValidFlags.Summary)]
    System.Guid ThumbnailId { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether each device's time zone should be used when querying for information on a specific device
    /// (determines if the results are displayed in the device or the user's timezone).
    /// </summary>
    [Field("UseDeviceTimezone")]
    [FieldValidFlags(ValidFlags.LogIncident)]
    bool UseDeviceTimezone { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether timezone abbreviations are used.
    /// </summary>
    [Field("UseTimezoneAbbreviations")]
    [FieldValidFlags(ValidFlags.LogIncident)]
    bool UseTimezoneAbbreviations { get; set; }

    /// <summary>
    /// Gets or sets the web client language, translate for web interface.
    /// </summary>
    [Field("WebClientLanguage")]
    [FieldValidFlags(ValidFlags.LogIncident)]
    string WebClientLanguage { get; set; }

    #endregion

    #region Methods
    /// <summary>
    /// 	Gets the logged applications for a specific user.
    /// </summary>
    /// <param name="query">The query to filter the result</param>
    [FieldValidFlags(ValidFlags.Image)]
    Task<ObservableCollection<IEntity>> GetApplicationLoggedAsync(IQueryFilter query = null);

    /// <summary>
    /// 	Gets the user favorites.
    /// </summary>
    /// <param name="query">The query to filter the result</param>
    [FieldValidFlags(ValidFlags.LogIncident)]
    Task<ObservableCollection<IEntity>> GetFavoritesAsync(IQueryFilter query = null);

    /// <summary>
    /// 	Gets the user favorites CT.
    /// </summary>
    /// <param name="query">The query to filter the result</param>
    [FieldValidFlags(ValidFlags.LogIncident)]
    Task<ObservableCollection<IEntity>> GetFavoritesCTAsync(IQueryFilter query = null);

    /// <summary>
    /// 	Gets the user favorites map.
    /// </summary>
    /// <param name="query">The query to filter the result</param>
    [FieldValidFlags(ValidFlags.LogIncident)]
    Task<ObservableCollection<IEntity>> GetFavoritesMapsAsync(IQueryFilter query = null);

    /// <summary>
    /// Changes the activation status of the user
    /// </summary>
    /// <param name="isActive">The new state</param>
    /// <param name="token">Optional cancellation token</param>
    Task<IRestResponse> AddForceUserStatusAsync(bool isActive, CancellationToken? token = default);

    /// <summary>
    /// true if the certain entity is contained in a specified group.
    /// </summary>
    /// <param name="entityId">Identifier entity Guid to validate</param>
    /// <param name="token">Optional cancellation token</param>
    Task<bool> HasAccessAsync(System.Guid entityId, CancellationToken? token = default);

    /// <summary>
    /// Validates the list of a certain entity is contained in a specified group
    /// Entity id - requested entity guid.
    /// Has access - true if the certain entity is contained in a specified group.
    /// Error - error code.
    /// </summary>
    /// <param name="ids">List of Guid to Validate</param>
    /// <param name="token">Optional cancellation token</param>
    Task<System.Collections.Generic.List<IHasAccessResult>> HasAccessListAsync(System.Collections.Generic.IList<System.Guid> ids, CancellationToken? token = default);

    /// <summary>
    /// 	Gets the hot actions.
    /// </summary>
    [FieldValidFlags(ValidFlags.LogIncident)]
    Task<ObservableCollection<IHotAction>> GetHotActionsAsync();

    /// <summary>
    /// 	Gets the logon schedules.
    /// </summary>
    [FieldValidFlags(ValidFlags.Summary)]
    Task<ObservableCollection<ILogOnSchedule>> GetLogonSchedulesAsync();

    /// <summary>
    /// 	Gets the recently used.
    /// </summary>
    /// <param name="query">The query to filter the result</param>
    [FieldValidFlags(ValidFlags.LogIncident)]
    Task<ObservableCollection<IEntity>> GetRecentlyUsedAsync(IQueryFilter query = null);

    /// <summary>
    /// 	Gets the recently used CT.
    /// </summary>
    /// <param name="query">The query to filter the result</param>
    [FieldValidFlags(ValidFlags.LogIncident)]
    Task<ObservableCollection<IEntity>> GetRecentlyUsedCTAsync(IQueryFilter query = null);

    /// <summary>
    /// Updates the user password
    /// </summary>
    /// <param name="newValue">New password</param>
    /// <param name="oldValue">Current password</param>
    /// <param name="token">Optional cancellation token</param>
    Task<IRestResponse> SafeUpdatePasswordAsync(string newValue, string oldValue, CancellationToken? token = default);

    /// <summary>
    /// 	Gets the user settings.
    /// </summary>
    [FieldValidFlags(ValidFlags.LogIncident)]
    Task<ObservableCollection<IUserSetting>> GetUserSettingsAsync();

    /// <summary>
    /// 	Gets the web client tasks.
    /// </summary>
    [FieldValidFlags(ValidFlags.LogIncident)]
    Task<ObservableCollection<IWebClientTask>> GetWebClientTasksAsync();

    /// <summary>
    /// true if the certain entity is contained in a specified group.
    /// </summary>
    /// <param name="entityId">Identifier entity Guid to validate</param>
    /// <param name="cacheTimeout">Max age in seconds of cache validity. If the value is equal or greater than 0 cache will be used to determine access
    ///<br>instead of making a request to the server.</br></param>
    Task<bool> HasAccessWithCacheAsync(System.Guid entityId, int cacheTimeout = 0);

    /// <summary>
    /// Validates the list of a certain entity is contained in a specified group
    /// Entity id - requested entity guid.
    /// Has access - true if the certain entity is contained in a specified group.
    /// Error - error code.
    /// </summary>
    /// <param name="ids">List of Guid to Validate</param>
    /// <param name="cacheTimeout">Max age in seconds of cache validity. If the value is equal or greater than 0 cache will be used to determine access
    ///<br>instead of making a request to the server.</br></param>
    Task<System.Collections.Generic.List<IHasAccessResult>> HasAccessWithCacheAsync(System.Collections.Generic.List<System.Guid> ids, int cacheTimeout = 0);

    
    /// <summary>
    /// Fetches a single user setting by its key. The list form without arguments returns every
    /// setting, so use this overload when only one key is needed.
    /// </summary>
    Task<IUserSetting> GetUserSettingsAsync(System.Guid settingId);
    
    /// <summary>
    /// Writes one setting under the given key. The setting value also carries its own Id, and this
    /// signature does not show which of the two wins when they differ, so keep them equal.
    /// </summary>
    Task<IRestResponse> SetUserSettingsAsync(System.Guid settingId, IUserSetting setting);

	#endregion
}
