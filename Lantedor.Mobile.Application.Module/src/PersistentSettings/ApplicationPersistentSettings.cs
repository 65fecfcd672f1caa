/*
 * Persists application-wide preferences as separate entries in the storage given to the base
 * class. Each property reads and writes through ReadSetting and WriteSetting with its own key and
 * a default that is used when nothing is stored. Simple values go straight through. Diagnostics,
 * server connection info and feature items are kept as serialized strings and rebuilt into new
 * collections on every read. The *Enforced flags are plain in-memory properties that this class
 * never writes to storage. When the base class reports a property change, this class also pushes
 * the improvement-program and culture values to the analytics and culture services, unless those
 * settings are enforced.
 */
namespace Lantedor.Mobile.Application.PersistentSettings;

using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Client.Attributes;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Attributes;
using Lantedor.Mobile.Core.Diagnostics;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Analytics;
using Lantedor.Mobile.Core.Services.Environments;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Resources;
using Lantedor.Workspace;
using Lantedor.Workspace.SecurityCenterClient;

/// <summary>
/// Settings related to the application as a whole.
/// </summary>
public sealed class ApplicationPersistentSettings : PersistentSettingsBase, IApplicationPersistentSettings
{
    /// <summary>
    /// Each key is an opaque identifier passed to ReadSetting and WriteSetting, and no two
    /// properties here share one. Changing a key's value makes its property read a different stored
    /// entry, so earlier saved values would no longer be seen.
    /// </summary>
    private const string IsLantedorImprovementProgramKey = "6d899bca-9f50-4afd-892a-233fbccaa0c3";
    private const string CachedDiagnosticsKey = "{fbad4997-b9bd-4567-9c2e-bac44c4f8664}";
    private const string DiagnosticExportFormatKey = "{E4BA7A47-317A-4C94-BADE-1B07F6389C3E}";
    private const string HomePageKey = "7A3F55FB-6B75-471E-A53B-6BAF19FC0F13";
    private const string IsAutoSignInKey = "92596CD8-404D-4E71-813D-D56E59ED600F";
    private const string LoginHistoryCountSettingKey = "{A808C628-2F2F-4CFE-80A4-48AADA06A5A5}";
    private const string NotifyAlarmsKey = "9A3A0A4B-63BD-4F89-8FE0-6D74882A893A";
    private const string NotifyGunshotsKey = "A645337C-2521-4DF9-B3E8-FD3A08A35E84";
    private const string NotifyInAppKey = "0F1A41A4-CEBF-4718-A0AE-56C1D7530957";
    private const string PromptedToEnablePushNotificationsKey = "{BF3FF739-636A-4C87-A395-58652AC0D573}";
    private const string ServerConnectionInfoKey = "{088FDE8F-4CB9-4664-A236-4CA827813E49}";
    private const string ShareLocationToSecurityCenterEnabledKey = "{B226A87D-0983-4B93-8059-7D7F6B1245CC}";
    private const string FeatureItemsKey = "{63f95993-2ecf-4eb0-8ad7-fb5084d0fe89}";
    private const string NeverShowWhatsNewBadgeAgainKey = "{9cd7f42a-2eaf-49c7-bf3f-3506d2f53210}";
    private const string DirectoryNameKey = "{568A20C9-61FD-4817-B9D6-8790F542391C}";
    private const string UsernameKey = "{219E1FAA-9C5D-4289-A00F-FFB592C58DFA}";
    private const string CultureKey = "6FE83F54-D294-4A78-987D-B431DCC24389";
    private const string DisableUnsupportedVersionPopupKey = "{5DD48B2B-B772-4496-984C-45FB8A3F0D6A}";
    private const string UnsupportedOsConfigKey = "{FF594DBA-3299-4768-8DDE-CB71CC6EE24E}";
    private const string UserHasSeenNewFeaturesConfigKey = "{A4B651C0-F8AF-42E3-8DD6-2D3DE2B26005}";

