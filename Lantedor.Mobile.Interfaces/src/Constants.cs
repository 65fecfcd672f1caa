/*
 * Holds app-wide fixed values. These are a report result cap, timeouts in milliseconds, default
 * map zoom distances in meters, default live stream size and frame rate, list row heights, a
 * drawer animation length, a storage key, an entity type name and id, and the field list used for
 * camera entity caching.
 */
using System.Xml.Serialization;

namespace Lantedor.Mobile.Interfaces;

public static class Constants
{
	public const int MaxReportResults = 100;

	public const string PushNotificationResultReceivedKey = "PushNotificationResultReceived";

	/// <summary>
	/// The value is in milliseconds: 120000 ms is two minutes.
	/// </summary>
	public const int LoginTimeout = 120000; // 120 sec

	/// <summary>
	/// The value is in milliseconds: 5000 ms is five seconds.
	/// </summary>
	public const int LiveTolerance = 5000; // 5s

	public const int DefaultZoomDistanceInMeters = 150;

	public const int DefaultPinZoomDistanceInMeters = 1500;

	public const int DefaultLiveStreamWidth = 320;

	public const int DefaultLiveStreamHeight = 240;

	public const int DefaultLiveStreamFps = 8;

	public const int DefaultRowSize = 48;

	/// <summary>
	/// DefaultRowSize equals MinRowSize, so the default row height sits at the bottom of the 48 to
	/// 70 range.
	/// </summary>
	public const int MinRowSize = 48;

	public const int MaxRowSize = 70;

	public const int DrawerAnimationDurationInMs = 250;

	public const string DeviceIdKey = "{FA9EDED5-DEAB-4DF1-B4A1-24EF3507B8CA}";

	public const string MCIncidentEntityType = "MCIncident";
    public static readonly Guid MCIncidentEntityTypeId = new Guid("{2dd64192-368a-46d9-9e47-e332152c9484}");

    /// <summary>
    /// A FieldList built from five camera field names.
    /// </summary>
    public static Sdk.Rest.Client.Helpers.FieldList CameraEntityCacheFieldList = new("CameraSubType", "RecordingState", "ThumbnailId", "EncryptionEnabled", "IsPrivacyProtected");
}
