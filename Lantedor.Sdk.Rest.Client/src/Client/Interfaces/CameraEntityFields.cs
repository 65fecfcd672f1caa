/*
 * Collects the property names of a camera entity as string constants. Through
 * LocatableEntityFields it also reaches the location names and, further up, the general names of
 * EntityFields, so CameraEntityFields.LatitudeField and CameraEntityFields.NameField both resolve.
 * Each value is the constant's name without the Field suffix. The names fall into audio,
 * recording, encryption, federation, locking and PTZ groups.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Inherited constants are static members, so they are reached through the class name without
    /// creating an instance.
    /// </summary>
    public class CameraEntityFields : LocatableEntityFields
    {
        /// <summary>
        /// Same string as ArchiverRoleEntityFields.AudioRecordingField, declared separately.
        /// </summary>
        public const string AudioRecordingField = "AudioRecording";
        public const string AudioStreamInField = "AudioStreamIn";
        public const string AudioStreamOutField = "AudioStreamOut";
        public const string AutomaticCleanupField = "AutomaticCleanup";
        public const string CameraSubTypeField = "CameraSubType";
        public const string DefaultManualRecordingTimeField = "DefaultManualRecordingTime";
        public const string EncryptionEnabledField = "EncryptionEnabled";
        public const string EncryptionTypeField = "EncryptionType";
        public const string ExternalSystemTypeField = "ExternalSystemType";
        public const string FederationStreamUsageField = "FederationStreamUsage";
        /// <summary>
        /// The three Federation names are separate keys, with values "FederationStreamUsage",
        /// "FederationUserId" and "FederationUserSecurityLevel".
        /// </summary>
        public const string FederationUserIdField = "FederationUserId";
        public const string FederationUserSecurityLevelField = "FederationUserSecurityLevel";
        public const string IsDVRInputField = "IsDVRInput";
        public const string IsEdgeAnalyticsCameraField = "IsEdgeAnalyticsCamera";
        public const string IsLicensedCameraField = "IsLicensedCamera";
        public const string IsManagedArchiverField = "IsManagedArchiver";
        public const string IsNativeField = "IsNative";
        public const string IsPluginCameraField = "IsPluginCamera";
        public const string IsPrivacyProtectedField = "IsPrivacyProtected";
        /// <summary>
        /// The three LockingUser names and LockStateField form the locking group; each is its own
        /// string.
        /// </summary>
        public const string LockingUserAppIdField = "LockingUserAppId";
        public const string LockingUserIdField = "LockingUserId";
        public const string LockingUserInfoField = "LockingUserInfo";
        public const string LockStateField = "LockState";
        public const string MetadataRecordingField = "MetadataRecording";
        public const string OmnicastCameraGuidField = "OmnicastCameraGuid";
        /// <summary>
        /// These pre- and post-event names equal the ones in the archiver role classes string for
        /// string.
        /// </summary>
        public const string PostEventRecordingTimeField = "PostEventRecordingTime";
        public const string PreEventRecordingTimeField = "PreEventRecordingTime";
        /// <summary>
        /// The Ptz names through PtzSpecificConfigField are ten separate keys;
        /// PtzIdleActionNumberField is its own name, not an index attached to PtzIdleActionField.
        /// </summary>
        public const string PtzAddressField = "PtzAddress";
        public const string PtzCapabilitiesField = "PtzCapabilities";
        public const string PtzIdleActionField = "PtzIdleAction";
        public const string PtzIdleActionNumberField = "PtzIdleActionNumber";
        public const string PtzIdleDelayField = "PtzIdleDelay";
        public const string PtzLockDelayField = "PtzLockDelay";
        public const string PtzLockStateTimeUpField = "PtzLockStateTimeUp";
        public const string PtzProtocolField = "PtzProtocol";
        public const string PtzSerialPortIdField = "PtzSerialPortId";
        public const string PtzSpecificConfigField = "PtzSpecificConfig";
        public const string RecordingLengthField = "RecordingLength";
        public const string RecordingStateField = "RecordingState";
        public const string RedundantArchivingField = "RedundantArchiving";
        /// <summary>
        /// "RetentionPeriod" differs from the "BackupRetentionPeriod" names in the archiver
        /// classes.
        /// </summary>
        public const string RetentionPeriodField = "RetentionPeriod";
        public const string RoleTypeField = "RoleType";
        public const string SignalStateField = "SignalState";
        public const string StreamGroupIdField = "StreamGroupId";
        public const string TailingField = "Tailing";
        public const string ThumbnailIdField = "ThumbnailId";
        /// <summary>
        /// "Unit" is the same string DeviceEntityFields and InterfaceModuleEntityFields declare for
        /// their UnitField.
        /// </summary>
        public const string UnitField = "Unit";
        public const string UseCustomRecordingSettingsField = "UseCustomRecordingSettings";
        public const string VideoEncoderDeviceField = "VideoEncoderDevice";
    }
}
