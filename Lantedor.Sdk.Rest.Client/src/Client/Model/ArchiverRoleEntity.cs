namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    using Lantedor.Sdk.Rest.Client.Attributes;
    using Lantedor.Sdk.Rest.Client.Client.Interfaces;
    using Lantedor.Sdk.Rest.Client.Helpers;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;


    /// <summary>
    /// An archiver Role
    /// </summary>
    [EntityType(typeof(IArchiverRoleEntity), typeof(ArchiverRoleEntity))]
    public class ArchiverRoleEntity : RoleEntity, IArchiverRoleEntity
    {
        /// <summary>
        /// Field for the archive bandwidth (in K/s). 0 - unlimited bandwidth
        /// </summary>
        [Field()]
        public uint ArchiveBackupMaxBandwidth
        {
            // This is a uint, so the documented maximum of 4294967294 fits and negative numbers
            // cannot be set.
            get { return GetField<uint>("ArchiveBackupMaxBandwidth"); }
            set { SetField(value, "ArchiveBackupMaxBandwidth"); }
        }

        /// <summary>
        /// Field for whether the archive file size limit is enabled
        /// </summary>
        [Field()]
        public bool ArchiveFileSizeEnabled
        {
            get { return GetField<bool>("ArchiveFileSizeEnabled"); }
            set { SetField(value, "ArchiveFileSizeEnabled"); }
        }

        /// <summary>
        /// Field for the archiving load threshold
        /// </summary>
        [Field()]
        public int ArchivingLoadThreshold
        {
            get { return GetField<int>("ArchivingLoadThreshold"); }
            set { SetField(value, "ArchivingLoadThreshold"); }
        }

        /// <summary>
        /// Field for Audio recording scenario.
        /// </summary>
        [Field()]
        public bool AudioRecording
        {
            get { return GetField<bool>("AudioRecording"); }
            set { SetField(value, "AudioRecording"); }
        }

        /// <summary>
        /// Field for auto-discovery area
        /// </summary>
        [Field()]
        public Guid AutodiscoverArea
        {
            // This is a Guid field and reads as a Guid through GetField.
            get { return GetField<Guid>("AutodiscoverArea"); }
            set { SetField(value, "AutodiscoverArea"); }
        }

        /// <summary>
        /// Field for Backup retention period.
        /// </summary>
        [Field()]
        public int BackupRetentionPeriod
        {
            get { return GetField<int>("BackupRetentionPeriod"); }
            set { SetField(value, "BackupRetentionPeriod"); }
        }

        /// <summary>
        /// Field for Default manual recording time.
        /// </summary>
        [Field()]
        public uint DefaultManualRecordingTime
        {
            // This is a uint, so negative durations cannot be stored. The same applies to the
            // pre-event and post-event times.
            get { return GetField<uint>("DefaultManualRecordingTime"); }
            set { SetField(value, "DefaultManualRecordingTime"); }
        }

        /// <summary>
        /// Field for Delete older files when disk is full option
        /// </summary>
        [Field()]
        public bool DeleteOldFilesOnDiskFull
        {
            get { return GetField<bool>("DeleteOldFilesOnDiskFull"); }
            set { SetField(value, "DeleteOldFilesOnDiskFull"); }
        }

        /// <summary>
        /// Field for Whether to enable data consolidation.
        /// </summary>
        [Field()]
        public bool EnableArchiveConsolidation
        {
            get { return GetField<bool>("EnableArchiveConsolidation"); }
            set { SetField(value, "EnableArchiveConsolidation"); }
        }

        /// <summary>
        /// Field for whether or not to enable or disable data automatic cleanup
        /// </summary>
        [Field()]
        public bool EnableAutomaticCleanup
        {
            get { return GetField<bool>("EnableAutomaticCleanup"); }
            set { SetField(value, "EnableAutomaticCleanup"); }
        }

        /// <summary>
        /// Field for whether or not to use cloud archives.
        /// </summary>
        [Field()]
        public bool EnableCloudArchives
        {
            get { return GetField<bool>("EnableCloudArchives"); }
            set { SetField(value, "EnableCloudArchives"); }
        }

        /// <summary>
        /// Field when to serve playback request on the edge. Not applicable to Digital Sabotage recordings
        /// </summary>
        [Field()]
        public bool EnableEdgePlaybackRequests
        {
            get { return GetField<bool>("EnableEdgePlaybackRequests"); }
            set { SetField(value, "EnableEdgePlaybackRequests"); }
        }

        /// <summary>
        /// Field for whether or not to allow forensic search thumbnail requests from Security Center applications.
        /// </summary>
        [Field()]
        public bool EnableThumbnailsRequests
        {
            get { return GetField<bool>("EnableThumbnailsRequests"); }
            set { SetField(value, "EnableThumbnailsRequests"); }
        }

        /// <summary>
        /// Field for Encrypt archives using authentication key
        /// </summary>
        [Field()]
        public bool EncryptionEnabled
        {
            get { return GetField<bool>("EncryptionEnabled"); }
            set { SetField(value, "EncryptionEnabled"); }
        }

        /// <summary>
        /// Field for the encryption's type. It should be either None, SHA1, or SHA256
        /// </summary>
        [Field()]
        public string EncryptionType
        {
            // Any string is accepted here and passed to SetField unchanged. Nothing on this side
            // restricts it to the three listed values.
            get { return GetField("EncryptionType"); }
            set { SetField(value, "EncryptionType"); }
        }

        /// <summary>
        /// Field for Whether to enable video watermarking
        /// </summary>
        [Field()]
        public bool IsVideoWatermarking
        {
            get { return GetField<bool>("IsVideoWatermarking"); }
            set { SetField(value, "IsVideoWatermarking"); }
        }

        /// <summary>
        /// Field for the number of simultaneous video downloads
        /// </summary>
        [Field()]
        public int MaximumSimultaneousDownload
        {
            get { return GetField<int>("MaximumSimultaneousDownload"); }
            set { SetField(value, "MaximumSimultaneousDownload"); }
        }

        /// <summary>
        /// Field for the maximum length of recorded videos - seconds
        /// </summary>
        [Field()]
        public int MaximumVideoLenght
        {
            // The key string must stay spelled exactly as written, since it is the name used to
            // read and write the field. For example, a value of 3600 means recordings of at most
            // one hour.
            get { return GetField<int>("MaximumVideoLenght"); }
            set { SetField(value, "MaximumVideoLenght"); }
        }

        /// <summary>
        /// Field for the max file size (in millions of bytes) for a single video file. 0 - No limit
        /// </summary>
        [Field()]
        public int MaximumVideoSize
        {
            // For example, 500 allows about 500,000,000 bytes per file.
            get { return GetField<int>("MaximumVideoSize"); }
            set { SetField(value, "MaximumVideoSize"); }
        }

        /// <summary>
        /// Field for Metadata recording property.
        /// </summary>
        [Field()]
        public bool MetadataRecording
        {
            get { return GetField<bool>("MetadataRecording"); }
            set { SetField(value, "MetadataRecording"); }
        }

        /// <summary>
        /// Field for the post-event recording time.
        /// </summary>
        [Field()]
        public uint PostEventRecordingTime
        {
            // Like the pre-event time, this is a uint with no upper bound checked here.
            get { return GetField<uint>("PostEventRecordingTime"); }
            set { SetField(value, "PostEventRecordingTime"); }
        }

        /// <summary>
        /// Field for the pre-event recording time.
        /// </summary>
        [Field()]
        public uint PreEventRecordingTime
        {
            get { return GetField<uint>("PreEventRecordingTime"); }
            set { SetField(value, "PreEventRecordingTime"); }
        }

        /// <summary>
        /// Field for main archiver for redundancy
        /// </summary>
        [Field()]
        public string PrimaryArchiverId
        {
            // This property has no setter, so the value can only be read through this class and is
            // never sent back from here.
            get { return GetField("PrimaryArchiverId"); }
        }

        /// <summary>
        /// Field for  When the space used by fortified data is above a specified percentage, archived data is backed up at a higher priority
        /// </summary>
        [Field()]
        public int ProtectedVideoThreshold
        {
            // This is a percentage, for example 80 means the higher backup priority applies once
            // fortified data uses more than 80 percent.
            get { return GetField<int>("ProtectedVideoThreshold"); }
            set { SetField(value, "ProtectedVideoThreshold"); }
        }

        /// <summary>
        /// Field for Whether or not we should use redundant arving.
        /// </summary>
        [Field()]
        public bool RedundantArchiving
        {
            get { return GetField<bool>("RedundantArchiving"); }
            set { SetField(value, "RedundantArchiving"); }
        }

        /// <summary>
        /// Field for Telnet enable flag
        /// </summary>
        [Field()]
        public bool TelnetEnabled
        {
            get { return GetField<bool>("TelnetEnabled"); }
            set { SetField(value, "TelnetEnabled"); }
        }

        /// <summary>
        /// Field for Telnet password
        /// </summary>
        [Field()]
        public string TelnetPassword
        {
            // This is stored and returned as a plain string through the same field mechanism as
            // every other property.
            get { return GetField("TelnetPassword"); }
            set { SetField(value, "TelnetPassword"); }
        }

        /// <summary>
        /// Empty Constructor
        /// </summary>
        public ArchiverRoleEntity() : base()
        {

        }

        /// <summary>
        /// Constructor from IEntity 
        /// </summary>
        public ArchiverRoleEntity(IEntity source) : base(source)
        {

        }

        public Task<ObservableCollection<IAdvanceSetting>> GetAdvancedSettingsAsync()
        {
            return GetFieldObjectRelationAsync<AdvanceSetting, IAdvanceSetting>("AdvancedSettings", "Id", false, true);
        }

        public override Task<ObservableCollection<IEntity>> GetAgentsAsync(IQueryFilter query = null)
        {
            // This overrides the RoleEntity version. It passes false as the third argument, where
            // the camera and video unit queries pass true.
            return GetGuidRelationAsync("Agents", "Id", false, query);
        }

        public Task<ObservableCollection<IEntity>> GetCamerasAsync(IQueryFilter query = null)
        {
            // A null query is the default. It is forwarded as-is to GetGuidRelationAsync.
            return GetGuidRelationAsync("Cameras", "Id", true, query);
        }

        public Task<ObservableCollection<IEncryptionCertificate>> GetEncryptionCertificatesAsync()
        {
            // This is the only field-object relation here whose last argument is false. The
            // element type comes from CameraEntity rather than a nested class of this role.
            return GetFieldObjectRelationAsync<CameraEntity.EncryptionCertificate, IEncryptionCertificate>("EncryptionCertificates", "Id", false, false);
        }

        public Task<ObservableCollection<IExtension>> GetExtensionsAsync()
        {
            return GetFieldObjectRelationAsync<Extension, IExtension>("Extensions", "Id", false, true);
        }

        public Task<INTPSetting> GetNTPSettingsAsync()
        {
            // This returns a single object rather than a collection, unlike the list relations
            // above.
            return GetDataRelationAsync<NTPSetting, INTPSetting>("NTPSettings", true);
        }

        public Task<ObservableCollection<IRecordingMode>> GetRecordingModesAsync()
        {
            // The element type is CameraEntity.RecordingMode, shared with the camera model instead
            // of being declared here.
            return GetFieldObjectRelationAsync<CameraEntity.RecordingMode, IRecordingMode>("RecordingModes", "Id", false, true);
        }

        public Task<IVideoQualityPreset> GetVideoQualityPresetsAsync()
        {
            // This is also a single object, built as a VideoQualityPreset from the
            // "VideoQualityPresets" data.
            return GetDataRelationAsync<VideoQualityPreset, IVideoQualityPreset>("VideoQualityPresets", true);
        }

        public Task<ObservableCollection<IEntity>> GetVideoUnitsAsync(IQueryFilter query = null)
        {
            // This is the same relation call as for cameras, only under the "VideoUnits" path.
            return GetGuidRelationAsync("VideoUnits", "Id", true, query);
        }

        public class VideoQualityPreset : FieldObject, IVideoQualityPreset
        {
            /// <summary>
            /// Field for the frame rate in frames per second
            /// </summary>
            [Field()]
            public int FrameRate
            {
                get { return GetField<int>("FrameRate"); }
                set { SetField(value, "FrameRate"); }
            }

            /// <summary>
            /// Field for the media transmission resolution.
            /// </summary>
            [Field()]
            public string Resolution
            {
                get { return GetField("Resolution"); }
                set { SetField(value, "Resolution"); }
            }

            /// <inheritdoc />
            public override void InitializeAllFields()
            {
                // FrameRate starts at 0 and Resolution at an empty string until real values are
                // loaded or set.
                SetField("FrameRate", 0);
                SetField("Resolution", "");
            }
        }

        /// <summary>
        /// An NTP Setting
        /// </summary>
        public class NTPSetting : FieldObject, INTPSetting
        {
            /// <summary>
            /// Field for The polling frequency in seconds.
            /// </summary>
            [Field()]
            public int? PollTimeout
            {
                // The value is in seconds, for example 60 polls once a minute. It may be null when
                // the server omits it.
                get { return GetField<int?>("PollTimeout"); }
                set { SetField(value, "PollTimeout"); }
            }

            /// <summary>
            /// Field for the port of the NTP service.
            /// </summary>
            [Field()]
            public int? Port
            {
                // This is a nullable int. Nothing in this class checks that it is in the valid
                // port range.
                get { return GetField<int?>("Port"); }
                set { SetField(value, "Port"); }
            }

            /// <summary>
            /// Field for the IP address or DNS name of the time server.
            /// </summary>
            [Field()]
            public string Server
            {
                get { return GetField("Server"); }
                set { SetField(value, "Server"); }
            }

            /// <inheritdoc />
            public override void InitializeAllFields()
            {
                // PollTimeout and Port are nullable, but initialization sets them to 0, not null.
                // Code that checks for null will therefore not see a missing value after this
                // call.
                SetField("PollTimeout", 0);
                SetField("Port", 0);
                SetField("Server", "");
            }
        }

        /// <summary>
        /// An Extension
        /// </summary>
        public class Extension : FieldObjectWithRelations, IExtension
        {
            /// <summary>
            /// Field for the extension ID on this role. 
            /// </summary>
            [Field()]
            public Guid Id
            {
                get { return GetField<Guid>("Id"); }
                set { SetField(value, "Id"); }
            }

            /// <summary>
            /// Field for handles the extension type of this extension, can be archiver or directory.
            /// </summary>
            [Field()]
            public Guid ExtensionType
            {
                get { return GetField<Guid>("ExtensionType"); }
                set { SetField(value, "ExtensionType"); }
            }

            /// <summary>
            /// Field for whether a username and password have to be provided with every web request.
            /// </summary>
            [Field()]
            public bool RefuseBasicAuthentication
            {
                get { return GetField<bool>("RefuseBasicAuthentication"); }
                set { SetField(value, "RefuseBasicAuthentication"); }
            }

            /// <summary>
            /// These are the advanced settings of this one extension, separate from the role-level
            /// settings returned by the outer GetAdvancedSettingsAsync.
            /// </summary>
            public Task<ObservableCollection<IAdvanceSetting>> GetAdvancedSettingsAsync()
            {
                // The relation path is built from this extension's Id, so Id must be filled in
                // before the call. The advanced settings under an extension are keyed by "Name",
                // while the role-level list uses "Id".
                return GetFieldObjectRelationAsync<AdvanceSetting, IAdvanceSetting>($"Extensions/{Id}/AdvancedSettings", "Name", false, true);
            }

            /// <inheritdoc />
            public override void InitializeAllFields()
            {
                // Id starts as Guid.Empty here. It has to be replaced before
                // GetAdvancedSettingsAsync builds its path from it.
                SetField("Id", Guid.Empty);
                SetField("ExtensionType", Guid.Empty);
                SetField("RefuseBasicAuthentication", false);
            }
        }

        /// <summary>
        /// An Advance Setting
        /// </summary>
        public class AdvanceSetting : FieldObject, IAdvanceSetting
        {
            /// <summary>
            /// Field for The key of the AdvancedSettings.
            /// </summary>
            [Field()]
            public string Name
            {
                get { return GetField("Name"); }
                set { SetField(value, "Name"); }
            }

            /// <summary>
            /// Field for the value that will be assigned to the key under AdvancedSettings.
            /// </summary>
            [Field()]
            public string Value
            {
                get { return GetField("Value"); }
                set { SetField(value, "Value"); }
            }

            /// <inheritdoc />
            public override void InitializeAllFields()
            {
                // Name and Value both start as empty strings, so a fresh setting has a blank key
                // until Name is set.
                SetField("Name", "");
                SetField("Value", "");
            }
        }
    }
}
