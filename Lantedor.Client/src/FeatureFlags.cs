namespace Lantedor.Client;

/// <summary>
/// Feature flags that can be used to control client and plugins behaviors.
/// </summary>
public static class FeatureFlags
{
    /// <summary>
    /// IOS 14 and Android 10.
    /// </summary>
    public static readonly FeatureFlag MinOsVersionIos14Android10 = new("MinOSVersion_IOS14_ANDROID10");

    /// <summary>
    /// Gets a value indicating whether the new client should be used (WinUI).
    /// </summary>
    public static readonly FeatureFlag UseNewClient = new(nameof(UseNewClient));

    /// <summary>
    /// Gets a value indicating whether opening a camera from a link is allowed.
    /// </summary>
    public static readonly FeatureFlag OpenCameraFromLink = new(nameof(OpenCameraFromLink));

    /// <summary>
    /// Gets a value indicating whether intrusion area favorites are allowed.
    /// </summary>
    public static readonly FeatureFlag IntrusionAreaFavorites = new(nameof(IntrusionAreaFavorites));

    /// <summary>
    /// Gets a value indicating whether door favorites are allowed.
    /// </summary>
    public static readonly FeatureFlag DoorFavorites = new(nameof(DoorFavorites));

    /// <summary>
    /// Gets a value indicating whether cardholders' partitions are supported.
    /// </summary>
    public static readonly FeatureFlag CardholdersPartitions = new("Cardholders_Partitions");

    /// <summary>
    /// Gets a value indicating whether cardholders' access rights are supported.
    /// </summary>
    public static readonly FeatureFlag CardholdersAccessRules = new("Cardholders_AccessRules");

    /// <summary>
    /// Gets a value indicating whether cardholders tile view is supported.
    /// </summary>
    public static readonly FeatureFlag CardholdersTileView = new("Cardholders_TileView");

    /// <summary>
    /// Gets a value indicating whether cardholders' filter is supported.
    /// </summary>
    public static readonly FeatureFlag CardholdersFilter = new("Cardholders_Filter");

    /// <summary>
    /// Gets a value indicating whether cardholders' sort is supported.
    /// </summary>
    public static readonly FeatureFlag CardholdersSort = new("Cardholders_Sort");

    /// <summary>
    /// Gets a value indicating whether camera zoom is enabled.
    /// </summary>
    public static readonly FeatureFlag EnableCameraZoom = new(nameof(EnableCameraZoom));

    /// <summary>
    /// Gets a value indicating whether editing read workflow is unlocked (Development mode).
    /// </summary>
    public static readonly FeatureFlag EditReadWorkflow = new(nameof(EditReadWorkflow));

    /// <summary>
    /// Gets a value indicating whether the alarm context is supported.
    /// </summary>
    public static readonly FeatureFlag AlarmContext = new(nameof(AlarmContext));

    /// <summary>
    /// Gets a value indicating whether the automation map object is supported.
    /// </summary>
    public static readonly FeatureFlag AutomationMapObject = new(nameof(AutomationMapObject));

    /// <summary>
    /// Gets a value indicating whether the 'new address book navigation' is supported.
    /// </summary>
    public static readonly FeatureFlag NewAddressBookNavigation = new(nameof(NewAddressBookNavigation));

    /// <summary>
    /// Gets a value indicating whether the intercom entities on maps' object provider is supported.
    /// </summary>
    public static readonly FeatureFlag IntercomOnMapsObjectProvider = new(nameof(IntercomOnMapsObjectProvider));

    /// <summary>
    /// Gets a value indicating whether the audio only webrtc calls are supported.
    /// </summary>
    public static readonly FeatureFlag AudioOnlyWebRtcCalls = new(nameof(AudioOnlyWebRtcCalls));

    /// <summary>
    /// Gets a value indicating whether the privacy protection is supported.
    /// </summary>
    public static readonly FeatureFlag PrivacyProtection = new(nameof(PrivacyProtection));

    /// <summary>
    /// Gets a value indicating whether requests go through the new HTTP client.
    /// </summary>
    public static readonly FeatureFlag UseNewHttpClient = new(nameof(UseNewHttpClient));
}