    /// <summary>
    /// LoginHistoryCount returns this when nothing is stored. No lower or upper bound is applied to
    /// this default or to written values.
    /// </summary>
    private const int DefaultLoginHistoryCount = 15;

    private readonly ISerializationService _serializationService;
    private readonly ICultureService _cultureService;
    private readonly IAnalyticsService _analyticsService;
    private readonly IEnvironmentService _environmentService;

    /// <inheritdoc />
    public bool DirectoryNameEnforced { get; set; }

    /// <inheritdoc />
    public bool HomePageEnforced { get; set; }

    /// <inheritdoc />
    public bool IsAutoSignInEnforced { get; set; }

    /// <inheritdoc />
    public bool ShareLocationToSecurityCenterEnabledEnforced { get; set; }

    /// <inheritdoc />
    public bool UsernameEnforced { get; set; }

    /// <inheritdoc />
    public bool NeverShowWhatsNewBadgeAgainEnforced { get; set; }

    /// <inheritdoc />
    public bool CultureEnforced { get; set; }

    /// <inheritdoc />
    public bool IsLantedorImprovementProgramEnforced { get; set; }

    /// <inheritdoc />
    [EnforcedSetting(ClientConfigFileSettings.LantedorImprovementProgram)]
    public bool IsLantedorImprovementProgram
    {
        // The shared enforced-setting definition only supplies the value returned when ReadSetting
        // finds nothing stored under this key.
        get => ReadSetting(IsLantedorImprovementProgramKey, EnforcedSettingDefinitions.LantedorImprovementProgram.DefaultValue);
        set => WriteSetting(IsLantedorImprovementProgramKey, value);
    }
    
    /// <inheritdoc />
    [HideFromDiagnosticTraces]
    public IEnumerable<DiagnosticData> CachedDiagnostics
    {
        get
        {
            // The whole list is stored as one serialized string, and a null read means nothing is
            // stored yet, which gives an empty queue. A new Queue is built on every access, so
            // changing the returned queue does not touch storage until it is assigned back through
            // the setter.
            var json = ReadSetting<string?>(CachedDiagnosticsKey, null);
            var queue = new Queue<DiagnosticData>();

            if (json is null)
            {
                return queue;
            }

            // A null deserializer result also gives an empty queue. Otherwise items are enqueued
            // in list order, so for a stored list [a, b] the first dequeue returns a. Only null is
            // tested, so an empty stored string is still passed to the deserializer.
            var list = _serializationService.DeserializeObject<List<DiagnosticData>>(json);
            if (list is not null)
            {
                foreach (var diagnosticData in list)
                {
                    queue.Enqueue(diagnosticData);
                }
            }

            return queue;
        }

        set
        {
            // The assigned enumerable is serialized as a whole and replaces the previous string;
            // it is not merged with earlier entries.
            var json = _serializationService.SerializeObject(value);
            WriteSetting(CachedDiagnosticsKey, json);
        }
    }

    /// <inheritdoc />
    public ExportFormat DiagnosticExportFormat
    {
        get => ReadSetting(DiagnosticExportFormatKey, ExportFormat.PlainText);
        set => WriteSetting(DiagnosticExportFormatKey, value);
    }

    /// <inheritdoc />
    [EnforcedSetting(nameof(DirectoryName))]
    public string DirectoryName
    {
        get => ReadSetting(DirectoryNameKey, EnforcedSettingDefinitions.DirectoryName.DefaultValue);
        set => WriteSetting(DirectoryNameKey, value);
    }

    /// <inheritdoc />
    [EnforcedSetting(nameof(Username))]
    public string Username
    {
        get => ReadSetting(UsernameKey, EnforcedSettingDefinitions.Username.DefaultValue);
        set => WriteSetting(UsernameKey, value);
    }

