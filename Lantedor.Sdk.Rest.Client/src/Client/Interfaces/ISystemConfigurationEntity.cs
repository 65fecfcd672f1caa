/*
 * Entity contract for system-wide settings, split between Field-attributed properties and
 * asynchronous fetch calls. Properties map to named fields, and most are tagged
 * FieldValidFlags(2u). Related lists, license details, retention periods and partitions are not
 * stored as properties; each is obtained by awaiting its own method. A few methods send requests
 * and return an IRestResponse, and those accept an optional cancellation token.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    using Newtonsoft.Json;
    using Lantedor.Sdk.Rest.Client.Attributes;
    using Lantedor.Sdk.Rest.Client.Helpers;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Threading;
    using System.Threading.Tasks;

    public interface ISystemConfigurationEntity : IEntity, IRestObject
    {
        /// <summary>
        /// Most properties here carry FieldValidFlags(2u); the Saas configuration uses 16u and the
        /// threat level pair 8388608u, each value a single power of two.
        /// </summary>
        [Field("AllowGroupAsEscort")]
        [FieldValidFlags(2u)]
        bool AllowGroupAsEscort { get; set; }

        [Field("EnhancedPtzOnAllNewUnit")]
        bool EnhancedPtzOnAllNewUnit { get; set; }

        [Field("IsFirstRun")]
        bool IsFirstRun { get; set; }

        [Field("MaxImageFileSizeInKB")]
        [FieldValidFlags(2u)]
        int MaxImageFileSizeInKB { get; set; }

        [Field("MaximumVisitorsSingleEscort")]
        [FieldValidFlags(2u)]
        int MaximumVisitorsSingleEscort { get; set; }

        /// <summary>
        /// The PasswordMin values below are independent ints; this interface declares no link
        /// between them.
        /// </summary>
        [Field("PasswordExpiryNotificationPeriod")]
        [FieldValidFlags(2u)]
        int PasswordExpiryNotificationPeriod { get; set; }

        [Field("PasswordMinCharacter")]
        [FieldValidFlags(2u)]
        int PasswordMinCharacter { get; set; }

        [Field("PasswordMinLowerCharacter")]
        [FieldValidFlags(2u)]
        int PasswordMinLowerCharacter { get; set; }

        [Field("PasswordMinNumericalCharacter")]
        [FieldValidFlags(2u)]
        int PasswordMinNumericalCharacter { get; set; }

        [Field("PasswordMinSpecialCharacter")]
        [FieldValidFlags(2u)]
        int PasswordMinSpecialCharacter { get; set; }

        [Field("PasswordMinUpperCharacter")]
        [FieldValidFlags(2u)]
        int PasswordMinUpperCharacter { get; set; }

        /// <summary>
        /// The property name ends in Value but its Field attribute names the field without that
        /// suffix, so the mapped name differs from the C# name.
        /// </summary>
        [Field("SecurityCenterSaasConfiguration")]
        [FieldValidFlags(16u)]
        ISecurityCenterSaasConfiguration SecurityCenterSaasConfigurationValue { get; set; }

        [Field("SecurityLevel")]
        [FieldValidFlags(2u)]
        int SecurityLevel { get; set; }

        [Field("ThreatLevel")]
        [FieldValidFlags(8388608u)]
        Guid ThreatLevel { get; set; }

        /// <summary>
        /// Get-only, so the active threat level count can be read but not set through this
        /// interface.
        /// </summary>
        [Field("TotalActiveThreatLevelCount")]
        [FieldValidFlags(8388608u)]
        int TotalActiveThreatLevelCount { get; }

        /// <summary>
        /// Collections come from awaited calls rather than Field properties; several of the calls
        /// below carry their own FieldValidFlags value.
        /// </summary>
        Task<ObservableCollection<IActivityTrailConfig>> GetActivityTrailsAsync();

        Task<IAdvancedSetting> GetAdvancedSettingsAsync();

        [FieldValidFlags(2u)]
        Task<ObservableCollection<ICardFormat>> GetCardFormatsAsync();

        Task<ObservableCollection<IComponentPackage>> GetComponentPackageAsync();

        [FieldValidFlags(2u)]
        Task<ObservableCollection<ICustomFieldTypeDescriptor>> GetCustomDataTypesAsync();

        [FieldValidFlags(536870912u)]
        Task<ObservableCollection<ICustomEntityTypeDescriptor>> GetCustomEntityTypeDescriptorsAsync();

        [FieldValidFlags(16384u)]
        Task<ObservableCollection<ICustomEvent>> GetCustomEventsAsync();

        [FieldValidFlags(4096u)]
        Task<ObservableCollection<ICustomFieldConfig>> GetCustomFieldConfigAsync();

        Task<Guid> GetDefaultSystemMapAsync();

        Task<IDynamicEncryptionConfiguration> GetDynamicEncryptionConfigurationAsync();

        Task<ObservableCollection<IEvent2Action>> GetEvent2ActionsAsync();

        [FieldValidFlags(8192u)]
        Task<ObservableCollection<IEventMetadata>> GetEventsMetadataAsync();

        /// <summary>
        /// This and the other methods taking a CancellationToken? default it to null, so callers
        /// may omit it.
        /// </summary>
        Task<IRestResponse> FrozenSessionTestAsync(CancellationToken? token = null);

        Task<bool> IsPrivilegeLicenseSupportedAsync(Guid id, CancellationToken? token = null);

        Task<IFieldObject> GetLicenseDetailsAsync();

        Task<ObservableCollection<ILicenseUsage>> GetLicenseUsageAsync();

        /// <summary>
        /// The Lpr lists return List rather than ObservableCollection, holding either IFieldObject
        /// items or plain strings.
        /// </summary>
        Task<List<IFieldObject>> GetLprAcceptReasonsAsync();

        Task<List<IFieldObject>> GetLprAnnotationFieldsDefinitionsAsync();

        Task<List<string>> GetLprHotlistRejectReasonsAsync();

        Task<List<string>> GetLprOvertimetRejectReasonsAsync();

        Task<List<string>> GetLprPermitRejectReasonsAsync();

        [FieldValidFlags(536870912u)]
        Task<ObservableCollection<IMapProvider>> GetMapProvidersAsync();

        /// <summary>
        /// The query parameter defaults to null here and in GetRootPartitionsAsync, so callers may
        /// omit the filter.
        /// </summary>
        [FieldValidFlags(524288u)]
        Task<ObservableCollection<IEntity>> GetMembersAsync(IQueryFilter query = null);

        Task<IRetentionPeriodConfig> GetRetentionPeriodsAsync();

        Task<ObservableCollection<IEntity>> GetRootPartitionsAsync(IQueryFilter query = null);

        Task<IRestResponse> SendActivityTrailsAsync(INewActivityTrail value, CancellationToken? token = null);
    }
}
