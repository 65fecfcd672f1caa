using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;

// ReSharper disable InconsistentNaming

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// The User represents the person using the Web SDK.
    /// </summary>
    [EntityType("Users", typeof(IUserEntity), typeof(UserEntity))]
    public class UserEntity : PrivilegedEntity, IUserEntity
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public UserEntity()
            : base("Users")
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        ///  <param name="source">Generic Entity</param>
        public UserEntity(IEntity source)
            : base(source)
        {
        }

        /// <summary>
        /// True if map name should be added in incident content. False if not.
        /// </summary>
        [Field]
        [FieldValidFlags(262144u)]
        public bool AppendMapToIncidentContent
        {
            get => GetField<bool>(nameof(AppendMapToIncidentContent));
            set => SetField(value, nameof(AppendMapToIncidentContent));
        }

        /// <summary>
        /// Indicates whether Tasks should be sent to global monitoring or the corresponding user. 
        /// </summary>
        [Field]
        [FieldValidFlags(262144u)]
        public bool AreIncidentMonitoringTasksSynchronized
        {
            get => GetField<bool>(nameof(AreIncidentMonitoringTasksSynchronized));
            set => SetField(value, nameof(AreIncidentMonitoringTasksSynchronized));
        }

        /// <summary>
        /// Indicates whether to log off the user.
        /// </summary>
        [Field]
        [FieldValidFlags(2u)]
        public bool AutoLogOffIsActivated
        {
            get => GetField<bool>(nameof(AutoLogOffIsActivated));
            set => SetField(value, nameof(AutoLogOffIsActivated));
        }

        /// <summary>
        /// Indicates if the incident state should be automatically changed to improve escalation to the right alarm panel
        /// </summary>
        [Field]
        [FieldValidFlags(262144u)]
        public bool AutomaticallyChangeIncidentState
        {
            get => GetField<bool>(nameof(AutomaticallyChangeIncidentState));
            set => SetField(value, nameof(AutomaticallyChangeIncidentState));
        }

        /// <summary>
        /// Default map used by the user visualization client.
        /// </summary>
        [Field]
        [FieldValidFlags(262144u)]
        public Guid DefaultMapId
        {
            get => GetField<Guid>(nameof(DefaultMapId));
            set => SetField(value, nameof(DefaultMapId));
        }

        /// <summary>
        /// The system of measurement previously saved by the user. By default the metric system is used when the selection is invalid.
        /// Possible values are Metric, Imperial, UK, US, and Default. 
        /// </summary>
        [Field]
        [FieldValidFlags(262144u)]
        public string DefaultMeasurementSystem
        {
            // The value is passed through as a string. Nothing here checks it against the listed
            // measurement systems.
            get => GetField(nameof(DefaultMeasurementSystem));
            set => SetField(newValue: value, propertyName: nameof(DefaultMeasurementSystem));
        }

        /// <summary>
        /// The first name of the user.
        /// </summary>
        [Field]
        [FieldValidFlags(2u)]
        public string FirstName
        {
            get => GetField(nameof(FirstName));
            set => SetField(newValue: value, propertyName: nameof(FirstName));
        }

        /// <summary>
        /// Indicates if the area view should be hidden by default after an incident.
        /// </summary>
        [Field]
        [FieldValidFlags(262144u)]
        public bool HideAreaViewForIncident
        {
            get => GetField<bool>(nameof(HideAreaViewForIncident));
            set => SetField(value, nameof(HideAreaViewForIncident));
        }

        /// <summary>
        /// Specific screen to use to display incident content.
        /// </summary>
        [Field]
        [FieldValidFlags(262144u)]
        public int IncidentContentSpecificScreen
        {
            // This is a plain integer with no range check in this class.
            get => GetField<int>(nameof(IncidentContentSpecificScreen));
            set => SetField(value, nameof(IncidentContentSpecificScreen));
        }

        /// <summary>
        /// True if user name and time incident was handled should be included in content. False if not.
        /// </summary>
        [Field]
        [FieldValidFlags(262144u)]
        public bool IncludeAuditMetadata
        {
            // This property has only a getter, so the value can be read from the server but not
            // set through this class.
            get => GetField<bool>(nameof(IncludeAuditMetadata));
        }

        /// <summary>
        /// Returns false if the user login is disable, else true
        /// </summary>
        [Field]
        [FieldValidFlags(2u)]
        public bool IsActive
        {
            get => GetField<bool>(nameof(IsActive));
            set => SetField(value, nameof(IsActive));
        }

        /// <summary>
        /// True if the domain is displayed, false if not.
        /// </summary>
        [Field]
        [FieldValidFlags(262144u)]
        public bool IsDomainDisplayed
        {
            get => GetField<bool>(nameof(IsDomainDisplayed));
        }

        /// <summary>
        /// Indicates if the public tasks where already imported.
        /// </summary>
        [Field]
        [FieldValidFlags(262144u)]
        public bool IsOptionsAlreadyImported
        {
            get => GetField<bool>(nameof(IsOptionsAlreadyImported));
            set => SetField(value, nameof(IsOptionsAlreadyImported));
        }

        /// <summary>
        /// Indicates if the private tasks shall be grouped by type or not.
        /// </summary>
        [Field]
        [FieldValidFlags(262144u)]
        public bool IsPrivateTasksSortedByType
        {
            get => GetField<bool>(nameof(IsPrivateTasksSortedByType));
            set => SetField(value, nameof(IsPrivateTasksSortedByType));
        }

        /// <summary>
        /// Indicates if the public tasks shall be grouped by type or not.
        /// </summary>
        [Field]
        [FieldValidFlags(262144u)]
        public bool IsPublicTasksSortedByType
        {
            get => GetField<bool>(nameof(IsPublicTasksSortedByType));
            set => SetField(value, nameof(IsPublicTasksSortedByType));
        }

        /// <summary>
        /// ID for latest mobile application the user connected to with his account.
        /// </summary>
        [Field]
        [FieldValidFlags(262144u)]
        public string LastMobileApplicationId
        {
            get => GetField(nameof(LastMobileApplicationId));
            set => SetField(newValue: value, propertyName: nameof(LastMobileApplicationId));
        }

        /// <summary>
        /// The last name of the user.
        /// </summary>
        [Field]
        [FieldValidFlags(2u)]
        public string LastName
        {
            get => GetField(nameof(LastName));
            set => SetField(newValue: value, propertyName: nameof(LastName));
        }

        /// <summary>
        /// The id of the last selected badge template.
        /// </summary>
        [Field]
        [FieldValidFlags(262144u)]
        public Guid LastSelectedBadgeTemplate
        {
            get => GetField<Guid>(nameof(LastSelectedBadgeTemplate));
            set => SetField(value, nameof(LastSelectedBadgeTemplate));
        }

        /// <summary>
        /// Indicates if the option to bypass anti-passback rules shall be chosen on the last dialog box.
        /// </summary>
        [Field]
        [FieldValidFlags(262144u)]
        public bool LastSelectedBypassAntipassbackRulesOption
        {
            get => GetField<bool>(nameof(LastSelectedBypassAntipassbackRulesOption));
            set => SetField(value, nameof(LastSelectedBypassAntipassbackRulesOption));
        }

        /// <summary>
        /// The ID of the last selected camera when asking for snapshot.
        /// </summary>
        [Field]
        [FieldValidFlags(262144u)]
        public Guid LastSelectedCameraForSnapshot
        {
            get => GetField<Guid>(nameof(LastSelectedCameraForSnapshot));
            set => SetField(value, nameof(LastSelectedCameraForSnapshot));
        }

        /// <summary>
        /// The id of the last selected cardholder group.
        /// </summary>
        [Field]
        [FieldValidFlags(262144u)]
        public Guid LastSelectedCardholderGroup
        {
            get => GetField<Guid>(nameof(LastSelectedCardholderGroup));
            set => SetField(value, nameof(LastSelectedCardholderGroup));
        }

        /// <summary>
        /// The id of the last selected credential configuration.
        /// </summary>
        [Field]
        [FieldValidFlags(262144u)]
        public int LastSelectedCredentialConfiguration
        {
            get => GetField<int>(nameof(LastSelectedCredentialConfiguration));
            set => SetField(value, nameof(LastSelectedCredentialConfiguration));
        }

        /// <summary>
        /// The id of the last selected credential format.
        /// </summary>
        [Field]
        [FieldValidFlags(262144u)]
        public Guid LastSelectedCredentialFormat
        {
            get => GetField<Guid>(nameof(LastSelectedCredentialFormat));
            set => SetField(value, nameof(LastSelectedCredentialFormat));
        }

        /// <summary>
        /// The id of the last selected partition in the search entity dialog.
        /// </summary>
        [Field]
        [FieldValidFlags(262144u)]
        public Guid LastSelectedPartition
        {
            get => GetField<Guid>(nameof(LastSelectedPartition));
            set => SetField(value, nameof(LastSelectedPartition));
        }

        /// <summary>
        /// Indicates if the saved task shall be public or private..
        /// </summary>
        [Field]
        [FieldValidFlags(262144u)]
        public bool LastSelectedSaveAsPublicTask
        {
            get => GetField<bool>(nameof(LastSelectedSaveAsPublicTask));
            set => SetField(value, nameof(LastSelectedSaveAsPublicTask));
        }

        /// <summary>
        /// The ID of last used temporary card expiration time.
        /// </summary>
        [Field]
        [FieldValidFlags(262144u)]
        public int LastSelectedTemporaryCardExpiration
        {
            get => GetField<int>(nameof(LastSelectedTemporaryCardExpiration));
            set => SetField(value, nameof(LastSelectedTemporaryCardExpiration));
        }

        /// <summary>
        /// Indicates if the option to use extended grant access time shall be chosen on the last dialog box.
        /// </summary>
        [Field]
        [FieldValidFlags(262144u)]
        public bool LastSelectedUseExtendedGrantTimeOption
        {
            get => GetField<bool>(nameof(LastSelectedUseExtendedGrantTimeOption));
            set => SetField(value, nameof(LastSelectedUseExtendedGrantTimeOption));
        }

        /// <summary>
        /// The id of the last selected visitor escort.
        /// </summary>
        [Field]
        [FieldValidFlags(262144u)]
        public Guid LastSelectedVisitorEscort
        {
            get => GetField<Guid>(nameof(LastSelectedVisitorEscort));
            set => SetField(value, nameof(LastSelectedVisitorEscort));
        }

        /// <summary>
        /// The id of the last selected visitor escort 2.
        /// </summary>
        [Field]
        [FieldValidFlags(262144u)]
        public Guid LastSelectedVisitorEscort2
        {
            get => GetField<Guid>(nameof(LastSelectedVisitorEscort2));
            set => SetField(value, nameof(LastSelectedVisitorEscort2));
        }

        /// <summary>
        /// Indicates if the visitor escort is mandatory.
        /// </summary>
        [Field]
        [FieldValidFlags(262144u)]
        public bool LastSelectedVisitorEscortMandatory
        {
            get => GetField<bool>(nameof(LastSelectedVisitorEscortMandatory));
            set => SetField(value, nameof(LastSelectedVisitorEscortMandatory));
        }

        /// <summary>
        /// The ID of the last selected visitor expire time option.
        /// </summary>
        [Field]
        [FieldValidFlags(262144u)]
        public TimeSpan LastSelectedVisitorExpirationTime
        {
            get => GetField<TimeSpan>(nameof(LastSelectedVisitorExpirationTime));
            set => SetField(value, nameof(LastSelectedVisitorExpirationTime));
        }

        /// <summary>
        /// The id of the last selected visitor group.
        /// </summary>
        [Field]
        [FieldValidFlags(262144u)]
        public Guid LastSelectedVisitorGroup
        {
            get => GetField<Guid>(nameof(LastSelectedVisitorGroup));
            set => SetField(value, nameof(LastSelectedVisitorGroup));
        }

        /// <summary>
        /// Returns the MaxConcurrentLogons value
        /// </summary>
        [Field]
        [FieldValidFlags(2u)]
        public int MaxConcurrentLogons
        {
            // There is no bound check here, so any integer, including zero or a negative value, is
            // passed on as is.
            get => GetField<int>(nameof(MaxConcurrentLogons));
            set => SetField(value, nameof(MaxConcurrentLogons));
        }

        /// <summary>
        /// The system of measurement used by the user. By default the metric system is used when the selection is invalid.
        /// Possible values are Metric, Imperial, UK, US, and Default. 
        /// </summary>
        [Field]
        [FieldValidFlags(262144u)]
        public string MeasurementSystem
        {
            get => GetField(nameof(MeasurementSystem));
            set => SetField(newValue: value, propertyName: nameof(MeasurementSystem));
        }

        /// <summary>
        /// Returns the minimum incident priority level to be shown on the alarm tray.
        /// </summary>
        [Field]
        [FieldValidFlags(262144u)]
        public Guid MinumumIncidentPriorityInTray
        {
            get => GetField<Guid>(nameof(MinumumIncidentPriorityInTray));
            set => SetField(value, nameof(MinumumIncidentPriorityInTray));
        }

        /// <summary>
        /// Indicates if the user should change its password.
        /// </summary>
        [Field]
        [FieldValidFlags(2u)]
        public bool NeedChangePassword
        {
            get => GetField<bool>(nameof(NeedChangePassword));
            set => SetField(value, nameof(NeedChangePassword));
        }

        /// <summary>
        /// Returns True if entity name should be obfuscated within the client application
        /// </summary>
        [Field]
        [FieldValidFlags(2u)]
        public bool ObfuscateEntityNames
        {
            get => GetField<bool>(nameof(ObfuscateEntityNames));
            set => SetField(value, nameof(ObfuscateEntityNames));
        }

        /// <summary>
        /// True if it should open automatically the incident content in the specific screen configured. If false, content is displayed in a popup window.
        /// </summary>
        [Field]
        [FieldValidFlags(262144u)]
        public bool OpenIncidentContentInSpecificScreen
        {
            get => GetField<bool>(nameof(OpenIncidentContentInSpecificScreen));
            set => SetField(value, nameof(OpenIncidentContentInSpecificScreen));
        }

        /// <summary>
        /// Password of the user.
        /// </summary>
        [Field]
        [FieldValidFlags(2u)]
        public string Password
        {
            // The password is stored as a plain string field like any other field and is sent with
            // the entity's fields.
            get => GetField(nameof(Password));
            set => SetField(newValue: value, propertyName: nameof(Password));
        }

        /// <summary>
        /// The password expiration, in days.
        /// </summary>
        [Field]
        [FieldValidFlags(2u)]
        public int PasswordExpiration
        {
            // The value is in days. It is not validated in this class.
            get => GetField<int>(nameof(PasswordExpiration));
            set => SetField(value, nameof(PasswordExpiration));
        }

        /// <summary>
        /// Returns a DateTime made with the last modified date
        /// </summary>
        [Field]
        [FieldValidFlags(2u)]
        public DateTime PasswordLastModified
        {
            // This property is read-only here. It is changed through the password operations, not
            // assigned directly.
            get => GetField<DateTime>(nameof(PasswordLastModified));
        }

        /// <summary>
        /// True if the query must be using the device time zones. False if not.
        /// </summary>
        [Field]
        [FieldValidFlags(262144u)]
        public bool QueryUsingDeviceTimeZones
        {
            get => GetField<bool>(nameof(QueryUsingDeviceTimeZones));
        }

        /// <summary>
        /// Indicates if all incidents are shown on default map.
        /// </summary>
        [Field]
        [FieldValidFlags(262144u)]
        public bool ShowAllIncidentsOnDefaultMap
        {
            get => GetField<bool>(nameof(ShowAllIncidentsOnDefaultMap));
            set => SetField(value, nameof(ShowAllIncidentsOnDefaultMap));
        }

        /// <summary>
        /// Indicates if the map assistant should be shown or not.
        /// </summary>
        [Field]
        [FieldValidFlags(262144u)]
        public bool ShowMapAssistant
        {
            get => GetField<bool>(nameof(ShowMapAssistant));
            set => SetField(value, nameof(ShowMapAssistant));
        }

        /// <summary>
        /// Indicates if PTZ status is evaluated before bookmarking or not  
        /// </summary>
        [Field]
        [FieldValidFlags(262144u)]
        public bool SkipPtzEvaluation
        {
            get => GetField<bool>(nameof(SkipPtzEvaluation));
            set => SetField(value, nameof(SkipPtzEvaluation));
        }

        /// <summary>
        /// The specific timezone selected by the user.
        /// </summary>
        [Field]
        [FieldValidFlags(262144u)]
        public string SpecificTimezone
        {
            get => GetField(nameof(SpecificTimezone));
            set => SetField(newValue: value, propertyName: nameof(SpecificTimezone));
        }

        /// <summary>
        /// GUID of thumbnail
        /// </summary>
        [Field]
        [FieldValidFlags(2u)]
        public Guid ThumbnailId
        {
            get => GetField<Guid>(nameof(ThumbnailId));
            set => SetField(value, nameof(ThumbnailId));
        }

        /// <summary>
        /// True if the user timezone is set to use the device timezone. False if not.
        /// </summary>
        [Field]
        [FieldValidFlags(262144u)]
        public bool UseDeviceTimezone
        {
            get => GetField<bool>(nameof(UseDeviceTimezone));
            set => SetField(value, nameof(UseDeviceTimezone));
        }

        /// <summary>
        /// True if the timezone abbreviations should be used instead of the full value. False if not.
        /// </summary>
        [Field]
        [FieldValidFlags(262144u)]
        public bool UseTimezoneAbbreviations
        {
            get => GetField<bool>(nameof(UseTimezoneAbbreviations));
            set => SetField(value, nameof(UseTimezoneAbbreviations));
        }

        /// <summary>
        /// The web based client language.
        /// </summary>
        [Field]
        [FieldValidFlags(262144u)]
        public string WebClientLanguage
        {
            get => GetField(nameof(WebClientLanguage));
            set => SetField(newValue: value, propertyName: nameof(WebClientLanguage));
        }

        /// <summary>
        /// Returns an observable collection of user settings related to this user.
        /// </summary>
        /// <param name="query">Query filter object.</param>
        /// <returns>An observable collection of user settings that matches the query.</returns>
        [FieldValidFlags(16u)]
        public Task<ObservableCollection<IEntity>> GetApplicationLoggedAsync(IQueryFilter query = null)
        {
            // This relation passes true as the third argument, unlike the favourites and
            // recent-item relations, which pass false.
            return GetGuidRelationAsync("ApplicationLogged", "Id", true, query);
        }

        /// <summary>
        /// Returns a collection of favorite bookmarks or entities
        /// </summary>
        /// <returns>An observable collection of favorites</returns>
        [FieldValidFlags(262144u)]
        public Task<ObservableCollection<IEntity>> GetFavoritesAsync(IQueryFilter query = null)
        {
            return GetGuidRelationAsync("Favorites", "Id", false, query);
        }

        /// <summary>
        /// Gets a collection of favorites cameras
        /// </summary>
        /// <param name="query">Quri filter of favorites</param>
        /// <returns></returns>
        [FieldValidFlags(262144u)]
        public Task<ObservableCollection<IEntity>> GetFavoritesCTAsync(IQueryFilter query = null)
        {
            return GetGuidRelationAsync("FavoritesCT", "Id", false, query);
        }

        /// <summary>
        /// Gets a collection of favorites Maps
        /// </summary>
        /// <param name="query">Quri filter of favorites</param>
        /// <returns></returns>
        [FieldValidFlags(262144u)]
        public Task<ObservableCollection<IEntity>> GetFavoritesMapsAsync(IQueryFilter query = null)
        {
            return GetGuidRelationAsync("FavoritesMaps", "Id", false, query);
        }

        /// <summary>
        /// Forces the user status.
        /// </summary>
        /// <param name="isActive">A value indicating whether the status is active.</param>
        /// <returns>A task containing the IRestResponse.</returns>
        public Task<IRestResponse> AddForceUserStatusAsync(bool isActive, CancellationToken? token = default)
        {
            // The response is passed back unchanged, so the caller has to check its status to
            // learn whether the change was applied.
            Func<IRestResponse, Task<IRestResponse>> responseHandler = response => Task.FromResult(response);
            var postObj = new FieldObject();
            postObj.SetField("IsActive", isActive);

            // The body holds only IsActive. It is sent through the transaction path, so inside a
            // transaction it is queued rather than sent at once.
            return ExecuteRequestTransactionAsync("ForceUserStatus", "POST", postObj.ToJson(false), responseHandler, token);
        }

        /// <summary>
        /// Asynchronously determines whether the user has access to a specified entity.
        /// </summary>
        /// <param name="entityId">The unique identifier of the entity to check access for.</param>
        /// <param name="token">An optional cancellation token to cancel the operation.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains a boolean value indicating whether the user has access to the specified entity.</returns>
        public Task<bool> HasAccessAsync(Guid entityId, CancellationToken? token = default)
        {
            Func<IRestResponse, Task<bool>> responseHandler = response =>
            {
                // Both 200 and 201 count as success. Any other status returns false instead of
                // throwing, so a failed request cannot be told apart from denied access.
                if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK)
                {
                    var obj = JObject.Parse(response.Body);
                    // .Value expects a boolean "HasAccess" token in the body. If it is absent, the
                    // handler fails instead of returning false.
                    return Task.FromResult(obj.SelectBoolToken("HasAccess").Value);
                }
                return Task.FromResult(false);
            };
            var postObj = new FieldObject();
            postObj.SetField("EntityId", entityId);
            return ExecuteRequestTransactionAsync("HasAccess", "POST", postObj.ToJson(false), responseHandler, token);
        }

        /// <summary>
        /// Asynchronously determines whether the user has access to each entity of a specified list.
        /// </summary>
        /// <param name="ids">The unique identifiers of the entities to check access for.</param>
        /// <param name="token">An optional cancellation token to cancel the operation.</param>
        /// <returns>A task representing the operation.</returns>
        public Task<List<IHasAccessResult>> HasAccessListAsync(IList<Guid> ids, CancellationToken? token = default)
        {
            Func<IRestResponse, Task<List<IHasAccessResult>>> responseHandler = response =>
            {
                // Both 200 and 201 count as success. Any other status throws, unlike
                // HasAccessAsync.
                if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK)
                {
                    var hasAccessResult = new List<IHasAccessResult>();
                    // Each array element is cast to JObject, so an element that is not a JSON
                    // object makes the handler throw.
                    var rawResult = response.GetFieldFromResponse<JArray>("HasAccessList");

                    foreach (var rawValue in rawResult)
                    {
                        var hasAccess = new HasAccessResult();
                        hasAccess.LoadFields((JObject)rawValue);
                        hasAccessResult.Add(hasAccess);
                    }

                    return Task.FromResult(hasAccessResult);
                }
                else
                {
                    throw new RestResponseException(new RestResponse(response.StatusCode));
                }
            };
            var postObj = new FieldObject();
            // The ids are sent as given, with no de-duplication. The server's answer is returned
            // without regard to the cache.
            postObj.SetFieldArray("Ids", ids);

            return ExecuteRequestTransactionAsync("HasAccessList", "POST", postObj.ToJson(false), responseHandler, token);
        }

        /// <summary>
        /// Gets all the user's hot actions.
        /// </summary>
        /// <returns>A task containing the observable collection of hot actions.</returns>
        [FieldValidFlags(262144u)]
        public Task<ObservableCollection<IHotAction>> GetHotActionsAsync()
        {
            // Hot actions and logon schedules pass the two boolean flags in opposite order. These
            // flags control how the relation is loaded, so they should be kept as written for each
            // relation.
            return GetFieldObjectRelationAsync<HotAction, IHotAction>("HotActions", "Id", true, false);
        }

        /// <summary>
        /// Gets the user's logon schedule list.
        /// </summary>
        /// <returns>The observable collection of logon schedules.</returns>
        [FieldValidFlags(2u)]
        public Task<ObservableCollection<ILogOnSchedule>> GetLogonSchedulesAsync()
        {
            return GetFieldObjectRelationAsync<LogOnSchedule, ILogOnSchedule>("LogonSchedules", "Id", false, true);
        }

        /// <summary>
        /// Returns a collection of recently used bookmarks or entities. The collection is empty when no items are present.
        /// </summary>
        /// <returns>An observable collection of bookmarks or entities.</returns>
        [FieldValidFlags(262144u)]
        public Task<ObservableCollection<IEntity>> GetRecentlyUsedAsync(IQueryFilter query = null)
        {
            return GetGuidRelationAsync("RecentlyUsed", "Id", false, query);
        }

        /// <summary>
        /// Gets a collection of recently used cameras
        /// </summary>
        /// <param name="query">Query filter</param>
        /// <returns>An observable collection of cameras</returns>
        [FieldValidFlags(262144u)]
        public Task<ObservableCollection<IEntity>> GetRecentlyUsedCTAsync(IQueryFilter query = null)
        {
            return GetGuidRelationAsync("RecentlyUsedCT", "Id", false, query);
        }

        /// <summary>
        /// Updates the password if the old password passed in parameter matches the current password.
        /// </summary>
        /// <param name="newValue">The new password to set.</param>
        /// <param name="oldValue">The old password to match.</param>
        /// <returns>A task containing the response.</returns>
        public Task<IRestResponse> SafeUpdatePasswordAsync(string newValue, string oldValue, CancellationToken? token = default)
        {
            // The response is returned unchanged. A mismatched old password shows up only in the
            // response status, not as an exception.
            Func<IRestResponse, Task<IRestResponse>> responseHandler = response => Task.FromResult(response);
            var postObj = new FieldObject();
            postObj.SetField("New", newValue);
            // Both values go in the body as plain fields named "New" and "Old".
            postObj.SetField("Old", oldValue);

            return ExecuteRequestTransactionAsync("SafeUpdatePassword", "POST", postObj.ToJson(false), responseHandler, token);
        }

        /// <summary>
        /// Gets the settings of this user.
        /// </summary>
        /// <returns>A task containing the observable collection of IUserSetting</returns>
        [FieldValidFlags(262144u)]
        public Task<ObservableCollection<IUserSetting>> GetUserSettingsAsync()
        {
            return GetFieldObjectRelationAsync<UserSetting, IUserSetting>("UserSettings", "Id", false, true);
        }

        /// <summary>
        /// Gets the user's tasks list.
        /// </summary>
        /// <returns>The observable collection of tasks.</returns>
        [FieldValidFlags(262144u)]
        public Task<ObservableCollection<IWebClientTask>> GetWebClientTasksAsync()
        {
            // Tasks are keyed by "Guid" rather than "Id" because WebClientTask stores its
            // identifier under the "Guid" field name.
            return GetFieldObjectRelationAsync<WebClientTask, IWebClientTask>("WebClientTasks", "Guid", false, true);
        }

        //dictionnary of access cached <idContact,<expirationDate,hasAccess>>
        private readonly Dictionary<Guid, Tuple<DateTime, bool>> _hasAccessCache = new Dictionary<Guid, Tuple<DateTime, bool>>();
        /// <summary>
        /// One semaphore with a count of 1 guards _hasAccessCache for both HasAccessWithCacheAsync
        /// overloads and their response handlers, because Dictionary is not safe for concurrent
        /// writes. Each holder releases it in a finally block, and none holds it across the server
        /// request.
        /// </summary>
        private readonly SemaphoreSlim _hasAccessSemaphore = new SemaphoreSlim(1);

        /// <summary>
        /// Asynchronously determines whether the user has access to a specified entity.
        /// </summary>
        /// <param name="entityId">The unique identifier of the entity to check access for.</param>
        /// <param name="cacheTimeout">The duration of the cache in milliseconds (0 : no cache).</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains a boolean value indicating whether the user has access to the specified entity.</returns>
        public async Task<bool> HasAccessWithCacheAsync(Guid entityId, int cacheTimeout = 0)
        {
            //Check if result already in cache
            if (cacheTimeout > 0)
            {
                try
                {
                    Tuple<DateTime, bool> cachedValue;
                    // The wait happens inside the try, so if the wait itself is interrupted, the
                    // finally still releases. The cache lookup, expiry test and removal all run
                    // under the same lock, so no other caller can observe a half-updated entry.
                    await _hasAccessSemaphore.WaitAsync();
                    if (_hasAccessCache.TryGetValue(entityId, out cachedValue))
                    {
                        // An entry stays valid until its stored UTC expiry instant. After that it
                        // is dropped and the server is asked again.
                        if (cachedValue.Item1 > DateTime.UtcNow) //cache timeout is valid
                        {
                            // Outside a transaction, the cached answer is returned at once and no
                            // request is made.
                            if (TransactionContext == null)
                            {
                                return cachedValue.Item2; //return cached value
                            }
                            // Inside a transaction, an operation with no code or content is still
                            // registered. Its handler only returns the cached value, so the
                            // transaction gets an entry for this call just as it would for a real
                            // request.
                            TransactionContext.AddTransactionOperation<bool>(uri: null, verb: null, body: null,
                                    responseHandler: response => { return Task.FromResult(cachedValue.Item2); }); //return cached value
                            return cachedValue.Item2;
                        }
                        // Reaching this line means the entry has expired. It is removed here so
                        // that a failed request later does not leave a stale value behind.
                        _hasAccessCache.Remove(entityId); //No longer valid. remove from cache
                    }
                }
                finally
                {
                    // The lock is released before the request is issued, because the response
                    // handler takes the same semaphore. Holding it across the request would make
                    // the handler wait on itself.
                    _hasAccessSemaphore.Release();
                }
            }

            //work not cached before, request to server then cache it
            Func<IRestResponse, Task<bool>> responseHandler = async response =>
            {
                try
                {
                    // The handler takes the lock again because it may run after other callers have
                    // changed the cache between the lookup and the response.
                    await _hasAccessSemaphore.WaitAsync();

                    // Only 200 counts as success here. HasAccessAsync also accepts 201.
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        var obj = JObject.Parse(response.Body);
                        bool hasAccess = obj.SelectBoolToken("HasAccess").Value;

                        //Cache the result
                        if (cacheTimeout > 0)
                        {
                            // The expiry is counted from the moment the response is handled, not
                            // from when the request was sent. For example, with cacheTimeout 5000,
                            // a response handled at 12:00:00 UTC stays valid until 12:00:05 UTC.
                            var result = new Tuple<DateTime, bool>(DateTime.UtcNow + TimeSpan.FromMilliseconds(cacheTimeout), hasAccess);
                            // This overwrites any entry added by a concurrent call for the same
                            // entity, so the newest answer wins.
                            if (_hasAccessCache.ContainsKey(entityId))
                                _hasAccessCache[entityId] = result;
                            else
                                _hasAccessCache.Add(entityId, result);
                        }

                        return hasAccess;
                    }
                    // On a failed status, any entry for this entity is dropped before throwing, so
                    // a later call goes to the server.
                    if (_hasAccessCache.ContainsKey(entityId))
                        _hasAccessCache.Remove(entityId);

                    // Unlike HasAccessAsync, which returns false on failure, this path throws with
                    // the response status code.
                    throw new RestResponseException(new RestResponse(response.StatusCode));
                }
                finally
                {
                    _hasAccessSemaphore.Release();
                }
            };

            var postObj = new JObject();
            // The key sent here is "entityId" in lower camel case, while HasAccessAsync sends
            // "EntityId" through FieldObject.
            postObj.Add("entityId", entityId);

            // No cancellation token is passed, so this request cannot be cancelled by the caller.
            return await ExecuteRequestTransactionAsync("HasAccess", "POST", postObj, responseHandler);
        }

        /// <summary>
        /// Asynchronously determines whether the user has access to each entity of a specified list.
        /// </summary>
        /// <param name="ids">The unique identifiers of the entities to check access for.</param>
        /// <param name="cacheTimeout">The duration of the cache in milliseconds (0 : no cache)</param>
        /// <returns>A task representing the operation.</returns>
        public async Task<List<IHasAccessResult>> HasAccessWithCacheAsync(List<Guid> ids, int cacheTimeout = 0)
        {
            //Check if result already in cache
            var accessResult = new List<IHasAccessResult>();
            // Ids with no valid cache entry are collected here. Only these ids are sent to the
            // server.
            var entitiesToCheck = new List<Guid>();

            // With a cacheTimeout of 0 or less, the cache is neither read nor written, and every
            // id is requested.
            if (cacheTimeout > 0)
            {
                try
                {
                    await _hasAccessSemaphore.WaitAsync();

                    // The whole list is scanned under a single lock acquisition rather than one
                    // acquisition per id.
                    foreach (Guid id in ids)
                    {
                        Tuple<DateTime, bool> cachedValue;
                        if (_hasAccessCache.TryGetValue(id, out cachedValue))
                        {
                            if (cachedValue.Item1 > DateTime.UtcNow) //cache timeout is valid
                            {
                                // A cache hit goes straight into the result. It comes first, ahead
                                // of anything the server returns.
                                accessResult.Add(new HasAccessResult()
                                {
                                    Id = id,
                                    HasAccess = cachedValue.Item2
                                });
                            }
                            else
                            {
                                // An expired entry is treated like a miss: it is requested again
                                // and removed now.
                                entitiesToCheck.Add(id);
                                _hasAccessCache.Remove(id); //No longer valid. remove from cache
                            }
                        }
                        else
                            entitiesToCheck.Add(id);
                    }
                }
                finally
                {
                    _hasAccessSemaphore.Release();
                }
            }
            else
                entitiesToCheck = ids;


            // When every id was answered from the cache, or the list is empty, no request is made.
            // The result then holds only cache hits, or is empty.
            if (!entitiesToCheck.Any())
                return accessResult;

            //work not cached before, request to server then cache it
            Func<IRestResponse, Task<List<IHasAccessResult>>> responseHandler = async response =>
            {
                try
                {
                    // The handler locks again before writing entries, because other calls may have
                    // touched the cache while the request was running.
                    await _hasAccessSemaphore.WaitAsync();
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        var obj = JObject.Parse(response.Body);
                        // Results are read from the response body in the server's order. For
                        // example, ids [A, B, C] with A cached send [B, C], and the result is A
                        // followed by B and C in the order the server returns them, not
                        // necessarily the order of ids.
                        var hasAccessList = obj.SelectJArrayToken("HasAccessList");

                        foreach (var hasAccessToken in hasAccessList)
                        {
                            // Each item must carry Id and HasAccess. .Value on a missing token
                            // makes the whole handler fail, and no result is returned for the
                            // call.
                            Guid id = hasAccessToken.SelectGuidToken("Id").Value;
                            bool hasAccess = hasAccessToken.SelectBoolToken("HasAccess").Value;

                            //Cache the result
                            if (cacheTimeout > 0)
                            {
                                var result = new Tuple<DateTime, bool>(DateTime.UtcNow + TimeSpan.FromMilliseconds(cacheTimeout), hasAccess);
                                // Entries are written one item at a time. If a later item fails to
                                // parse, the entries already cached for earlier items stay.
                                if (_hasAccessCache.ContainsKey(id))
                                    _hasAccessCache[id] = result;
                                else
                                    _hasAccessCache.Add(id, result);
                            }

                            // Server results are appended to the same list that already holds the
                            // cache hits.
                            accessResult.Add(new HasAccessResult()
                            {
                                Id = id,
                                HasAccess = hasAccess
                            });
                        }

                        return accessResult;
                    }
                    //We use the default exception because we don't care about the response
                    //if some error occured the call will throw
                    throw new RestResponseException(new RestResponse(response.StatusCode));
                }
                finally
                {
                    _hasAccessSemaphore.Release();
                }
            };

            var postObj = new JObject();
            // Only the ids still to check are sent, under the "Ids" key.
            postObj.Add("Ids", JArray.FromObject(entitiesToCheck));

            // No cancellation token is passed, so this request cannot be cancelled by the caller.
            return await ExecuteRequestTransactionAsync("HasAccessList", "POST", postObj, responseHandler);
        }

        /// <summary>
        /// Gets the user setting by settingId
        /// </summary>
        /// <param name="settingId">Setting ID</param>
        /// <returns>A task containing the user setting</returns>
        public Task<IUserSetting> GetUserSettingsAsync(Guid settingId)
        {
            // The ":N" format writes the id as 32 hex digits with no hyphens or braces, so the
            // relation path looks like "usersettings/0123...cdef".
            return GetDataRelationAsync<UserSetting, IUserSetting>($"usersettings/{settingId:N}", false);
        }

        /// <summary>
        /// Sets the user's settings.
        /// </summary>
        /// <param name="settingId">The setting ID.</param>
        /// <param name="setting">The setting.</param>
        /// <returns>A task containing the response.</returns>
        public Task<IRestResponse> SetUserSettingsAsync(Guid settingId, IUserSetting setting)
        {
            // The setting's Value string is sent under a "Content" key rather than as the whole
            // setting object, so the Id on the setting is not part of the body. The target is
            // chosen only by settingId.
            var content = new JObject { { "Content", setting.Value } };
            return UpdateDataRelationAsync($"usersettings/{settingId:N}", "PUT", content);
        }

        /// <summary>
        /// Represents a web client task.
        /// </summary>
        public class WebClientTask : FieldObject, IWebClientTask
        {
            /// <summary>
            /// Gets or sets the path.
            /// </summary>
            [Field]
            public string Path
            {
                get => GetField(nameof(Path));
                set => SetField(newValue: value, propertyName: nameof(Path));
            }

            /// <summary>
            /// Gets or sets the GUID.
            /// </summary>
            [Field("Guid")]
            public Guid GuidValue
            {
                // The property name is passed here, while InitializeAllFields writes the same
                // value under "Guid". The two names must resolve to the same stored field through
                // the Field attribute mapping.
                get => GetField<Guid>(nameof(GuidValue));
                set => SetField(value, nameof(GuidValue));
            }

            /// <summary>
            /// Gets or sets the name.
            /// </summary>
            [Field]
            public string Name
            {
                get => GetField(nameof(Name));
                set => SetField(newValue: value, propertyName: nameof(Name));
            }

            /// <summary>
            /// Gets or sets the type of the task.
            /// </summary>
            [Field]
            public Guid TaskType
            {
                get => GetField<Guid>(nameof(TaskType));
                set => SetField(value, nameof(TaskType));
            }

            /// <summary>
            /// Gets or sets the type of the task sub.
            /// </summary>
            [Field]
            public Guid TaskSubType
            {
                get => GetField<Guid>(nameof(TaskSubType));
                set => SetField(value, nameof(TaskSubType));
            }

            /// <summary>
            /// Gets or sets the context.
            /// </summary>
            [Field]
            public string Context
            {
                get => GetField(nameof(Context));
                set => SetField(newValue: value, propertyName: nameof(Context));
            }

            /// <summary>
            /// Gets or sets a value indicating whether this instance is system task.
            /// </summary>
            /// <value>
            ///   <c>true</c> if this instance is system task; otherwise, <c>false</c>.
            /// </value>
            [Field]
            public bool IsSystemTask
            {
                get => GetField<bool>(nameof(IsSystemTask));
                set => SetField(value, nameof(IsSystemTask));
            }

            /// <inheritdoc />
            public override void InitializeAllFields()
            {
                SetField(nameof(Path), "");
                // This uses the literal "Guid" and not nameof(GuidValue) because the
                // [Field("Guid")] attribute maps GuidValue to the "Guid" field name.
                SetField("Guid", Guid.Empty);
                SetField(nameof(Name), "");
                SetField(nameof(TaskType), Guid.Empty);
                SetField(nameof(TaskSubType), Guid.Empty);
                SetField(nameof(Context), "");
                SetField(nameof(IsSystemTask), false);
            }
        }

        /// <summary>
        /// Represents a user setting.
        /// </summary>
        public class UserSetting : FieldObject, IUserSetting
        {
            /// <summary>
            /// Gets or sets the identifier.
            /// </summary>
            [Field]
            public Guid Id
            {
                get => GetField<Guid>(nameof(Id));
                set => SetField(value, nameof(Id));
            }

            /// <summary>
            /// Gets or sets the value.
            /// </summary>
            /// <value>
            /// The value.
            /// </value>
            [Field]
            public string Value
            {
                get => GetField(nameof(Value));
                set => SetField(newValue: value, propertyName: nameof(Value));
            }

            /// <inheritdoc />
            public override void InitializeAllFields()
            {
                // UserSetting and LogOnSchedule call the base initializer first and then set their
                // own defaults. WebClientTask, HotAction and HasAccessResult set only their own
                // fields.
                base.InitializeAllFields();

                SetField(nameof(Id), Guid.Empty);
                SetField(nameof(Value), "");
            }
        }

        /// <summary>
        /// Represents a user's log-on schedule.
        /// </summary>
        public class LogOnSchedule : FieldObject, ILogOnSchedule
        {
            /// <summary>
            /// Gets or sets the identifier.
            /// </summary>
            [Field]
            public Guid Id
            {
                get => GetField<Guid>(nameof(Id));
                set => SetField(value, nameof(Id));
            }

            /// <summary>
            /// Gets or sets a value indicating whether the logon is allowed at the specified date.
            /// </summary>
            [Field]
            public bool Allowed
            {
                get => GetField<bool>(nameof(Allowed));
                set => SetField(value, nameof(Allowed));
            }

            /// <inheritdoc />
            public override void InitializeAllFields()
            {
                base.InitializeAllFields();

                SetField(nameof(Id), Guid.Empty);
                SetField(nameof(Allowed), false);
            }
        }

        /// <summary>
        /// Represents a user's hot action.
        /// </summary>
        public class HotAction : FieldObject, IHotAction
        {
            /// <summary>
            /// Gets or sets the identifier.
            /// </summary>
            [Field]
            public Guid Id
            {
                get => GetField<Guid>(nameof(Id));
                set => SetField(value, nameof(Id));
            }

            /// <summary>
            /// Gets or sets the description.
            /// </summary>
            [Field]
            public string Description
            {
                get => GetField(nameof(Description));
                set => SetField(newValue: value, propertyName: nameof(Description));
            }

            /// <inheritdoc />
            public override void InitializeAllFields()
            {
                SetField(nameof(Id), Guid.Empty);
                SetField(nameof(Description), "");
            }
        }

        /// <summary>
        /// HasAccess result.
        /// </summary>
        public class HasAccessResult : FieldObject, IHasAccessResult
        {
            /// <summary>
            ///  ID of the entity validated.
            /// </summary>
            [Field]
            public Guid Id
            {
                get => GetField<Guid>(nameof(Id));
                set => SetField(value, nameof(Id));
            }

            /// <summary>
            /// True if user has access to the entity validated. False if not.
            /// </summary>
            [Field]
            public bool HasAccess
            {
                get => GetField<bool>(nameof(HasAccess));
                set => SetField(value, nameof(HasAccess));
            }

            /// <inheritdoc />
            public override void InitializeAllFields()
            {
                SetField(nameof(Id), Guid.Empty);
                // Defaults are Guid.Empty and false. A result created but never loaded therefore
                // reports no access.
                SetField(nameof(HasAccess), false);
            }
        }
    }
}