    /// <inheritdoc />
    [EnforcedSetting(nameof(HomePage))]
    public Guid HomePage
    {
        get => ReadSetting(HomePageKey, EnforcedSettingDefinitions.HomePage.DefaultValue);
        set => WriteSetting(HomePageKey, value);
    }

    /// <inheritdoc />
    [EnforcedSetting(ClientConfigFileSettings.AutoSignIn)]
    public bool IsAutoSignIn
    {
        get
        {
            // In an active Horizon environment the getter reports true whatever is stored. The
            // setter still writes, so a false written there is kept and only shows once that
            // environment is no longer active.
            if (_environmentService.IsHorizonEnvironmentActive())
            {
                return true;
            }

            return ReadSetting(IsAutoSignInKey, EnforcedSettingDefinitions.AutoSignIn.DefaultValue);
        }
        set => WriteSetting(IsAutoSignInKey, value);
    }

    /// <inheritdoc />
    public int LoginHistoryCount
    {
        get => ReadSetting(LoginHistoryCountSettingKey, DefaultLoginHistoryCount);
        set => WriteSetting(LoginHistoryCountSettingKey, value);
    }

    /// <inheritdoc />
    public bool NotifyAlarms
    {
        // Defaults differ by notification type: alarms are on when nothing is stored, while
        // gunshots and in-app notifications are off.
        get => ReadSetting(NotifyAlarmsKey, true);
        set => WriteSetting(NotifyAlarmsKey, value);
    }

    /// <inheritdoc />
    public bool NotifyGunshots
    {
        get => ReadSetting(NotifyGunshotsKey, false);
        set => WriteSetting(NotifyGunshotsKey, value);
    }

    /// <inheritdoc />
    public bool NotifyInApp
    {
        get => ReadSetting(NotifyInAppKey, false);
        set => WriteSetting(NotifyInAppKey, value);
    }

    /// <inheritdoc />
    public bool PromptedToEnablePushNotifications
    {
        get => ReadSetting(PromptedToEnablePushNotificationsKey, false);
        set => WriteSetting(PromptedToEnablePushNotificationsKey, value);
    }

    /// <inheritdoc />
    [HideFromDiagnosticTraces]
    public Dictionary<string, ServerConnectionInfo> ServerConnectionInfo
    {
        get
        {
            var json = ReadSetting<string?>(ServerConnectionInfoKey, null);

            // Null is handled as in CachedDiagnostics, falling back to an empty dictionary. A new
            // Dictionary is returned on each read, so entries added to it are saved only by
            // assigning it back to the property.
            return json is null
                ? new Dictionary<string, ServerConnectionInfo>()
                : _serializationService.DeserializeObject<Dictionary<string, ServerConnectionInfo>>(json) ?? new Dictionary<string, ServerConnectionInfo>();
        }

        set
        {
            var json = _serializationService.SerializeObject(value);
            WriteSetting(ServerConnectionInfoKey, json);
        }
    }

    /// <inheritdoc />
    [EnforcedSetting(ClientConfigFileSettings.ShareLocation)]
    public bool ShareLocationToSecurityCenterEnabled
    {
        get => ReadSetting(ShareLocationToSecurityCenterEnabledKey, EnforcedSettingDefinitions.ShareLocation.DefaultValue);
        set => WriteSetting(ShareLocationToSecurityCenterEnabledKey, value);
    }

    /// <inheritdoc />
    public ISet<IFeatureItem> FeatureItems
    {
        get
        {
            var json = ReadSetting<string?>(FeatureItemsKey, null);
            // Unlike the other serialized properties, an empty string is treated like null here
            // and gives an empty set without calling the deserializer.
            if (string.IsNullOrEmpty(json))
            {
                return new HashSet<IFeatureItem>();
            }

            // The set is deserialized as the concrete FeatureItem type and then copied into a new
            // HashSet<IFeatureItem>. This copy is needed because ISet is invariant, so an ISet of
            // FeatureItem cannot be returned as ISet<IFeatureItem>.
            var list = _serializationService.DeserializeObject<ISet<Interfaces.Services.FeatureItem>>(json);
            return list is null ? new HashSet<IFeatureItem>() : list.ToHashSet<IFeatureItem>();
        }

        set
        {
            var json = _serializationService.SerializeObject(value);
            WriteSetting(FeatureItemsKey, json);
        }
    }

