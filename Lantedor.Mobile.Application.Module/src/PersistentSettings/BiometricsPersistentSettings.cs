/*
 * Persists the biometrics preferences through the base class's ReadSetting and WriteSetting: the
 * automatic lock delay, whether biometrics are used, and whether the user was already asked. Each
 * value has its own key and a default for when nothing is stored. The *Enforced flags live only in
 * memory and are not written by this class.
 */
namespace Lantedor.Mobile.Application.PersistentSettings;

using Lantedor.Mobile.Core.Attributes;
using Lantedor.Mobile.Core.Services;
using Lantedor.Workspace;

/// <inheritdoc />
internal sealed class BiometricsPersistentSettings : PersistentSettingsBase, IBiometricsPersistentSettings
{
    private const string AutomaticLockKey = "{07370A63-BC55-4AC8-BE15-859FF2BAB41A}";
    private const string PromptedToUseBiometricsKey = "{C00D3879-43B6-456D-83EB-BEC3431B24F2}";
    private const string UseBiometricsKey = "{25021013-ECC9-458E-A48A-3DF761871FA1}";

    /// <summary>
    /// This is evaluated once when the type is initialized, so every AutomaticLock read with
    /// nothing stored returns this same TimeSpan.
    /// </summary>
    private static readonly TimeSpan DefaultAutomaticLock = EnforcedSettingDefinitions.AutomaticLock.DefaultValue;

    /// <inheritdoc />
    public bool AutomaticLockEnforced { get; set; }

    /// <inheritdoc />
    [EnforcedSetting(ClientConfigFileSettings.AutomaticLock)]
    public TimeSpan AutomaticLock
    {
        get => ReadSetting(AutomaticLockKey, DefaultAutomaticLock);
        set => WriteSetting(AutomaticLockKey, value);
    }
    
    /// <inheritdoc />
    public bool PromptedToUseBiometrics
    {
        // BiometricsPromptService sets this to true before asking. The false default therefore
        // lets an installation that was never asked get the prompt once.
        get => ReadSetting(PromptedToUseBiometricsKey, false);
        set => WriteSetting(PromptedToUseBiometricsKey, value);
    }

    /// <inheritdoc />
    public bool UseBiometricsEnforced { get; set; }
    /// <inheritdoc />
    [EnforcedSetting(ClientConfigFileSettings.UseBiometrics)]
    public bool UseBiometrics
    {
        get => ReadSetting(UseBiometricsKey, EnforcedSettingDefinitions.UseBiometrics.DefaultValue);
        set => WriteSetting(UseBiometricsKey, value);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BiometricsPersistentSettings"/> class.
    /// </summary>
    /// <param name="persistentStorageService">The <see cref="IPersistentStorageService"/>.</param>
    public BiometricsPersistentSettings(IPersistentStorageService persistentStorageService)
        : base(persistentStorageService)
    {
    }
}
