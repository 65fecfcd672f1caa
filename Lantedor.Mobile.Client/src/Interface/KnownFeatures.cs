using System;

namespace Lantedor.Mobile.Interface.Configuration
{
    /// <summary>
    /// Ids of the mobile server features the modules check before offering what depends on them
    /// (the server lists the features it enables, see <see cref="Lantedor.Mobile.Interface.IFeatureManager"/>).
    /// </summary>
    public static class KnownFeatures
    {
        /// <summary>
        /// Alarms: the alarm list, alarm widgets and alarms on maps.
        /// </summary>
        public static readonly Guid AlarmsId = new("{5A7C0E21-3B9D-4F62-8E14-7D2A6C9B0F31}");

        /// <summary>
        /// Mobile video (the phone as a camera's client).
        /// </summary>
        public static readonly Guid MobileVideoId = new("{9E2B4D61-7C05-4A3F-B8D2-1F6E0A5C7B42}");

        /// <summary>
        /// Streaming the phone's own camera to Security Center.
        /// </summary>
        public static readonly Guid MobileVideoStreamingId = new("{2C8F6A13-0D4E-4B79-9A51-6E3D7F0B8C53}");

        /// <summary>
        /// H.264 video, available as of version 5.10.1.
        /// </summary>
        public static readonly Guid H264SupportAsOfV5_10_1Id = new("{7D1E9B35-4A6C-4F08-8B27-3C5A0E9D1F64}");

        /// <summary>
        /// Intrusion detection; the feature the intrusion detection module publishes.
        /// </summary>
        public static readonly Guid IntrusionDetectionId = new("{F6314195-56FA-43A7-AE0E-375FCCC1172D}");

        /// <summary>
        /// License plate management (AutoVu).
        /// </summary>
        public static readonly Guid LicensePlateManagementId = new("{CC9F1A05-21A1-475E-B3C3-2AC0C409C412}");

        /// <summary>
        /// Mission Control incidents.
        /// </summary>
        public static readonly Guid MissionControlId = new("{43de187a-5861-4eeb-b0f3-099192ba0e1b}");

        /// <summary>
        /// Threat levels: viewing and resetting the threat level from the side menu.
        /// </summary>
        public static readonly Guid ThreatLevelId = new("{4B6D8F20-1E3A-4C57-9D0B-8A2F6E4C1D75}");
    }
}