    /// <inheritdoc />
    [EnforcedSetting(ClientConfigFileSettings.NeverShowWhatsNew)]
    public bool NeverShowWhatsNewBadgeAgain
    {
        get => ReadSetting(NeverShowWhatsNewBadgeAgainKey, EnforcedSettingDefinitions.NeverShowWhatsNew.DefaultValue);
        set => WriteSetting(NeverShowWhatsNewBadgeAgainKey, value);
    }

    /// <inheritdoc />
    [EnforcedSetting(ClientConfigFileSettings.Language)]
    public Language Culture
    {
        get => ReadSetting(CultureKey, EnforcedSettingDefinitions.Language.DefaultValue);
        set => WriteSetting(CultureKey, value);
    }

    /// <inheritdoc />
    public bool DisableUnsupportedVersionPopup
    {
        get => ReadSetting(DisableUnsupportedVersionPopupKey, false);
        set => WriteSetting(DisableUnsupportedVersionPopupKey, value);
    }

    /// <inheritdoc />
    public string? UnsupportedOsConfig
    {
        // An empty string is the default when nothing is stored, even though the nullable type
        // lets the setter be given null.
        get => ReadSetting(UnsupportedOsConfigKey, string.Empty);
        set => WriteSetting(UnsupportedOsConfigKey, value);
    }

    /// <inheritdoc />
    public bool UserHasSeenNewFeatures
    {
        get => ReadSetting(UserHasSeenNewFeaturesConfigKey, true); // Default to true so OS are not popup when updating the app.
        set => WriteSetting(UserHasSeenNewFeaturesConfigKey, value);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ApplicationPersistentSettings"/> class.
    /// </summary>
    /// <param name="persistentStorageService">The <see cref="IPersistentStorageService"/>.</param>
    /// <param name="serializationService">The <see cref="ISerializationService"/>.</param>
    /// <param name="cultureService">The <see cref="ICultureService"/>.</param>
    /// <param name="analyticsService">The <see cref="IAnalyticsService"/>.</param>
    /// <param name="environmentService">The <see cref="IEnvironmentService"/>.</param>
    public ApplicationPersistentSettings(IPersistentStorageService persistentStorageService, ISerializationService serializationService, ICultureService cultureService, IAnalyticsService analyticsService, IEnvironmentService environmentService)
        : base(persistentStorageService)
    {
        // Within this class, the culture and analytics services are used only in OnPropertyChanged
        // and the environment service only in the IsAutoSignIn getter.
        _serializationService = serializationService;
        _cultureService = cultureService;
        _analyticsService = analyticsService;
        _environmentService = environmentService;
    }

    /// <inheritdoc />
    protected override void OnPropertyChanged(string propertyName)
    {
        // The base handling runs first, so whatever the base class does for a change happens
        // before any service below is updated.
        base.OnPropertyChanged(propertyName);

        switch (propertyName)
        {
            case nameof(IsLantedorImprovementProgram):
                // An enforced value is left out of the analytics sync, so changing it only stores
                // it. Nothing follows the switch, so returning here has the same effect as
                // breaking.
                if (IsLantedorImprovementProgramEnforced)
                {
                    return;
                }

                // The value is read back through the getter, so the analytics service receives
                // what storage now holds.
                _analyticsService.SetIsEnabled(IsLantedorImprovementProgram);
                break;
            case nameof(Culture):
                if (CultureEnforced)
                {
                    return;
                }

                // Culture follows the same rule: the culture service is skipped when the setting
                // is enforced, and otherwise receives the value read back through the Culture
                // getter.
                _cultureService.SetCulture(Culture);
                break;
        }
    }
}
