using System;
using System.Collections.Generic;
using System.Linq;
using System.Dynamic;
using System.Runtime.CompilerServices;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Model;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Connection;
using System.Collections.ObjectModel;
using CustomEntities = Lantedor.Sdk.Rest.Client.Client.Manager.CustomEntitiesManager;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary> 
    /// Class representing the SystemConfiguration entity.
    /// <para>REST endpoint : SystemConfigurations</para>
    /// <para>Entity type : SystemConfiguration</para>
    /// </summary>
    [EntityType("SystemConfigurations", typeof(ISystemConfigurationEntity), typeof(SystemConfigurationEntity))]
    public class SystemConfigurationEntity : Entity, ISystemConfigurationEntity
    {

        #region Properties

        /// <summary>
        /// Indicates whether a user who doesn’t have the group in their basic privilege can specify the group as the card holder’s escort.
        /// <para>Field description:</para> <value>Indicates whether a user who doesn’t have the group in their basic privilege can specify the group as the card holder’s escort.</value>
        /// </summary>
        [FieldValidFlags(2)]
        [Field("AllowGroupAsEscort")] 
        public Boolean AllowGroupAsEscort 
        {
            get { return GetField<Boolean>(); }
            set { SetField(value); }
        }

        /// <summary>
        /// Indicates whether a PTZ should be configured by default to use enhanced PTZs when adding new cameras.
        /// <para>Field description:</para> <value>Indicates whether a PTZ should be configured by default to use enhanced PTZs when adding new cameras.</value>
        /// </summary>
        [Field("EnhancedPtzOnAllNewUnit")] 
        public Boolean EnhancedPtzOnAllNewUnit 
        {
            get { return GetField<Boolean>(); }
            set { SetField(value); }
        }

        /// <summary>
        /// Gets whether it is the first Directory run.
        /// <para>Field description:</para> <value>Gets whether it is the first Directory run.</value>
        /// </summary>
        [Field("IsFirstRun")] 
        public Boolean IsFirstRun 
        {
            get { return GetField<Boolean>(); }
            set { SetField(value); }
        }

        /// <summary>
        /// Maximum allowed size in KB for an image file.
        /// <para>Field description:</para> <value>Maximum allowed size in KB for an image file.</value>
        /// </summary>
        [FieldValidFlags(2)]
        [Field("MaxImageFileSizeInKB")] 
        public int MaxImageFileSizeInKB 
        {
            get { return GetField<int>(); }
            set { SetField(value); }
        }

        /// <summary>
        /// Maximum number of visitors a single escort can have.
        /// <para>Field description:</para> <value>Maximum number of visitors a single escort can have.</value>
        /// </summary>
        [FieldValidFlags(2)]
        [Field("MaximumVisitorsSingleEscort")] 
        public int MaximumVisitorsSingleEscort 
        {
            get { return GetField<int>(); }
            set { SetField(value); }
        }

        /// <summary>
        /// Gets or sets the password expiration period.
        /// <para>Field description:</para> <value>Gets or sets the password expiration period.</value>
        /// </summary>
        [FieldValidFlags(2)]
        [Field("PasswordExpiryNotificationPeriod")] 
        public int PasswordExpiryNotificationPeriod 
        {
            get { return GetField<int>(); }
            set { SetField(value); }
        }

        /// <summary>
        /// Gets or sets the minimum number of characters of the password.
        /// <para>Field description:</para> <value>Gets or sets the minimum number of characters of the password.</value>
        /// </summary>
        [FieldValidFlags(2)]
        [Field("PasswordMinCharacter")] 
        public int PasswordMinCharacter 
        {
            get { return GetField<int>(); }
            set { SetField(value); }
        }

        /// <summary>
        /// Gets or sets the minimum lower-case characters of the password.
        /// <para>Field description:</para> <value>Gets or sets the minimum lower-case characters of the password.</value>
        /// </summary>
        [FieldValidFlags(2)]
        [Field("PasswordMinLowerCharacter")] 
        public int PasswordMinLowerCharacter 
        {
            get { return GetField<int>(); }
            set { SetField(value); }
        }

        /// <summary>
        /// Gets or sets the minimum number of numerical characters of the password.
        /// <para>Field description:</para> <value>Gets or sets the minimum number of numerical characters of the password.</value>
        /// </summary>
        [FieldValidFlags(2)]
        [Field("PasswordMinNumericalCharacter")] 
        public int PasswordMinNumericalCharacter 
        {
            get { return GetField<int>(); }
            set { SetField(value); }
        }

        /// <summary>
        /// Gets or sets the minimum number of special characters of the password.
        /// <para>Field description:</para> <value>Gets or sets the minimum number of special characters of the password.</value>
        /// </summary>
        [FieldValidFlags(2)]
        [Field("PasswordMinSpecialCharacter")] 
        public int PasswordMinSpecialCharacter 
        {
            get { return GetField<int>(); }
            set { SetField(value); }
        }

        /// <summary>
        /// Gets or sets the minimum upper-case characters of the password.
        /// <para>Field description:</para> <value>Gets or sets the minimum upper-case characters of the password.</value>
        /// </summary>
        [FieldValidFlags(2)]
        [Field("PasswordMinUpperCharacter")] 
        public int PasswordMinUpperCharacter 
        {
            get { return GetField<int>(); }
            set { SetField(value); }
        }

        /// <summary>
        /// Obsolete. Gets Security Center SaaS configuration when the Security Center has been catalogued for Security Center SaaS.
        /// <para>Field description:</para> <value>Gets Security Center SaaS configuration when the Security Center has been catalogued for Security Center SaaS.</value>
        /// </summary>
        [FieldValidFlags(16)]
        [Field("SecurityCenterSaasConfiguration")] 
        public ISecurityCenterSaasConfiguration SecurityCenterSaasConfigurationValue 
        {
            // The SaaS configuration is read as a nested field object rather than a scalar value.
            // Setting it replaces the whole nested object.
            get { return GetFieldObject<SecurityCenterSaasConfiguration, ISecurityCenterSaasConfiguration>(); }
            set { SetFieldObject(value); } 
        }

        /// <summary>
        /// Gets or sets the corresponding security level.
        /// <para>Field description:</para> <value>Gets or sets the corresponding security level.</value>
        /// </summary>
        [FieldValidFlags(2)]
        [Field("SecurityLevel")] 
        public int SecurityLevel 
        {
            get { return GetField<int>(); }
            set { SetField(value); }
        }

        /// <summary>
        /// Gets or sets the installed threat level identifier.
        /// <para>Field description:</para> <value>Gets or sets the installed threat level identifier.</value>
        /// </summary>
        [FieldValidFlags(8388608)]
        [Field("ThreatLevel")] 
        public Guid ThreatLevel 
        {
            // This property carries a different valid-flags value from the password and escort
            // settings, so it is loaded under different conditions.
            get { return GetField<Guid>(); }
            set { SetField(value); }
        }

        /// <summary>
        /// Gets the total number of active threat levels.
        /// <para>Field description:</para> <value>Gets the total number of active threat levels.</value>
        /// </summary>
        [FieldValidFlags(8388608)]
        [Field("TotalActiveThreatLevelCount")] 
        public int TotalActiveThreatLevelCount 
        {
            // There is no setter, so the threat level count cannot be changed through this entity.
            get { return GetField<int>(); }
        }

        #endregion

        #region Default constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemConfigurationEntity"/> class.
        /// </summary>
        public SystemConfigurationEntity() : base("SystemConfigurations") { }
        #endregion
        
        #region Typed constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemConfigurationEntity"/> class.
        /// </summary>
        /// <param name="source">The entity source.</param>
        public SystemConfigurationEntity(IEntity source) : base(source) { }
        #endregion

        #region Relations

        /// <summary>
        /// Gets the activity trail configurations.
        /// <para> 
        /// Relation description: Gets the activity trail configurations.
        /// </para>
        /// </summary>
        /// <returns>Returns an object that implements <see cref="IActivityTrailConfig"/></returns>
        public async Task<ObservableCollection<IActivityTrailConfig>> GetActivityTrailsAsync()
        {
            return await GetFieldObjectRelationAsync<ActivityTrailConfig, IActivityTrailConfig>("ActivityTrails", "Id", true, true);
        }

        /// <summary>
        /// Gets the additional settings.
        /// <para> 
        /// Relation description: Gets the additional settings.
        /// </para>
        /// </summary>
        /// <returns>Returns an object that implements <see cref="IAdvancedSetting"/></returns>
        public async Task<IAdvancedSetting> GetAdvancedSettingsAsync()
        {
            return await GetDataRelationAsync<AdvancedSetting, IAdvancedSetting>("AdvancedSettings", true);
        }

        /// <summary>
        /// Gets the system’s card format configurations used to encode and decode card numbers.
        /// <para> 
        /// Relation description: Gets the system’s card format configurations used to encode and decode card numbers.
        /// </para>
        /// </summary>
        /// <returns>Returns an object that implements <see cref="ICardFormat"/></returns>
        [FieldValidFlags(2)]
        public async Task<ObservableCollection<ICardFormat>> GetCardFormatsAsync()
        {
            return await GetFieldObjectRelationAsync<CardFormat, ICardFormat>("CardFormats", "Id", true, false);
        }

        /// <summary>
        /// Gets all the componentPackages of AvailableVersions
        /// <para> 
        /// Relation description: Gets all the componentPackages of AvailableVersions
        /// </para>
        /// </summary>
        /// <returns></returns>
        public async Task<ObservableCollection<IComponentPackage>> GetComponentPackageAsync()
        {
            return await GetFieldObjectRelationAsync<ComponentPackage, IComponentPackage>("ComponentPackages", "Id", false, true);
        }

        /// <summary>
        /// Gets the custom data type descriptors.
        /// <para> 
        /// Relation description: Gets the custom data type descriptors.
        /// </para>
        /// </summary>
        /// <returns>Returns an object that implements <see cref="ICustomFieldTypeDescriptor"/></returns>
        [FieldValidFlags(2)]
        public async Task<ObservableCollection<ICustomFieldTypeDescriptor>> GetCustomDataTypesAsync()
        {
            return await GetFieldObjectRelationAsync<CustomFieldTypeDescriptor, ICustomFieldTypeDescriptor>("CustomDataTypes", "Id", false, true);
        }

        /// <summary>
        /// Gets a collection of custom entity type descriptors.
        /// <para> 
        /// Relation description: Gets a collection of custom entity type descriptors.
        /// </para>
        /// </summary>
        /// <returns>Returns an object that implements <see cref="ICustomEntityTypeDescriptor"/></returns>
        [FieldValidFlags(536870912)]
        public async Task<ObservableCollection<ICustomEntityTypeDescriptor>> GetCustomEntityTypeDescriptorsAsync()
        {
            return await GetFieldObjectRelationAsync<CustomEntities.CustomEntityTypeDescriptor, ICustomEntityTypeDescriptor>("CustomEntityTypeDescriptors", "Id", false, true);
        }

        /// <summary>
        /// Gets the custom events.
        /// <para> 
        /// Relation description: Gets the custom events.
        /// </para>
        /// </summary>
        /// <returns>Returns an object that implements <see cref="ICustomEvent"/></returns>
        [FieldValidFlags(16384)]
        public async Task<ObservableCollection<ICustomEvent>> GetCustomEventsAsync()
        {
            return await GetFieldObjectRelationAsync<CustomEvent, ICustomEvent>("CustomEvents", "Id", false, false);
        }

        /// <summary>
        /// Gets all the custom configurations.
        /// <para> 
        /// Relation description: Gets all the custom configurations.
        /// </para>
        /// </summary>
        /// <returns></returns>
        [FieldValidFlags(4096)]
        public async Task<ObservableCollection<ICustomFieldConfig>> GetCustomFieldConfigAsync()
        {
            return await GetFieldObjectRelationAsync<CustomFieldConfig, ICustomFieldConfig>("CustomFields", "Id", false, true);
        }

        /// <summary>
        /// Gets the current map used as the default map.
        /// <para> 
        /// Relation description: Gets the current map used as the default map.
        /// </para>
        /// </summary>
        /// <returns>Returns an object that implements <see cref="Guid"/></returns>
        public async Task<Guid> GetDefaultSystemMapAsync()
        {
            // The default map comes back as a bare Guid taken from the "Id" member of the
            // relation, not as an entity object.
            return await GetDataRelationAsync<Guid>("DefaultSystemMap", "Id");
        }

        /// <summary>
        /// Gets the dynamic encryption configuration.
        /// <para> 
        /// Relation description: Gets the dynamic encryption configuration.
        /// </para>
        /// </summary>
        /// <returns>Returns an object that implements <see cref="IDynamicEncryptionConfiguration"/></returns>
        public async Task<IDynamicEncryptionConfiguration> GetDynamicEncryptionConfigurationAsync()
        {
            return await GetDataRelationAsync<DynamicEncryptionConfiguration, IDynamicEncryptionConfiguration>("DynamicEncryptionConfiguration", true);
        }

        /// <summary>
        /// Gets the events to actions configurations.
        /// <para> 
        /// Relation description: Gets the events to actions configurations.
        /// </para>
        /// </summary>
        /// <returns>Returns an object that implements <see cref="IEvent2Action"/></returns>
        public async Task<ObservableCollection<IEvent2Action>> GetEvent2ActionsAsync()
        {
            return await GetFieldObjectRelationAsync<Event2Action, IEvent2Action>("Event2Actions", "Id", false, true);
        }

        /// <summary>
        /// Gets the event metadata.
        /// <para> 
        /// Relation description: Gets the event metadata.
        /// </para>
        /// </summary>
        /// <returns>Returns an object that implements <see cref="IEventMetadata"/></returns>
        [FieldValidFlags(8192)]
        public async Task<ObservableCollection<IEventMetadata>> GetEventsMetadataAsync()
        {
            return await GetFieldObjectRelationAsync<EventMetadata, IEventMetadata>("EventsMetadata", "Id", true, false);
        }

        /// <summary>
        /// Used to trigger a failure in the System/PatternMatchingManager.
        /// <para>
        /// Executes the QueryService with RestEndpoint : FrozenSessionTest, RestVerb : POST .
        /// <para>Service description: Used to trigger a failure in the System/PatternMatchingManager.</para>
        /// </para>
        /// </summary>
        /// <param name="token"></param>
        /// <returns>Returns an object that implements <see cref="IRestResponse"/></returns>
        /// <exception cref="ArgumentNullException">When either restRequest or responseHandler is null.</exception>
        /// <exception cref="RestRequestException">When there is a communication error while performing the request.</exception>
        /// <exception cref="RestResponseException">When the server sends back an error either due to malformed content or failure to comply with its contract.</exception>
        public async Task<IRestResponse> FrozenSessionTestAsync(CancellationToken? token = null)
        {
            // The handler hands back the raw response whatever its status. The caller must check
            // StatusCode to know whether the server accepted the request.
            return await ExecuteRequestTransactionAsync<IRestResponse>(
                "FrozenSessionTest",
                "POST",
                null,
#pragma warning disable
                async (response) =>
                {
                    return response;
                },
#pragma warning restore
                token);
        }

        /// <summary>
        /// Determines whether the specific privilege license is supported.
        /// <para>
        /// Executes the QueryService with RestEndpoint : IsPrivilegeLicenseSupported, RestVerb : POST .
        /// <para>Service description: Determines whether the specific privilege license is supported.</para>
        /// </para>
        /// </summary>
        /// <param name="id"></param>
        /// <param name="token"></param>
        /// <returns>Returns an object that implements <see cref="bool"/></returns>
        /// <exception cref="ArgumentNullException">When either restRequest or responseHandler is null.</exception>
        /// <exception cref="RestRequestException">When there is a communication error while performing the request.</exception>
        /// <exception cref="RestResponseException">When the server sends back an error either due to malformed content or failure to comply with its contract.</exception>
        public async Task<bool> IsPrivilegeLicenseSupportedAsync(Guid id, CancellationToken? token = null)
        {
            // The request body is a field object holding only "Id", so the server receives an
            // object with one key for the privilege identifier.
            var body = new FieldObject();
            body.SetField("Id", id);
            // Unlike the GET queries below, this call passes the caller's token through, so it can
            // be cancelled.
            return await ExecuteRequestTransactionAsync<bool>(
                "IsPrivilegeLicenseSupported",
                "POST",
                body.ToJson(false),
#pragma warning disable
                async (response) =>
                {
                    // Both 200 and 201 count as an answer. Any other status returns false instead
                    // of throwing, so a refused or failed request looks the same as an unsupported
                    // privilege.
                    if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK)
                    {
                        // JObject.Parse expects the body to be a single JSON object; an array or
                        // malformed text throws here, inside the response handler.
                        var content = JObject.Parse(response.Body);
                        // Only the "Supported" property of the reply is read. Any other properties
                        // the server sends are ignored.
                        return content.SelectBoolToken("Supported").Value;
                    }
                    return false;
                },
#pragma warning restore
                token);
        }

        /// <summary>
        /// Gets the system license details.
        /// <para> 
        /// Relation description: Gets the system license details.
        /// </para>
        /// </summary>
        /// <returns>Returns an object that implements <see cref="IFieldObject"/></returns>
        public async Task<IFieldObject> GetLicenseDetailsAsync()
        {
            // The license details are returned as a generic field object with no typed properties,
            // so callers read fields by name.
            return await GetDataRelationAsync<FieldObject, IFieldObject>("LicenseDetails", false);
        }

        /// <summary>
        /// Gets the License Usage
        /// <para> 
        /// Relation description: Gets the License Usage
        /// </para>
        /// </summary>
        /// <returns>Returns an object that implements <see cref="ILicenseUsage"/></returns>
        public async Task<ObservableCollection<ILicenseUsage>> GetLicenseUsageAsync()
        {
            return await GetFieldObjectRelationAsync<LicenseUsage, ILicenseUsage>("LicenseUsage", "Id", true, false);
        }
        /// <summary>
        /// Get a list of custom LPR accept types for Patroller.
        /// <para>
        /// Executes the QueryService with method GET and path LprAcceptReasons.
        /// <para>Service description: Get a list of custom LPR accept types for Patroller.</para>
        /// </para>
        /// </summary>
        /// <returns>Returns a list of objects that implement <see cref="IFieldObject"/></returns>
        /// <exception cref="ArgumentNullException">When either restRequest or responseHandler is null.</exception>
        /// <exception cref="RestRequestException">When there is a communication error while performing the request.</exception>
        /// <exception cref="RestResponseException">When the server sends back an error either due to malformed content or failure to comply with its contract.</exception>
        public async Task<List<IFieldObject>> GetLprAcceptReasonsAsync()
        {
            // No cancellation token is passed (null), so this query runs until the transport
            // completes or fails.
            return await ExecuteRequestTransactionAsync<List<IFieldObject>>(
                "LprAcceptReasons",
                "GET",
                null,

#pragma warning disable
                async (response) =>
                {
                    // Only 200 is treated as success. Any other status, including other 2xx codes,
                    // ends in the exception below.
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        // Each element of the returned list is loaded into its own new
                        // FieldObject. An empty list from the server gives an empty result, not
                        // null.
                        var content = response.GetList();
                        var result = new List<IFieldObject>();
                        content.ForEach(x =>
                        {
                            var obj = new FieldObject();
                            obj.LoadFields(x);
                            result.Add(obj);
                        });
                        return result;
                    }
                    // The exception carries only the status code, with no body, so the server's
                    // error text is not kept.
                    throw new RestResponseException(new RestResponse(response.StatusCode, false, null), null);
                },
#pragma warning restore
                null);
        }

        /// <summary>
        /// Gets LPR annotation fields' definitions.
        /// <para>
        /// Executes the QueryService with method GET and path LprAnnotationFieldsDefinitions.
        /// <para>Service description: Gets LPR annotation fields' definitions.</para>
        /// </para>
        /// </summary>
        /// <returns>Returns a list of objects that implement <see cref="IFieldObject"/></returns>
        /// <exception cref="ArgumentNullException">When either restRequest or responseHandler is null.</exception>
        /// <exception cref="RestRequestException">When there is a communication error while performing the request.</exception>
        /// <exception cref="RestResponseException">When the server sends back an error either due to malformed content or failure to comply with its contract.</exception>
        public async Task<List<IFieldObject>> GetLprAnnotationFieldsDefinitionsAsync()
        {
            // No cancellation token is passed, in the same way as the LPR accept-reasons query.
            return await ExecuteRequestTransactionAsync<List<IFieldObject>>(
                "LprAnnotationFieldsDefinitions",
                "GET",
                null,

#pragma warning disable
                async (response) =>
                {
                    // Only 200 is accepted; other statuses throw below.
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        // An empty list from the server yields an empty result list.
                        var content = response.GetList();
                        var result = new List<IFieldObject>();
                        content.ForEach(x =>
                        {
                            var obj = new FieldObject();
                            obj.LoadFields(x);
                            result.Add(obj);
                        });
                        return result;
                    }
                    // Only the status code survives into the exception.
                    throw new RestResponseException(new RestResponse(response.StatusCode, false, null), null);
                },
#pragma warning restore
                null);
        }

        /// <summary>
        /// Gets hotlist reject options.
        /// <para>
        /// Executes the QueryService with method GET and path LprHotlistRejectReasons.
        /// <para>Service description: Gets hotlist reject options.</para>
        /// </para>
        /// </summary>
        /// <returns>Returns a list of strings.</returns>
        /// <exception cref="ArgumentNullException">When either restRequest or responseHandler is null.</exception>
        /// <exception cref="RestRequestException">When there is a communication error while performing the request.</exception>
        /// <exception cref="RestResponseException">When the server sends back an error either due to malformed content or failure to comply with its contract.</exception>
        public async Task<List<string>> GetLprHotlistRejectReasonsAsync()
        {
            // No cancellation token is passed; the reply is read as a plain list of strings.
            return await ExecuteRequestTransactionAsync<List<string>>(
                "LprHotlistRejectReasons",
                "GET",
                null,

#pragma warning disable
                async (response) =>
                {
                    // Only 200 is accepted; other statuses throw below.
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        // The body must deserialize as a JSON array of strings.
                        return response.Get<List<string>>();
                    }
                    throw new RestResponseException(new RestResponse(response.StatusCode, false, null), null);
                },
#pragma warning restore
                null);
        }

        /// <summary>
        /// Gets overtime reject options.
        /// <para>
        /// Executes the QueryService with method GET and path LprOvertimeRejectReasons.
        /// <para>Service description: Gets overtime reject options.</para>
        /// </para>
        /// </summary>
        /// <returns>Returns a list of strings.</returns>
        /// <exception cref="ArgumentNullException">When either restRequest or responseHandler is null.</exception>
        /// <exception cref="RestRequestException">When there is a communication error while performing the request.</exception>
        /// <exception cref="RestResponseException">When the server sends back an error either due to malformed content or failure to comply with its contract.</exception>
        public async Task<List<string>> GetLprOvertimetRejectReasonsAsync()
        {
            // This method is the same as the hotlist query except for the endpoint name; it takes
            // no token and accepts only 200.
            return await ExecuteRequestTransactionAsync<List<string>>(
                "LprOvertimeRejectReasons",
                "GET",
                null,

#pragma warning disable
                async (response) =>
                {
                    // Non-200 replies fall through to the exception.
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        return response.Get<List<string>>();
                    }
                    throw new RestResponseException(new RestResponse(response.StatusCode, false, null), null);
                },
#pragma warning restore
                null);
        }

        /// <summary>
        /// Gets permit reject options.
        /// <para>
        /// Executes the QueryService with method GET and path LprPermitRejectReasons.
        /// <para>Service description: Gets permit reject options.</para>
        /// </para>
        /// </summary>
        /// <returns>Returns a list of strings.</returns>
        /// <exception cref="ArgumentNullException">When either restRequest or responseHandler is null.</exception>
        /// <exception cref="RestRequestException">When there is a communication error while performing the request.</exception>
        /// <exception cref="RestResponseException">When the server sends back an error either due to malformed content or failure to comply with its contract.</exception>
        public async Task<List<string>> GetLprPermitRejectReasonsAsync()
        {
            // This method also takes no token and accepts only 200; the body is read as a list of
            // strings.
            return await ExecuteRequestTransactionAsync<List<string>>(
                "LprPermitRejectReasons",
                "GET",
                null,

#pragma warning disable
                async (response) =>
                {
                    // Non-200 replies fall through to the exception.
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        return response.Get<List<string>>();
                    }
                    throw new RestResponseException(new RestResponse(response.StatusCode, false, null), null);
                },
#pragma warning restore
                null);
        }

        /// <summary>
        /// Gets the list of map providers.
        /// <para> 
        /// Relation description: Gets the list of map providers.
        /// </para>
        /// </summary>
        /// <returns>Returns an object that implements <see cref="IMapProvider"/></returns>
        [FieldValidFlags(536870912)]
        public async Task<ObservableCollection<IMapProvider>> GetMapProvidersAsync()
        {
            return await GetFieldObjectRelationAsync<MapProvider, IMapProvider>("MapProviders", "Id", true, false);
        }

        /// <summary>
        /// All security role and user entities members of the security role (queried with Attributes [Security], part of an Organization scope) that the current user has access to. This is required to populate the selections available in the security role editor.
        /// <para> 
        /// Relation description: All security role and user entities members of the security role (queried with Attributes [Security], part of an Organization scope) that the current user has access to. This is required to populate the selections available in the security role editor.
        /// </para>
        /// </summary>
        /// <returns>Returns an object that implements <see cref="IEntity"/></returns>
        [FieldValidFlags(524288)]
        public async Task<ObservableCollection<IEntity>> GetMembersAsync(IQueryFilter query = null)
        {
// A null query is passed through unchanged, so the relation is fetched without filtering.
return await GetGuidRelationAsync("Members", "Id", false, query);
        }

        /// <summary>
        /// Gets the retention periods settings.
        /// <para> 
        /// Relation description: Gets the retention periods settings.
        /// </para>
        /// </summary>
        /// <returns>Returns an object that implements <see cref="IRetentionPeriodConfig"/></returns>
        public async Task<IRetentionPeriodConfig> GetRetentionPeriodsAsync()
        {
            return await GetDataRelationAsync<RetentionPeriodConfig, IRetentionPeriodConfig>("RetentionPeriods", true);
        }

        /// <summary>
        /// Gets the root partitions.
        /// <para> 
        /// Relation description: Gets the root partitions.
        /// </para>
        /// </summary>
        /// <returns>Returns an object that implements <see cref="IEntity"/></returns>
        public async Task<ObservableCollection<IEntity>> GetRootPartitionsAsync(IQueryFilter query = null)
        {
// Like Members, a null query means no filter. The third argument differs from the Members call, so
// the two relations are not fetched the same way.
return await GetGuidRelationAsync("RootPartitions", "Id", true, query);
        }

        /// <summary>
        /// Receive activity trails from third party applications.
        /// <para>
        /// Executes the QueryService with RestEndpoint : SendActivityTrails, RestVerb : POST .
        /// <para>Service description: Receive activity trails from third party applications.</para>
        /// </para>
        /// </summary>
        /// <param name="value"></param>
        /// <param name="token"></param>
        /// <returns>Returns an object that implements <see cref="IRestResponse"/></returns>
        /// <exception cref="ArgumentNullException">When either restRequest or responseHandler is null.</exception>
        /// <exception cref="RestRequestException">When there is a communication error while performing the request.</exception>
        /// <exception cref="RestResponseException">When the server sends back an error either due to malformed content or failure to comply with its contract.</exception>
        public async Task<IRestResponse> SendActivityTrailsAsync(INewActivityTrail value, CancellationToken? token = null)
        {
            // Calling value.ToJson on a null value throws NullReferenceException before any
            // request is sent, so callers must pass an activity trail.
            return await ExecuteRequestTransactionAsync<IRestResponse>(
                "SendActivityTrails",
                "POST",
                value.ToJson(false),
#pragma warning disable
                async (response) =>
                {
                    // The raw response is returned with any status, so success has to be judged by
                    // the caller.
                    return response;
                },
#pragma warning restore
                token);
        }

        #endregion;


        #region Included Types

        /// <summary>
        /// <para>Asynchronous Field classes. </para>
        /// <para>Used for mapping the json sent to the endpoint <see cref="SendActivityTrailsAsync"/> .</para>
        /// </summary>
        #region ActivityTrailParameter

        /// <summary>
        /// This class alleviates the need to set field manually. It implements the <see cref="FieldObject"/> class and will initialize every fields of the <see cref="IActivityTrailParameter"/> interface to their default values.
        /// </summary>
        public class ActivityTrailParameter : FieldObject, IActivityTrailParameter
        {
            #region ActivityTrailParameterFields
            /// <summary>
            /// Gets or sets the parameter value.
            /// <para>Field description:</para> <value>Gets or sets the parameter value.</value>
            /// </summary>
            [Field("Value")] 
            public String Value 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets or sets the parameter format.
            /// <para>Field description:</para> <value>Gets or sets the parameter format.</value>
            /// </summary>
            [Field("KeepCurrentFormat")] 
            public Boolean KeepCurrentFormat 
            {
                get { return GetField<Boolean>(); }
                set { SetField(value); }
            }

            #endregion
            #region Initialization
            /// <summary>
            /// Used to initialize a new instance of the <see cref="IActivityTrailParameter"/> interface. Initialize all the fields to their default value.
            /// </summary>
            public override void InitializeAllFields()
            {
                // Every field is set explicitly, so a fresh parameter has an empty-string Value
                // rather than no Value at all.
                SetField("Value", "");
                SetField("KeepCurrentFormat", false);
            }
            #endregion
        }
        #endregion ActivityTrailParameter

        /// <summary>
        /// <para>Asynchronous Field classes. </para>
        /// <para>Used for mapping the json sent to the endpoint <see cref="SendActivityTrailsAsync"/> .</para>
        /// </summary>
        #region NewActivityTrail

        /// <summary>
        /// This class alleviates the need to set field manually. It implements the <see cref="FieldObject"/> class and will initialize every fields of the <see cref="INewActivityTrail"/> interface to their default values.
        /// </summary>
        public class NewActivityTrail : FieldObject, INewActivityTrail
        {
            #region NewActivityTrailFields
            /// <summary>
            /// Gets or sets the activity trail template ID.
            /// <para>Field description:</para> <value>Gets or sets the activity trail template ID.</value>
            /// </summary>
            [Field("TemplateId")] 
            public int TemplateId 
            {
                get { return GetField<int>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets or sets the activity type.
            /// <para>Field description:</para> <value>Gets or sets the activity type.</value>
            /// </summary>
            [Field("ActivityType")] 
            public Guid ActivityType 
            {
                get { return GetField<Guid>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets or sets the user responsible for the activity.
            /// <para>Field description:</para> <value>Gets or sets the user responsible for the activity.</value>
            /// </summary>
            [Field("Initiator")] 
            public Guid Initiator 
            {
                get { return GetField<Guid>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets or sets the Security Center entity impacted by the activity.
            /// <para>Field description:</para> <value>Gets or sets the Security Center entity impacted by the activity.</value>
            /// </summary>
            [Field("ImpactedEntity")] 
            public Guid ImpactedEntity 
            {
                get { return GetField<Guid>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets or sets the source computer name.
            /// <para>Field description:</para> <value>Gets or sets the source computer name.</value>
            /// </summary>
            [Field("MachineName")] 
            public String MachineName 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets or sets the source application type.
            /// <para>Field description:</para> <value>Gets or sets the source application type.</value>
            /// </summary>
            [Field("AppType")] 
            public String AppType 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Additional parameters for this activity trail.
            /// <para>Field description:</para> <value>Additional parameters for this activity trail.</value>
            /// </summary>
            [Field("Parameters")] 
            public IList<IActivityTrailParameter> Parameters 
            {
                get { return GetFieldObjectArray<ActivityTrailParameter, IActivityTrailParameter>(); }
                set { SetFieldArray(value); }
            }

            /// <summary>
            /// Gets or sets the source application version.
            /// <para>Field description:</para> <value>Gets or sets the source application version.</value>
            /// </summary>
            [Field("AppVersion")] 
            public String AppVersion 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            #endregion
            #region Initialization
            /// <summary>
            /// Used to initialize a new instance of the <see cref="INewActivityTrail"/> interface. Initialize all the fields to their default value.
            /// </summary>
            public override void InitializeAllFields()
            {
                // The template ID and the three Guids start at zero and Guid.Empty; the caller
                // must set real values before sending.
                SetField("TemplateId", 0);
                SetField("ActivityType", Guid.Empty);
                SetField("Initiator", Guid.Empty);
                SetField("ImpactedEntity", Guid.Empty);
                SetField("MachineName", "");
                SetField("AppType", "");
                // Parameters starts as an empty list rather than absent, so callers can add to it
                // without creating one first.
                SetFieldArray<IActivityTrailParameter>("Parameters", new List<IActivityTrailParameter>());
                SetField("AppVersion", "");
            }
            #endregion
        }
        #endregion NewActivityTrail

        /// <summary>
        /// <para>Asynchronous Field classes. </para>
        /// <para>Used for mapping the returned json from the endpoint <see cref="GetRetentionPeriodsAsync"/> .</para>
        /// </summary>
        #region RetentionPeriodConfig

        /// <summary>
        /// This class alleviates the need to set field manually. It implements the <see cref="FieldObject"/> class and will initialize every fields of the <see cref="IRetentionPeriodConfig"/> interface to their default values.
        /// </summary>
        public class RetentionPeriodConfig : FieldObject, IRetentionPeriodConfig
        {
            #region RetentionPeriodConfigFields
            /// <summary>
            /// Gets or sets a value indicating whether to preserve incidents indefinitely.
            /// <para>Field description:</para> <value>Gets or sets a value indicating whether to preserve incidents indefinitely.</value>
            /// </summary>
            [Field("InfiniteIncidentRetention")] 
            public Boolean InfiniteIncidentRetention 
            {
                get { return GetField<Boolean>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the history of security incidents.
            /// <para>Field description:</para> <value>Gets the history of security incidents.</value>
            /// </summary>
            [Field("IncidentRetention")] 
            public int IncidentRetention 
            {
                get { return GetField<int>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets or sets a value that indicates whether to keep audit trails indefinitely.
            /// <para>Field description:</para> <value>Gets or sets a value that indicates whether to keep audit trails indefinitely.</value>
            /// </summary>
            [Field("InfiniteAuditTrailRetention")] 
            public Boolean InfiniteAuditTrailRetention 
            {
                get { return GetField<Boolean>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets or sets the audit trail history to retain.
            /// <para>Field description:</para> <value>Gets or sets the audit trail history to retain.</value>
            /// </summary>
            [Field("AuditTrailRetention")] 
            public int AuditTrailRetention 
            {
                get { return GetField<int>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets or sets a value that indicates whether to keep archived alarms indefinitely.
            /// <para>Field description:</para> <value>Gets or sets a value that indicates whether to keep archived alarms indefinitely.</value>
            /// </summary>
            [Field("InfiniteArchivedAlarmRetention")] 
            public Boolean InfiniteArchivedAlarmRetention 
            {
                get { return GetField<Boolean>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets or sets the history of archived alarms to retain.
            /// <para>Field description:</para> <value>Gets or sets the history of archived alarms to retain.</value>
            /// </summary>
            [Field("ArchivedAlarmRetention")] 
            public int ArchivedAlarmRetention 
            {
                get { return GetField<int>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets or sets a value that indicates whether to enable audit trail logging on attachments and channels.
            /// <para>Field description:</para> <value>Gets or sets a value that indicates whether to enable audit trail logging on attachments and channels.</value>
            /// </summary>
            [Field("EnableAudiTrailLogging")] 
            public Boolean EnableAudiTrailLogging 
            {
                get { return GetField<Boolean>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets or sets a value indicating whether to make Alert attachments always available for customer service representatives.
            /// <para>Field description:</para> <value>Gets or sets a value indicating whether to make Alert attachments always available for customer service representatives.</value>
            /// </summary>
            [Field("AlertClientRetention")] 
            public Boolean AlertClientRetention 
            {
                get { return GetField<Boolean>(); }
                set { SetField(value); }
            }

            #endregion
            #region Initialization
            /// <summary>
            /// Used to initialize a new instance of the <see cref="IRetentionPeriodConfig"/> interface. Initialize all the fields to their default value.
            /// </summary>
            public override void InitializeAllFields()
            {
                // Each retention value starts at 0 with its matching "infinite" flag set to false.
                SetField("InfiniteIncidentRetention", false);
                SetField("IncidentRetention", 0);
                SetField("InfiniteAuditTrailRetention", false);
                SetField("AuditTrailRetention", 0);
                SetField("InfiniteArchivedAlarmRetention", false);
                SetField("ArchivedAlarmRetention", 0);
                SetField("EnableAudiTrailLogging", false);
                SetField("AlertClientRetention", false);
            }
            #endregion
        }
        #endregion RetentionPeriodConfig

        /// <summary>
        /// <para>Asynchronous Field classes. </para>
        /// <para>Used for mapping the returned json from the endpoint <see cref="GetMapProvidersAsync"/> .</para>
        /// </summary>
        #region MapServer

        /// <summary>
        /// This class alleviates the need to set field manually. It implements the <see cref="FieldObject"/> class and will initialize every fields of the <see cref="IMapServer"/> interface to their default values.
        /// </summary>
        public class MapServer : FieldObject, IMapServer
        {
            #region MapServerFields
            /// <summary>
            /// Gets or sets the map server name.
            /// <para>Field description:</para> <value>Gets or sets the map server name.</value>
            /// </summary>
            [Field("Name")] 
            public String Name 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets or sets the map server URL.
            /// <para>Field description:</para> <value>Gets or sets the map server URL.</value>
            /// </summary>
            [Field("ServerUrl")] 
            public String ServerUrl 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets or sets the username credential.
            /// <para>Field description:</para> <value>Gets or sets the username credential.</value>
            /// </summary>
            [Field("Username")] 
            public String Username 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets or sets the unique identifier of the map server.
            /// <para>Field description:</para> <value>Gets or sets the unique identifier of the map server.</value>
            /// </summary>
            [Field("UniqueId")] 
            public Guid UniqueId 
            {
                get { return GetField<Guid>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets or sets the password credential.
            /// <para>Field description:</para> <value>Gets or sets the password credential.</value>
            /// </summary>
            [Field("Password")] 
            public String Password 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets or sets whether to use the login credentials.
            /// <para>Field description:</para> <value>Gets or sets whether to use the login credentials.</value>
            /// </summary>
            [Field("UseAuthentication")] 
            public Boolean UseAuthentication 
            {
                get { return GetField<Boolean>(); }
                set { SetField(value); }
            }

            #endregion
            #region Initialization
            /// <summary>
            /// Used to initialize a new instance of the <see cref="IMapServer"/> interface. Initialize all the fields to their default value.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetField("Name", "");
                SetField("ServerUrl", "");
                SetField("Username", "");
                // A new map server starts with Guid.Empty as its identifier.
                SetField("UniqueId", Guid.Empty);
                SetField("Password", "");
                SetField("UseAuthentication", false);
            }
            #endregion
        }
        #endregion MapServer

        #region MapProvider

        /// <summary>
        /// This class alleviates the need to set field manually. It implements the <see cref="FieldObject"/> class and will initialize every fields of the <see cref="IMapProvider"/> interface to their default values.
        /// </summary>
        public class MapProvider : FieldObject, IMapProvider
        {
            #region MapProviderFields
            /// <summary>
            /// Gets the display name of the integration.
            /// <para>Field description:</para> <value>Gets the display name of the integration.</value>
            /// </summary>
            [Field("Name")] 
            public String Name 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the integration type.
            /// <para>Field description:</para> <value>Gets the integration type.</value>
            /// </summary>
            [Field("Type")] 
            public Guid Type 
            {
                get { return GetField<Guid>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the license key.
            /// <para>Field description:</para> <value>Gets the license key.</value>
            /// </summary>
            [Field("LicenseKey")] 
            public String LicenseKey 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets a value indicating whether the map provider supports license.
            /// <para>Field description:</para> <value>Gets a value indicating whether the map provider supports license.</value>
            /// </summary>
            [Field("SupportLicense")] 
            public Boolean SupportLicense 
            {
                get { return GetField<Boolean>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets a value that indicates whether the latitude and the longitude coordinates are inverted.
            /// <para>Field description:</para> <value>Gets a value that indicates whether the latitude and the longitude coordinates are inverted.</value>
            /// </summary>
            [Field("InvertCoordinates")] 
            public Boolean InvertCoordinates 
            {
                get { return GetField<Boolean>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets a value indicating whether the provider is a custom one.
            /// <para>Field description:</para> <value>Gets a value indicating whether the provider is a custom one.</value>
            /// </summary>
            [Field("IsCustom")] 
            public Boolean IsCustom 
            {
                get { return GetField<Boolean>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets a value that indicates whether the default map provider.
            /// <para>Field description:</para> <value>Gets a value that indicates whether the default map provider.</value>
            /// </summary>
            [Field("IsDefault")] 
            public Boolean IsDefault 
            {
                get { return GetField<Boolean>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the maximum zoom level.
            /// <para>Field description:</para> <value>Gets the maximum zoom level.</value>
            /// </summary>
            [Field("MaxZoom")] 
            public int MaxZoom 
            {
                get { return GetField<int>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the projection type of the map.
            /// <para>Field description:</para> <value>Gets the projection type of the map.</value>
            /// </summary>
            [Field("Projection")] 
            public String Projection 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the provider ID.
            /// <para>Field description:</para> <value>Gets the provider ID.</value>
            /// </summary>
            [Field("ProviderId")] 
            public Guid ProviderId 
            {
                get { return GetField<Guid>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the url that the third party provider uses to provide the tiles.
            /// <para>Field description:</para> <value>Gets the url that the third party provider uses to provide the tiles.</value>
            /// </summary>
            [Field("UrlAddress")] 
            public String UrlAddress 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the url format that the third party provider uses to provide the tiles.
            /// <para>Field description:</para> <value>Gets the url format that the third party provider uses to provide the tiles.</value>
            /// </summary>
            [Field("UrlFormat")] 
            public String UrlFormat 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets a value that indicates whether powerful or custom map server must be served through HTTPS.
            /// <para>Field description:</para> <value>Gets a value that indicates whether powerful or custom map server must be served through HTTPS.</value>
            /// </summary>
            [Field("UseAuthentication")] 
            public Boolean UseAuthentication 
            {
                get { return GetField<Boolean>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the username to connect to the third party provider.
            /// <para>Field description:</para> <value>Gets the username to connect to the third party provider.</value>
            /// </summary>
            [Field("Username")] 
            public String Username 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the password to connect to the third party provider.
            /// <para>Field description:</para> <value>Gets the password to connect to the third party provider.</value>
            /// </summary>
            [Field("Password")] 
            public String Password 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Security Center map servers.
            /// <para>Field description:</para> <value>Security Center map servers.</value>
            /// </summary>
            [Field("MapServers")] 
            public IList<IMapServer> MapServers 
            {
                get { return GetFieldObjectArray<MapServer, IMapServer>(); }
                set { SetFieldArray(value); }
            }

            /// <summary>
            /// Gets the third party provider mapping type.
            /// <para>Field description:</para> <value>Gets the third party provider mapping type.</value>
            /// </summary>
            [Field("MappingType")] 
            public String MappingType 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            #endregion
            #region Initialization
            /// <summary>
            /// Used to initialize a new instance of the <see cref="IMapProvider"/> interface. Initialize all the fields to their default value.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetField("Name", "");
                SetField("Type", Guid.Empty);
                SetField("LicenseKey", "");
                SetField("SupportLicense", false);
                SetField("InvertCoordinates", false);
                SetField("IsCustom", false);
                SetField("IsDefault", false);
                SetField("MaxZoom", 0);
                SetField("Projection", "");
                SetField("ProviderId", Guid.Empty);
                SetField("UrlAddress", "");
                SetField("UrlFormat", "");
                SetField("UseAuthentication", false);
                SetField("Username", "");
                SetField("Password", "");
                // MapServers starts as an empty list, so a new provider has no servers until some
                // are added.
                SetFieldArray("MapServers", new List<IMapServer>());
                SetField("MappingType", "");
            }
            #endregion
        }
        #endregion MapProvider

        #region LicenseUsage

        /// <summary>
        /// This class alleviates the need to set field manually. It implements the <see cref="FieldObject"/> class and will initialize every fields of the <see cref="ILicenseUsage"/> interface to their default values.
        /// </summary>
        public class LicenseUsage : FieldObject, ILicenseUsage
        {
            #region LicenseUsageFields
            /// <summary>
            /// Gets the license ID.
            /// <para>Field description:</para> <value>Gets the license ID.</value>
            /// </summary>
            [Field("Id")] 
            public String Id 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the license description.
            /// <para>Field description:</para> <value>Gets the license description.</value>
            /// </summary>
            [Field("Description")] 
            public String Description 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the license type.
            /// <para>Field description:</para> <value>Gets the license type.</value>
            /// </summary>
            [Field("Type")] 
            public String Type 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the license value (number of entities).
            /// <para>Field description:</para> <value>Gets the license value (number of entities).</value>
            /// </summary>
            [Field("Value")] 
            public String Value 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the current usage.
            /// <para>Field description:</para> <value>Gets the current usage.</value>
            /// </summary>
            [Field("Current")] 
            public int Current 
            {
                get { return GetField<int>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the maximum value of usage.
            /// <para>Field description:</para> <value>Gets the maximum value of usage.</value>
            /// </summary>
            [Field("Max")] 
            public int Max 
            {
                get { return GetField<int>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets a value indicating whether this instance is active.
            /// <para>Field description:</para> <value>Gets a value indicating whether this instance is active.</value>
            /// </summary>
            [Field("Active")] 
            public Boolean Active 
            {
                get { return GetField<Boolean>(); }
                set { SetField(value); }
            }

            #endregion
            #region Initialization
            /// <summary>
            /// Used to initialize a new instance of the <see cref="ILicenseUsage"/> interface. Initialize all the fields to their default value.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetField("Id", "");
                SetField("Description", "");
                SetField("Type", "");
                SetField("Value", "");
                SetField("Current", 0);
                SetField("Max", 0);
                SetField("Active", false);
            }
            #endregion
        }
        #endregion LicenseUsage

        #region EventMetadata

        /// <summary>
        /// This class alleviates the need to set field manually. It implements the <see cref="FieldObject"/> class and will initialize every fields of the <see cref="IEventMetadata"/> interface to their default values.
        /// </summary>
        public class EventMetadata : FieldObject, IEventMetadata
        {
            #region EventMetadataFields
            /// <summary>
            /// Gets the color name.
            /// <para>Field description:</para> <value>Gets the color name.</value>
            /// </summary>
            [Field("Color")] 
            public String Color 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the event type.
            /// <para>Field description:</para> <value>Gets the event type.</value>
            /// </summary>
            [Field("EventType")] 
            public String EventType 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the event subtype.
            /// <para>Field description:</para> <value>Gets the event subtype.</value>
            /// </summary>
            [Field("EventSubType")] 
            public int EventSubType 
            {
                get { return GetField<int>(); }
                set { SetField(value); }
            }

            #endregion
            #region Initialization
            /// <summary>
            /// Used to initialize a new instance of the <see cref="IEventMetadata"/> interface. Initialize all the fields to their default value.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetField("Color", "");
                SetField("EventType", "");
                SetField("EventSubType", 0);
            }
            #endregion
        }
        #endregion EventMetadata

        #region Event2Action

        /// <summary>
        /// This class alleviates the need to set field manually. It implements the <see cref="FieldObject"/> class and will initialize every fields of the <see cref="IEvent2Action"/> interface to their default values.
        /// </summary>
        public class Event2Action : FieldObject, IEvent2Action
        {
            #region Event2ActionFields
            /// <summary>
            /// Gets the ID of the event to action.
            /// <para>Field description:</para> <value>Gets the ID of the event to action.</value>
            /// </summary>
            [Field("Id")] 
            public int Id 
            {
                get { return GetField<int>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets a value indicating whether this instance is enabled.
            /// <para>Field description:</para> <value>Gets a value indicating whether this instance is enabled.</value>
            /// </summary>
            [Field("IsEnabled")] 
            public Boolean IsEnabled 
            {
                get { return GetField<Boolean>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the action payload.
            /// <para>Field description:</para> <value>Gets the action payload.</value>
            /// </summary>
            [Field("ActionPayload")] 
            public String ActionPayload 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the action type.
            /// <para>Field description:</para> <value>Gets the action type.</value>
            /// </summary>
            [Field("ActionType")] 
            public String ActionType 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the event type.
            /// <para>Field description:</para> <value>Gets the event type.</value>
            /// </summary>
            [Field("EventType")] 
            public String EventType 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the custom event ID.
            /// <para>Field description:</para> <value>Gets the custom event ID.</value>
            /// </summary>
            [Field("CustomEventId")] 
            public int CustomEventId 
            {
                get { return GetField<int>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the event source entity.
            /// <para>Field description:</para> <value>Gets the event source entity.</value>
            /// </summary>
            [Field("SourceEntity")] 
            public Guid SourceEntity 
            {
                get { return GetField<Guid>(); }
                set { SetField(value); }
            }

            #endregion
            #region Initialization
            /// <summary>
            /// Used to initialize a new instance of the <see cref="IEvent2Action"/> interface. Initialize all the fields to their default value.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetField("Id", 0);
                SetField("IsEnabled", false);
                SetField("ActionPayload", "");
                SetField("ActionType", "");
                SetField("EventType", "");
                SetField("CustomEventId", 0);
                SetField("SourceEntity", Guid.Empty);
            }
            #endregion
        }
        #endregion Event2Action

        #region DynamicEncryptionConfiguration

        /// <summary>
        /// This class alleviates the need to set field manually. It implements the <see cref="FieldObject"/> class and will initialize every fields of the <see cref="IDynamicEncryptionConfiguration"/> interface to their default values.
        /// </summary>
        public class DynamicEncryptionConfiguration : FieldObject, IDynamicEncryptionConfiguration
        {
            #region DynamicEncryptionConfigurationFields
            /// <summary>
            /// Gets a value indicating whether the dynamic encryption is currently enabled.
            /// <para>Field description:</para> <value>Gets a value indicating whether the dynamic encryption is currently enabled.</value>
            /// </summary>
            [Field("DynamicEncryptionEnabled")] 
            public Boolean DynamicEncryptionEnabled 
            {
                get { return GetField<Boolean>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets a value indicating whether the key rotation is enabled.
            /// <para>Field description:</para> <value>Gets a value indicating whether the key rotation is enabled.</value>
            /// </summary>
            [Field("KeyRotationEnabled")] 
            public Boolean KeyRotationEnabled 
            {
                get { return GetField<Boolean>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the key rotation period.
            /// <para>Field description:</para> <value>Gets the key rotation period.</value>
            /// </summary>
            [Field("KeyRotationPeriod")] 
            public int KeyRotationPeriod 
            {
                get { return GetField<int>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the dynamic encryption mode.
            /// <para>Field description:</para> <value>Gets the dynamic encryption mode.</value>
            /// </summary>
            [Field("DynamicEncryptionMode")] 
            public String DynamicEncryptionMode 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            #endregion
            #region Initialization
            /// <summary>
            /// Used to initialize a new instance of the <see cref="IDynamicEncryptionConfiguration"/> interface. Initialize all the fields to their default value.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetField("DynamicEncryptionEnabled", false);
                SetField("KeyRotationEnabled", false);
                SetField("KeyRotationPeriod", 0);
                SetField("DynamicEncryptionMode", "");
            }
            #endregion
        }
        #endregion DynamicEncryptionConfiguration

        #region CustomFieldConfig

        /// <summary>
        /// This class alleviates the need to set field manually. It implements the <see cref="FieldObject"/> class and will initialize every fields of the <see cref="ICustomFieldConfig"/> interface to their default values.
        /// </summary>
        public class CustomFieldConfig : FieldObject, ICustomFieldConfig
        {
            #region CustomFieldConfigFields
            /// <summary>
            /// Gets the list of entity type that the custom field supports.
            /// <para>Field description:</para> <value>Gets the list of entity type that the custom field supports.</value>
            /// </summary>
            [Field("EntityType")] 
            public String EntityType 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the friendly name.
            /// <para>Field description:</para> <value>Gets the friendly name.</value>
            /// </summary>
            [Field("Name")] 
            public String Name 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the default value.
            /// <para>Field description:</para> <value>Gets the default value.</value>
            /// </summary>
            [Field("DefaultValue")] 
            public String DefaultValue 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the group name.
            /// <para>Field description:</para> <value>Gets the group name.</value>
            /// </summary>
            [Field("GroupName")] 
            public String GroupName 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the indicates that a group's priority to display on Config Tool.
            /// <para>Field description:</para> <value>Gets the indicates that a group's priority to display on Config Tool.</value>
            /// </summary>
            [Field("GroupPriority")] 
            public int GroupPriority 
            {
                get { return GetField<int>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the unique identifier.
            /// <para>Field description:</para> <value>Gets the unique identifier.</value>
            /// </summary>
            [Field("Id")] 
            public Guid Id 
            {
                get { return GetField<Guid>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets a value indicating if the custom field should be hidden.
            /// <para>Field description:</para> <value>Gets a value indicating if the custom field should be hidden.</value>
            /// </summary>
            [Field("Mandatory")] 
            public Boolean Mandatory 
            {
                get { return GetField<Boolean>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets a value indicating whether the value needs to be unique for the entity type.
            /// <para>Field description:</para> <value>Gets a value indicating whether the value needs to be unique for the entity type.</value>
            /// </summary>
            [Field("Unique")] 
            public Boolean Unique 
            {
                get { return GetField<Boolean>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets a value indicating whether the should be visible in reports.
            /// <para>Field description:</para> <value>Gets a value indicating whether the should be visible in reports.</value>
            /// </summary>
            [Field("ShowInReports")] 
            public Boolean ShowInReports 
            {
                get { return GetField<Boolean>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the value type.
            /// <para>Field description:</para> <value>Gets the value type.</value>
            /// </summary>
            [Field("ValueType")] 
            public String ValueType 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the unique identifier of the owner.
            /// <para>Field description:</para> <value>Gets the unique identifier of the owner.</value>
            /// </summary>
            [Field("Owner")] 
            public Guid Owner 
            {
                get { return GetField<Guid>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets a value indicating whether the data is read-only.
            /// <para>Field description:</para> <value>Gets a value indicating whether the data is read-only.</value>
            /// </summary>
            [Field("IsReadOnly")] 
            public Boolean IsReadOnly 
            {
                get { return GetField<Boolean>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the custom data types.
            /// <para>Field description:</para> <value>Gets the custom data types.</value>
            /// </summary>
            [Field("CustomDataTypes")] 
            public int CustomDataTypes 
            {
                get { return GetField<int>(); }
                set { SetField(value); }
            }

            #endregion
            #region Initialization
            /// <summary>
            /// Used to initialize a new instance of the <see cref="ICustomFieldConfig"/> interface. Initialize all the fields to their default value.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetField("EntityType", "");
                SetField("Name", "");
                SetField("DefaultValue", "");
                SetField("GroupName", "");
                SetField("GroupPriority", 0);
                SetField("Id", Guid.Empty);
                SetField("Mandatory", false);
                SetField("Unique", false);
                SetField("ShowInReports", false);
                SetField("ValueType", "");
                SetField("Owner", Guid.Empty);
                SetField("IsReadOnly", false);
                SetField("CustomDataTypes", 0);
            }
            #endregion
        }
        #endregion CustomFieldConfig

        #region CustomEvent

        /// <summary>
        /// This class alleviates the need to set field manually. It implements the <see cref="FieldObject"/> class and will initialize every fields of the <see cref="ICustomEvent"/> interface to their default values.
        /// </summary>
        public class CustomEvent : FieldObject, ICustomEvent
        {
            #region CustomEventFields
            /// <summary>
            /// Gets the unique identifier.
            /// <para>Field description:</para> <value>Gets the unique identifier.</value>
            /// </summary>
            [Field("Id")] 
            public int Id 
            {
                get { return GetField<int>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the custom event name.
            /// <para>Field description:</para> <value>Gets the custom event name.</value>
            /// </summary>
            [Field("Name")] 
            public String Name 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the user that can trigger the event.
            /// <para>Field description:</para> <value>Gets the user that can trigger the event.</value>
            /// </summary>
            [Field("Role")] 
            public Guid Role 
            {
                get { return GetField<Guid>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the user subtype.
            /// <para>Field description:</para> <value>Gets the user subtype.</value>
            /// </summary>
            [Field("RoleSubType")] 
            public Guid RoleSubType 
            {
                get { return GetField<Guid>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the entity type that support the custom event.
            /// <para>Field description:</para> <value>Gets the entity type that support the custom event.</value>
            /// </summary>
            [Field("SupportedEntityType")] 
            public String SupportedEntityType 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            #endregion
            #region Initialization
            /// <summary>
            /// Used to initialize a new instance of the <see cref="ICustomEvent"/> interface. Initialize all the fields to their default value.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetField("Id", 0);
                SetField("Name", "");
                SetField("Role", Guid.Empty);
                SetField("RoleSubType", Guid.Empty);
                SetField("SupportedEntityType", "");
            }
            #endregion
        }
        #endregion CustomEvent

        #region CustomFieldTypeDescriptor

        /// <summary>
        /// This class alleviates the need to set field manually. It implements the <see cref="FieldObject"/> class and will initialize every fields of the <see cref="ICustomFieldTypeDescriptor"/> interface to their default values.
        /// </summary>
        public class CustomFieldTypeDescriptor : FieldObject, ICustomFieldTypeDescriptor
        {
            #region CustomFieldTypeDescriptorFields
            /// <summary>
            /// Gets the descriptor ID.
            /// <para>Field description:</para> <value>Gets the descriptor ID.</value>
            /// </summary>
            [Field("Id")] 
            public Nullable<int> Id 
            {
                // A missing Id reads back as null rather than 0, because the getter requests a
                // nullable int.
                get { return GetField<Nullable<int>>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the data type friendly name.
            /// <para>Field description:</para> <value>Gets the data type friendly name.</value>
            /// </summary>
            [Field("Name")] 
            public String Name 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the data type description.
            /// <para>Field description:</para> <value>Gets the data type description.</value>
            /// </summary>
            [Field("Description")] 
            public String Description 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the data type.
            /// <para>Field description:</para> <value>Gets the data type.</value>
            /// </summary>
            [Field("DataType")] 
            public String DataType 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the field value (if it's an enumeration).
            /// <para>Field description:</para> <value>Gets the field value (if it's an enumeration).</value>
            /// </summary>
            [Field("Values")] 
            public IList<string> Values 
            {
                get { return GetFieldArray<string>(); }
                set { SetFieldArray(value); }
            }

            #endregion
            #region Initialization
            /// <summary>
            /// Used to initialize a new instance of the <see cref="ICustomFieldTypeDescriptor"/> interface. Initialize all the fields to their default value.
            /// </summary>
            public override void InitializeAllFields()
            {
                // Id is nullable, but a new descriptor starts at 0 rather than null.
                SetField("Id", 0);
                SetField("Name", "");
                SetField("Description", "");
                SetField("DataType", "");
                // Values starts as an empty list rather than absent.
                SetFieldArray("Values", new List<string>());
            }
            #endregion
        }
        #endregion CustomFieldTypeDescriptor

        #region ComponentPackage

        /// <summary>
        /// This class alleviates the need to set field manually. It implements the <see cref="FieldObject"/> class and will initialize every fields of the <see cref="IComponentPackage"/> interface to their default values.
        /// </summary>
        public class ComponentPackage : FieldObject, IComponentPackage
        {
            #region ComponentPackageFields
            /// <summary>
            /// Gets the unique identifier of the package.
            /// <para>Field description:</para> <value>Gets the unique identifier of the package.</value>
            /// </summary>
            [Field("Id")] 
            public Guid Id 
            {
                get { return GetField<Guid>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the name of the package.
            /// <para>Field description:</para> <value>Gets the name of the package.</value>
            /// </summary>
            [Field("Name")] 
            public String Name 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the version of the package.
            /// <para>Field description:</para> <value>Gets the version of the package.</value>
            /// </summary>
            [Field("Version")] 
            public String Version 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the hash of the package.
            /// <para>Field description:</para> <value>Gets the hash of the package.</value>
            /// </summary>
            [Field("Hash")] 
            public String Hash 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the hash type of the package.
            /// <para>Field description:</para> <value>Gets the hash type of the package.</value>
            /// </summary>
            [Field("HashType")] 
            public String HashType 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the value indicates whether the package is mandatory to install.
            /// <para>Field description:</para> <value>Gets the value indicates whether the package is mandatory to install.</value>
            /// </summary>
            [Field("IsMandatory")] 
            public Boolean IsMandatory 
            {
                get { return GetField<Boolean>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the deadline to install package.
            /// <para>Field description:</para> <value>Gets the deadline to install package.</value>
            /// </summary>
            [Field("InstallBefore")] 
            public Nullable<DateTime> InstallBefore 
            {
                // InstallBefore is nullable, so a package with no deadline can read back as null.
                get { return GetField<Nullable<DateTime>>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the value that determines whether the admin privilege is required to install this package.
            /// <para>Field description:</para> <value>Gets the value that determines whether the admin privilege is required to install this package.</value>
            /// </summary>
            [Field("IsAdminRequired")] 
            public Boolean IsAdminRequired 
            {
                get { return GetField<Boolean>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the download URL.
            /// <para>Field description:</para> <value>Gets the download URL.</value>
            /// </summary>
            [Field("DownloadUrl")] 
            public String DownloadUrl 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the release notes URL.
            /// <para>Field description:</para> <value>Gets the release notes URL.</value>
            /// </summary>
            [Field("ReleaseNotesUrl")] 
            public String ReleaseNotesUrl 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the release date.
            /// <para>Field description:</para> <value>Gets the release date.</value>
            /// </summary>
            [Field("ReleaseDate")] 
            public DateTime ReleaseDate 
            {
                get { return GetField<DateTime>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the size.
            /// <para>Field description:</para> <value>Gets the size.</value>
            /// </summary>
            [Field("Size")] 
            public UInt64 Size 
            {
                // Size is unsigned 64-bit, so it cannot hold negative values.
                get { return GetField<UInt64>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets a list of dependencies for the current patch.
            /// <para>Field description:</para> <value>Gets a list of dependencies for the current patch.</value>
            /// </summary>
            [Field("Dependencies")] 
            public IList<IComponentPackage> Dependencies 
            {
                // Dependencies holds packages of this same type, so a package tree can be nested
                // to any depth.
                get { return GetFieldObjectArray<ComponentPackage, IComponentPackage>(); }
                set { SetFieldArray(value); }
            }

            /// <summary>
            /// Gets the additional data.
            /// <para>Field description:</para> <value>Gets the additional data.</value>
            /// </summary>
            [Field("AdditionalData")] 
            public String AdditionalData 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            #endregion
            #region Initialization
            /// <summary>
            /// Used to initialize a new instance of the <see cref="IComponentPackage"/> interface. Initialize all the fields to their default value.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetField("Id", Guid.Empty);
                SetField("Name", "");
                SetField("Version", "");
                SetField("Hash", "");
                SetField("HashType", "");
                SetField("IsMandatory", false);
                SetField("InstallBefore", DateTime.MinValue);
                SetField("IsAdminRequired", false);
                SetField("DownloadUrl", "");
                SetField("ReleaseNotesUrl", "");
                SetField("ReleaseDate", DateTime.MinValue);
                SetField("Size", null);
                SetFieldArray("Dependencies", new List<IComponentPackage>());
                SetField("AdditionalData", "");
            }
            #endregion
        }
        #endregion ComponentPackage

        #region ParityCheck

        /// <summary>
        /// This class alleviates the need to set field manually. It implements the <see cref="FieldObject"/> class and will initialize every fields of the <see cref="IParityCheck"/> interface to their default values.
        /// </summary>
        public class ParityCheck : FieldObject, IParityCheck
        {
            #region ParityCheckFields
            /// <summary>
            /// Gets the parity check priority.
            /// <para>Field description:</para> <value>Gets the parity check priority.</value>
            /// </summary>
            [Field("Priority")] 
            public int Priority 
            {
                get { return GetField<int>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the mask.
            /// <para>Field description:</para> <value>Gets the mask.</value>
            /// </summary>
            [Field("Mask")] 
            public String Mask 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the parity position.
            /// <para>Field description:</para> <value>Gets the parity position.</value>
            /// </summary>
            [Field("ParityPosition")] 
            public int ParityPosition 
            {
                get { return GetField<int>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the parity type.
            /// <para>Field description:</para> <value>Gets the parity type.</value>
            /// </summary>
            [Field("ParityType")] 
            public String ParityType 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            #endregion
            #region Initialization
            /// <summary>
            /// Used to initialize a new instance of the <see cref="IParityCheck"/> interface. Initialize all the fields to their default value.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetField("Priority", 0);
                SetField("Mask", "");
                SetField("ParityPosition", 0);
                SetField("ParityType", "");
            }
            #endregion
        }
        #endregion ParityCheck

        #region FormatFieldDefinition

        /// <summary>
        /// This class alleviates the need to set field manually. It implements the <see cref="FieldObject"/> class and will initialize every fields of the <see cref="IFormatFieldDefinition"/> interface to their default values.
        /// </summary>
        public class FormatFieldDefinition : FieldObject, IFormatFieldDefinition
        {
            #region FormatFieldDefinitionFields
            /// <summary>
            /// Gets the format field order.
            /// <para>Field description:</para> <value>Gets the format field order.</value>
            /// </summary>
            [Field("Order")] 
            public int Order 
            {
                get { return GetField<int>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets a value indicating whether format option value can be fixed.
            /// <para>Field description:</para> <value>Gets a value indicating whether format option value can be fixed.</value>
            /// </summary>
            [Field("Fixed")] 
            public Boolean Fixed 
            {
                get { return GetField<Boolean>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the format field name.
            /// <para>Field description:</para> <value>Gets the format field name.</value>
            /// </summary>
            [Field("Name")] 
            public String Name 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the format field representation.
            /// <para>Field description:</para> <value>Gets the format field representation.</value>
            /// </summary>
            [Field("Representation")] 
            public String Representation 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the format field value.
            /// <para>Field description:</para> <value>Gets the format field value.</value>
            /// </summary>
            [Field("Value")] 
            public String Value 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the format field minimum range.
            /// <para>Field description:</para> <value>Gets the format field minimum range.</value>
            /// </summary>
            [Field("MinRange")] 
            public String MinRange 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the format field maximum range.
            /// <para>Field description:</para> <value>Gets the format field maximum range.</value>
            /// </summary>
            [Field("MaxRange")] 
            public String MaxRange 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets a value indicating whether range of values is allowed.
            /// <para>Field description:</para> <value>Gets a value indicating whether range of values is allowed.</value>
            /// </summary>
            [Field("AcceptsRange")] 
            public Boolean AcceptsRange 
            {
                get { return GetField<Boolean>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets format field specific. Format dependant.
            /// <para>Field description:</para> <value>Gets format field specific. Format dependant.</value>
            /// </summary>
            [Field("Specific")] 
            public IFieldObject Specific 
            {
                get { return GetFieldObject<FieldObject, IFieldObject>(); }
                set { SetFieldObject(value); } 
            }

            #endregion
            #region Initialization
            /// <summary>
            /// Used to initialize a new instance of the <see cref="IFormatFieldDefinition"/> interface. Initialize all the fields to their default value.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetField("Order", 0);
                SetField("Fixed", false);
                SetField("Name", "");
                SetField("Representation", "");
                SetField("Value", "");
                SetField("MinRange", "");
                SetField("MaxRange", "");
                SetField("AcceptsRange", false);
                // Each definition gets its own new FieldObject for Specific, so definitions never
                // share one nested instance.
                FieldObject tempSpecific = new FieldObject();
                // The nested object is initialized before it is attached, so it is fully set up
                // when stored.
                tempSpecific.InitializeAllFields();
                SetFieldObject("Specific", tempSpecific);
            }
            #endregion
        }
        #endregion FormatFieldDefinition

        #region CardFormat

        /// <summary>
        /// This class alleviates the need to set field manually. It implements the <see cref="FieldObject"/> class and will initialize every fields of the <see cref="ICardFormat"/> interface to their default values.
        /// </summary>
        public class CardFormat : FieldObject, ICardFormat
        {
            #region CardFormatFields
            /// <summary>
            /// Gets a value indicating whether this instance is the default format.
            /// <para>Field description:</para> <value>Gets a value indicating whether this instance is the default format.</value>
            /// </summary>
            [Field("IsDefault")] 
            public Boolean IsDefault 
            {
                get { return GetField<Boolean>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the unique identifier.
            /// <para>Field description:</para> <value>Gets the unique identifier.</value>
            /// </summary>
            [Field("Id")] 
            public Guid Id 
            {
                get { return GetField<Guid>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the card format name.
            /// <para>Field description:</para> <value>Gets the card format name.</value>
            /// </summary>
            [Field("Name")] 
            public String Name 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the format length (number of 1 and 0).
            /// <para>Field description:</para> <value>Gets the format length (number of 1 and 0).</value>
            /// </summary>
            [Field("FormatLength")] 
            public int FormatLength 
            {
                get { return GetField<int>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the format type.
            /// <para>Field description:</para> <value>Gets the format type.</value>
            /// </summary>
            [Field("FormatType")] 
            public String FormatType 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the code format string.
            /// <para>Field description:</para> <value>Gets the code format string.</value>
            /// </summary>
            [Field("CodeFormatString")] 
            public String CodeFormatString 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the format description.
            /// <para>Field description:</para> <value>Gets the format description.</value>
            /// </summary>
            [Field("Description")] 
            public String Description 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the unhandled member "Version".
            /// <para>Field description:</para> <value>Gets the unhandled member "Version".</value>
            /// </summary>
            [Field("Version")] 
            public String Version 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets a list of format definition fields.
            /// <para>Field description:</para> <value>Gets a list of format definition fields.</value>
            /// </summary>
            [Field("FormatFieldDefinitions")] 
            public IList<IFormatFieldDefinition> FormatFieldDefinitions 
            {
                get { return GetFieldObjectArray<FormatFieldDefinition, IFormatFieldDefinition>(); }
                set { SetFieldArray(value); }
            }

            /// <summary>
            /// Gets a custom format of a card or pin code.
            /// <para>Field description:</para> <value>Gets a custom format of a card or pin code.</value>
            /// </summary>
            [Field("ParityChecks")] 
            public IList<IParityCheck> ParityChecks 
            {
                get { return GetFieldObjectArray<ParityCheck, IParityCheck>(); }
                set { SetFieldArray(value); }
            }

            #endregion
            #region Initialization
            /// <summary>
            /// Used to initialize a new instance of the <see cref="ICardFormat"/> interface. Initialize all the fields to their default value.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetField("IsDefault", false);
                SetField("Id", Guid.Empty);
                SetField("Name", "");
                SetField("FormatLength", 0);
                SetField("FormatType", "");
                SetField("CodeFormatString", "");
                SetField("Description", "");
                SetField("Version", "");
                // Both lists start empty, so a new card format has no field definitions and no
                // parity checks.
                SetFieldArray("FormatFieldDefinitions", new List<IFormatFieldDefinition>());
                SetFieldArray("ParityChecks", new List<IParityCheck>());
            }
            #endregion
        }
        #endregion CardFormat

        #region AdvancedSetting

        /// <summary>
        /// This class alleviates the need to set field manually. It implements the <see cref="FieldObject"/> class and will initialize every fields of the <see cref="IAdvancedSetting"/> interface to their default values.
        /// </summary>
        public class AdvancedSetting : FieldObject, IAdvancedSetting
        {
            #region AdvancedSettingFields
            /// <summary>
            /// Gets the advanced setting name.
            /// <para>Field description:</para> <value>Gets the advanced setting name.</value>
            /// </summary>
            [Field("Name")] 
            public String Name 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the advanced setting value.
            /// <para>Field description:</para> <value>Gets the advanced setting value.</value>
            /// </summary>
            [Field("Value")] 
            public String Value 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            #endregion
            #region Initialization
            /// <summary>
            /// Used to initialize a new instance of the <see cref="IAdvancedSetting"/> interface. Initialize all the fields to their default value.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetField("Name", "");
                SetField("Value", "");
            }
            #endregion
        }
        #endregion AdvancedSetting

        #region ActivityTrailConfig

        /// <summary>
        /// This class alleviates the need to set field manually. It implements the <see cref="FieldObject"/> class and will initialize every fields of the <see cref="IActivityTrailConfig"/> interface to their default values.
        /// </summary>
        public class ActivityTrailConfig : FieldObject, IActivityTrailConfig
        {
            #region ActivityTrailConfigFields
            /// <summary>
            /// Gets the activity trail config ID.
            /// <para>Field description:</para> <value>Gets the activity trail config ID.</value>
            /// </summary>
            [Field("Id")] 
            public Guid Id 
            {
                get { return GetField<Guid>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets a value indicating whether this instance is enabled.
            /// <para>Field description:</para> <value>Gets a value indicating whether this instance is enabled.</value>
            /// </summary>
            [Field("Enabled")] 
            public Boolean Enabled 
            {
                get { return GetField<Boolean>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the activity trail description ID.
            /// <para>Field description:</para> <value>Gets the activity trail description ID.</value>
            /// </summary>
            [Field("DescriptionId")] 
            public int DescriptionId 
            {
                get { return GetField<int>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the activity trail description.
            /// <para>Field description:</para> <value>Gets the activity trail description.</value>
            /// </summary>
            [Field("Description")] 
            public String Description 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            #endregion
            #region Initialization
            /// <summary>
            /// Used to initialize a new instance of the <see cref="IActivityTrailConfig"/> interface. Initialize all the fields to their default value.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetField("Id", Guid.Empty);
                SetField("Enabled", false);
                SetField("DescriptionId", 0);
                SetField("Description", "");
            }
            #endregion
        }
        #endregion ActivityTrailConfig

        #region SecurityCenterSaasConfiguration

        /// <summary>
        /// This class alleviates the need to set field manually. It implements the <see cref="FieldObject"/> class and will initialize every fields of the <see cref="ISecurityCenterSaasConfiguration"/> interface to their default values.
        /// </summary>
        public class SecurityCenterSaasConfiguration : FieldObject, ISecurityCenterSaasConfiguration
        {
            #region SecurityCenterSaasConfigurationFields
            /// <summary>
            /// Gets the role ID identifying which SaaS users can log into the Security Center.
            /// <para>Field description:</para> <value>Gets the role ID identifying which SaaS users can log into the Security Center.</value>
            /// </summary>
            [Field("AuthenticationRoleId")] 
            public Guid AuthenticationRoleId 
            {
                get { return GetField<Guid>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the users IDs authorized to manage the device over the internet with the Lantedor Mobile App.
            /// <para>Field description:</para> <value>Gets the users IDs authorized to manage the device over the internet with the Lantedor Mobile App.</value>
            /// </summary>
            [Field("ManagedDevicesOwners")] 
            public IList<Guid> ManagedDevicesOwners 
            {
                get { return GetFieldArray<Guid>(); }
                set { SetFieldArray(value); }
            }

            /// <summary>
            /// Gets the role ID of the Mobile Server to which the Lantedor Mobile App must connect.
            /// <para>Field description:</para> <value>Gets the role ID of the Mobile Server to which the Lantedor Mobile App must connect.</value>
            /// </summary>
            [Field("MobileServerRoleId")] 
            public Guid MobileServerRoleId 
            {
                get { return GetField<Guid>(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the SaaS Web App URL.
            /// <para>Field description:</para> <value>Gets the SaaS Web App URL.</value>
            /// </summary>
            [Field("SaasWebAppUrl")] 
            public String SaasWebAppUrl 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the Security Center system ID.
            /// <para>Field description:</para> <value>Gets the Security Center system ID.</value>
            /// </summary>
            [Field("SystemId")] 
            public String SystemId 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the Security Center system name.
            /// <para>Field description:</para> <value>Gets the Security Center system name.</value>
            /// </summary>
            [Field("SystemName")] 
            public String SystemName 
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Gets the role ID of the Web Server to which the Lantedor Mobile App must connect.
            /// <para>Field description:</para> <value>Gets the role ID of the Web Server to which the Lantedor Mobile App must connect.</value>
            /// </summary>
            [Field("WebServerRoleId")] 
            public Guid WebServerRoleId 
            {
                get { return GetField<Guid>(); }
                set { SetField(value); }
            }

            #endregion
            #region Initialization
            /// <summary>
            /// Used to initialize a new instance of the <see cref="ISecurityCenterSaasConfiguration"/> interface. Initialize all the fields to their default value.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetField("AuthenticationRoleId", Guid.Empty);
                // ManagedDevicesOwners starts as an empty list of Guids.
                SetFieldArray("ManagedDevicesOwners", new List<Guid>());
                SetField("MobileServerRoleId", Guid.Empty);
                SetField("SaasWebAppUrl", "");
                SetField("SystemId", "");
                SetField("SystemName", "");
                SetField("WebServerRoleId", Guid.Empty);
            }
            #endregion
        }
        #endregion SecurityCenterSaasConfiguration
        #endregion // Included Types
    }
}
