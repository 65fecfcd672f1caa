using System;

namespace Lantedor.Mobile.Client;

/// <summary>
/// Shared by client code, so renaming a header, cookie or key string here changes what goes over
/// the wire and must match the mobile server.
/// </summary>
public static class Globals
{
    /// <summary>
    /// Header to transmit client's machine name to mobile server.
    /// </summary>
    public const string MobileMachineNameHeader = "MobileMachineNameHeader";

    /// <summary>
    /// Header to transmit client's unique device id to mobile server.
    /// </summary>
    public const string MobileUniqueDeviceIdHeader = "MobileUniqueDeviceIdHeader";

    /// <summary>
    /// Header to transmit client mobile application version to mobile server.
    /// </summary>
    public const string MobileApplicationVersionHeader = "MobileApplicationVersionHeader";

    /// <summary>
    /// The cookie header for the device.
    /// </summary>
    public const string DeviceCookieHeader = "DeviceCookie";

    /// <summary>
    /// Client reconnection timeout, in milliseconds.
    /// </summary>
    public const int ReconnectionTimeout = 2 * 60 * 1000;

    /// <summary>
    /// Maximum count of activity trail entities, which should be cached.
    /// </summary>
    public const int MaxActivityTrailEntities = 5;

    /// <summary>
    /// This is used to pass a boolean parameter to the action. It informs if the request should be denied.
    /// </summary>
    public const string ActionRequestDenied = "ActionRequestDenied";

    /// <summary>
    /// This is used to pass a string parameter to the action. It informs of the amount of jitter that has been added.
    /// to the interval time.
    /// </summary>
    public const string AdvanceSettingsJitter = "Jitter";

    /// <summary>
    /// Session timeout override used in debug / development, to avoid having sessions invalide. This shouldn't be changed in production.
    /// </summary>
    public const string SessionTimeoutOverride = "SessionTimeoutOverride";

    /// <summary>
    /// Wifi support of the video stream.
    /// </summary>
    public const string VideoWifiSupport = "Wifi";
    
    /// <summary>
    /// Video Quality Level of video stream as reported by SQM of Lantedor Server (0 is best).
    /// </summary>
    public const string VideoQuality = "Quality";

    /// <summary>
    /// Whether the video can be shared.
    /// </summary>
    public const string VideoCanBeShared = "Sharable";


    public static Version MobileVersion = new Version(1, 1, 0, 0);

    /// <summary>
    /// Security Center 5.10: older servers take the legacy feature format and need the frame-ready
    /// upload stream for JPEG video.
    /// </summary>
    public static readonly Version SecurityCenterVersion510 = new Version(5, 10);

    /// <summary>
    /// Security Center 5.12: some privileges are granted by default to tenants on older servers.
    /// </summary>
    public static readonly Version SecurityCenterVersion512 = new Version(5, 12);

    /// <summary>
    /// REST API 2.3.
    /// </summary>
    public static readonly Version RestVersion2_3 = new Version(2, 3);
}
