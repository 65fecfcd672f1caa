/*
 * Defines the copy-configuration option strings as constants whose text equals each identifier,
 * and gathers every one of them, None first, in Values in declaration order. Callers can match an
 * option with a switch on the constants or test membership with Values.Contains.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text.Json.Serialization;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    public class CopyConfigOption
    {
        /// <summary>
        /// None is a regular member at index 0 of Values, so a membership check accepts it.
        /// </summary>
        public const string None = "None";

        public const string Properties = "Properties";

        public const string Actions = "Actions";

        public const string AttachedEntities = "AttachedEntities";

        public const string Recipients = "Recipients";

        public const string Alarms = "Alarms";

        public const string Members = "Members";

        public const string CustomFields = "CustomFields";

        public const string UserGroup = "UserGroup";

        public const string AccessRule = "AccessRule";

        public const string Privileges = "Privileges";

        public const string Security = "Security";

        public const string Workspace = "Workspace";

        public const string Network = "Network";

        public const string Synchronization = "Synchronization";

        public const string TimeZone = "TimeZone";

        /// <summary>
        /// Camera is at index 16 of Values, since the order there follows these declarations one
        /// for one.
        /// </summary>
        public const string Camera = "Camera";

        public const string UnlockSchedule = "UnlockSchedule";

        public const string Options = "Options";

        public const string State = "State";

        public const string Badge = "Badge";

        public const string CardholderGroup = "CardholderGroup";

        public const string VideoQuality = "VideoQuality";

        public const string BoostQuality = "BoostQuality";

        /// <summary>
        /// StreamUsage, Recording, MotionDetection, Ptz, VisualTracking and PrivacyProtection carry
        /// the same text as constants in CameraFeatureCapabilties, so the raw string alone does not
        /// show which set it belongs to.
        /// </summary>
        public const string StreamUsage = "StreamUsage";

        public const string Recording = "Recording";

        public const string MotionDetection = "MotionDetection";

        public const string Attributes = "Attributes";

        public const string SpecificSettings = "SpecificSettings";

        public const string Audio = "Audio";

        /// <summary>
        /// Inside this class the name Path resolves to this constant, so any added code here that
        /// needs System.IO.Path must write it fully qualified.
        /// </summary>
        public const string Path = "Path";

        public const string AdvancedProperties = "AdvancedProperties";

        public const string Hotlists = "Hotlists";

        public const string Permits = "Permits";

        public const string ParkingLot = "ParkingLot";

        public const string Color = "Color";

        public const string Ptz = "Ptz";

        public const string Encryption = "Encryption";

        public const string AccessRights = "AccessRights";

        public const string LprCameras = "LprCameras";

        public const string ParkingZoneRules = "ParkingZoneRules";

        public const string Enforcement = "Enforcement";

        public const string Map = "Map";

        public const string VisualTracking = "VisualTracking";

        public const string PrivacyProtection = "PrivacyProtection";

        public const string PermitRestriction = "PermitRestriction";

        public const string Credentials = "Credentials";

        /// <summary>
        /// Each element is a compile-time constant, so the list is complete on first access. A new
        /// option must be added both as a constant and to this list, or Values.Contains will reject
        /// its string.
        /// </summary>
        public static List<string> Values { get; private set; } = new List<string> { None, Properties, Actions, AttachedEntities, Recipients, Alarms, Members, CustomFields, UserGroup, AccessRule, Privileges, Security, Workspace, Network, Synchronization, TimeZone, Camera, UnlockSchedule, Options, State, Badge, CardholderGroup, VideoQuality, BoostQuality, StreamUsage, Recording, MotionDetection, Attributes, SpecificSettings, Audio, Path, AdvancedProperties, Hotlists, Permits, ParkingLot, Color, Ptz, Encryption, AccessRights, LprCameras, ParkingZoneRules, Enforcement, Map, VisualTracking, PrivacyProtection, PermitRestriction, Credentials };
    }
}
