using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text.Json.Serialization;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    /// <summary>
    /// String constants for camera feature capabilities. Each value equals its constant name
    /// exactly, including spellings such as RecordOnAuxArc and Ptz. A capability received as a
    /// string therefore has to match one of these with case-sensitive comparison.
    /// </summary>
    public class CameraFeatureCapabilties
    {
        /// <summary>
        /// The trickling
        /// </summary>
        public const string Trickling = "Trickling";

        /// <summary>
        /// The backing up
        /// </summary>
        public const string Backup = "Backup";

        /// <summary>
        /// The restore
        /// </summary>
        public const string Restore = "Restore";

        /// <summary>
        /// The edge trickling
        /// </summary>
        public const string EdgeTrickling = "EdgeTrickling";

        /// <summary>
        /// The thumbnails
        /// </summary>
        public const string Thumbnails = "Thumbnails";

        /// <summary>
        /// The bookmarks
        /// </summary>
        public const string Bookmarks = "Bookmarks";

        /// <summary>
        /// The motion search
        /// </summary>
        public const string MotionSearch = "MotionSearch";

        /// <summary>
        /// The degrade video
        /// </summary>
        public const string DegradeVideo = "DegradeVideo";

        /// <summary>
        /// The block camera
        /// </summary>
        public const string BlockCamera = "BlockCamera";

        /// <summary>
        /// The live video
        /// </summary>
        public const string LiveVideo = "LiveVideo";

        /// <summary>
        /// The stream usage
        /// </summary>
        public const string StreamUsage = "StreamUsage";

        /// <summary>
        /// The digital zoom
        /// </summary>
        public const string DigitalZoom = "DigitalZoom";

        /// <summary>
        /// The snapshot
        /// </summary>
        public const string Snapshot = "Snapshot";

        /// <summary>
        /// The live cache
        /// </summary>
        public const string LiveCache = "LiveCache";

        /// <summary>
        /// The video information
        /// </summary>
        public const string VideoInfo = "VideoInfo";

        /// <summary>
        /// The protect video file
        /// </summary>
        public const string ProtectVideoFile = "ProtectVideoFile";

        /// <summary>
        /// The transparency
        /// </summary>
        public const string Transparency = "Transparency";

        /// <summary>
        /// The playback
        /// </summary>
        public const string Playback = "Playback";

        /// <summary>
        /// The network trace
        /// </summary>
        public const string NetworkTrace = "NetworkTrace";

        /// <summary>
        /// The ping
        /// </summary>
        public const string Ping = "Ping";

        /// <summary>
        /// The PTZ
        /// </summary>
        public const string Ptz = "Ptz";

        /// <summary>
        /// The lock PTZ
        /// </summary>
        public const string LockPtz = "LockPtz";

        /// <summary>
        /// The enchanced PTZ
        /// </summary>
        public const string EnhancedPtz = "EnhancedPtz";

        /// <summary>
        /// The PTZ coordinates
        /// </summary>
        public const string PtzCoordinates = "PtzCoordinates";

        /// <summary>
        /// The lens
        /// </summary>
        public const string Lens = "Lens";

        /// <summary>
        /// The custom icons
        /// </summary>
        public const string CustomIcons = "CustomIcons";

        /// <summary>
        /// The PTZ priority
        /// </summary>
        public const string PtzPriority = "PtzPriority";

        /// <summary>
        /// The copy configuration
        /// </summary>
        public const string CopyConfig = "CopyConfig";

        /// <summary>
        /// The motion detection
        /// </summary>
        public const string MotionDetection = "MotionDetection";

        /// <summary>
        /// The camera color
        /// </summary>
        public const string CameraColor = "CameraColor";

        /// <summary>
        /// The camera streams
        /// </summary>
        public const string CameraStreams = "CameraStreams";

        /// <summary>
        /// The hardware
        /// </summary>
        public const string Hardware = "Hardware";

        /// <summary>
        /// The recording
        /// </summary>
        public const string Recording = "Recording";

        /// <summary>
        /// The visual tracking
        /// </summary>
        public const string VisualTracking = "VisualTracking";

        /// <summary>
        /// The archive storage details
        /// </summary>
        public const string ArchiveStorageDetails = "ArchiveStorageDetails";

        /// <summary>
        /// The video page
        /// </summary>
        public const string VideoPage = "VideoPage";

        /// <summary>
        /// The system status
        /// </summary>
        public const string SystemStatus = "SystemStatus";

        /// <summary>
        /// The record on aux archiver
        /// </summary>
        public const string RecordOnAuxArc = "RecordOnAuxArc";

        /// <summary>
        /// The record on edge
        /// </summary>
        public const string RecordOnEdge = "RecordOnEdge";

        /// <summary>
        /// The forensic search
        /// </summary>
        public const string ForensicSearch = "ForensicSearch";

        /// <summary>
        /// The overlay
        /// </summary>
        public const string Overlay = "Overlay";

        /// <summary>
        /// The encrypted
        /// </summary>
        public const string Encrypted = "Encrypted";

        /// <summary>
        /// The ptz connection can be shareable
        /// </summary>
        public const string PtzConnectionShareable = "PtzConnectionShareable";

        /// <summary>
        /// The denied retrieve cloud archives capability
        /// </summary>
        public const string DeniedRetrieveCloudArchives = "DeniedRetrieveCloudArchives";

        /// <summary>
        /// The camera configuration report
        /// </summary>
        public const string CameraConfigurationReport = "CameraConfigurationReport";

        /// <summary>
        /// The camera event report
        /// </summary>
        public const string CameraEventReport = "CameraEventReport";

        /// <summary>
        /// The camera location
        /// </summary>
        public const string Location = "Location";

        /// <summary>
        /// The camera location edit
        /// </summary>
        public const string LocationEdit = "LocationEdit";

        /// <summary>
        /// The privacy protection
        /// </summary>
        public const string PrivacyProtection = "PrivacyProtection";

        /// <summary>
        /// The camera swap
        /// </summary>
        public const string CameraSwap = "CameraSwap";

        /// <summary>
        /// The maintenance mode
        /// </summary>
        public const string MaintenanceMode = "MaintenanceMode";

        /// <summary>
        /// The last feature capability
        /// </summary>
        public const string FeatureLast = "FeatureLast";

        /// <summary>
        /// Holds all 52 capabilities in declaration order, with FeatureLast at the end. FeatureLast
        /// is described as the last feature capability, so code that treats this list as the set of
        /// real features should decide whether to include it. A new capability added above
        /// FeatureLast must also be added here, before FeatureLast, so that FeatureLast stays last.
        /// DeniedRetrieveCloudArchives names a denial rather than a feature, so its presence means
        /// the retrieval is not allowed. This list is public and can be changed by callers. Later
        /// readers see any change made at runtime.
        /// </summary>
        public static List<string> Values { get; private set; } = new List<string>{ Trickling, Backup, Restore, EdgeTrickling, Thumbnails, Bookmarks, MotionSearch, DegradeVideo, BlockCamera, LiveVideo, StreamUsage, DigitalZoom, Snapshot, LiveCache, VideoInfo, ProtectVideoFile, Transparency, Playback, NetworkTrace, Ping, Ptz, LockPtz, EnhancedPtz, PtzCoordinates, Lens, CustomIcons, PtzPriority, CopyConfig, MotionDetection, CameraColor, CameraStreams, Hardware, Recording, VisualTracking, ArchiveStorageDetails, VideoPage, SystemStatus, RecordOnAuxArc, RecordOnEdge, ForensicSearch, Overlay, Encrypted, PtzConnectionShareable, DeniedRetrieveCloudArchives, CameraConfigurationReport, CameraEventReport, Location, LocationEdit, PrivacyProtection, CameraSwap, MaintenanceMode, FeatureLast };
    }
}
