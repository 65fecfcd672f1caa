/*
 * Exposes an archiver role's settings as typed properties and its linked data as asynchronous
 * relation queries, built on the RoleEntity base. Each property getter and setter passes a string
 * key to the inherited GetField and SetField, so values are kept by the base class rather than in
 * fields declared here. The relation methods hand a relation name to inherited helpers and return
 * those helpers' tasks directly. The nested AuxRecordingMode type models one entry of the
 * recording-mode relation and sets its own starting field values.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// The attribute names the IAuxiliaryArchiverRoleEntity interface together with this concrete
    /// class, the same pair the class declaration inherits from.
    /// </summary>
    [EntityType(typeof(IAuxiliaryArchiverRoleEntity), typeof(AuxiliaryArchiverRoleEntity))]
    public class AuxiliaryArchiverRoleEntity : RoleEntity, IAuxiliaryArchiverRoleEntity
    {
        /// <summary>
        /// Every property here uses one identical key string in its Field attribute, its getter and
        /// its setter; a getter and setter with different keys would no longer read back what was
        /// written.
        /// </summary>
        [Field("ArchiveBackupMaxBandwidth")]
        public int ArchiveBackupMaxBandwidth
        {
            // The type argument given to GetField matches the property's declared type: int here,
            // uint for the recording times, ushort for DiskLoadWarningLimit and bool for the
            // flags.
            get { return GetField<int>("ArchiveBackupMaxBandwidth"); }
            set { SetField(value, "ArchiveBackupMaxBandwidth"); }
        }

        [Field("ArchiveFileSizeEnabled")]
        public bool ArchiveFileSizeEnabled
        {
            get { return GetField<bool>("ArchiveFileSizeEnabled"); }
            set { SetField(value, "ArchiveFileSizeEnabled"); }
        }

        [Field("BackupRetentionPeriod")]
        public int BackupRetentionPeriod
        {
            get { return GetField<int>("BackupRetentionPeriod"); }
            set { SetField(value, "BackupRetentionPeriod"); }
        }

        [Field("DefaultManualRecordingTime")]
        public uint DefaultManualRecordingTime
        {
            get { return GetField<uint>("DefaultManualRecordingTime"); }
            set { SetField(value, "DefaultManualRecordingTime"); }
        }

        [Field("DeleteOldFilesOnDiskFull")]
        public bool DeleteOldFilesOnDiskFull
        {
            get { return GetField<bool>("DeleteOldFilesOnDiskFull"); }
            set { SetField(value, "DeleteOldFilesOnDiskFull"); }
        }

        [Field("DiskLoadWarningLimit")]
        public ushort DiskLoadWarningLimit
        {
            get { return GetField<ushort>("DiskLoadWarningLimit"); }
            set { SetField(value, "DiskLoadWarningLimit"); }
        }

        [Field("EnableAudioRecording")]
        public bool EnableAudioRecording
        {
            get { return GetField<bool>("EnableAudioRecording"); }
            set { SetField(value, "EnableAudioRecording"); }
        }

        [Field("EnableAutomaticCleanup")]
        public bool EnableAutomaticCleanup
        {
            get { return GetField<bool>("EnableAutomaticCleanup"); }
            set { SetField(value, "EnableAutomaticCleanup"); }
        }

        [Field("EnableMetadataRecording")]
        public bool EnableMetadataRecording
        {
            get { return GetField<bool>("EnableMetadataRecording"); }
            set { SetField(value, "EnableMetadataRecording"); }
        }

        [Field("EnableThumbnailsRequests")]
        public bool EnableThumbnailsRequests
        {
            get { return GetField<bool>("EnableThumbnailsRequests"); }
            set { SetField(value, "EnableThumbnailsRequests"); }
        }

        [Field("IsVideoWatermarking")]
        public bool IsVideoWatermarking
        {
            get { return GetField<bool>("IsVideoWatermarking"); }
            set { SetField(value, "IsVideoWatermarking"); }
        }


        [Field("MaximumVideoLength")]
        public int MaximumVideoLength
        {
            get { return GetField<int>("MaximumVideoLength"); }
            set { SetField(value, "MaximumVideoLength"); }
        }

        [Field("MaximumVideoSize")]
        public int MaximumVideoSize
        {
            get { return GetField<int>("MaximumVideoSize"); }
            set { SetField(value, "MaximumVideoSize"); }
        }

        [Field("PostEventRecordingTime")]
        public uint PostEventRecordingTime
        {
            get { return GetField<uint>("PostEventRecordingTime"); }
            set { SetField(value, "PostEventRecordingTime"); }
        }

        [Field("PreEventRecordingTime")]
        public uint PreEventRecordingTime
        {
            get { return GetField<uint>("PreEventRecordingTime"); }
            set { SetField(value, "PreEventRecordingTime"); }
        }

        [Field("ProtectedVideoThreshold")]
        public int ProtectedVideoThreshold
        {
            get { return GetField<int>("ProtectedVideoThreshold"); }
            set { SetField(value, "ProtectedVideoThreshold"); }
        }

        /// <summary>
        /// Adds no state of its own; all field storage comes from the base class.
        /// </summary>
        public AuxiliaryArchiverRoleEntity()
        {
        }

        /// <summary>
        /// Hands the source entity to the RoleEntity constructor and copies nothing further in this
        /// class.
        /// </summary>
        public AuxiliaryArchiverRoleEntity(IEntity source) : base(source)
        {
        }

        /// <summary>
        /// Returns the base helper's task for the "ArchiverStats" relation without awaiting it,
        /// with FieldObject as the concrete type and the result exposed as IFieldObject.
        /// </summary>
        public Task<IFieldObject> GetArchiverStatsAsync()
        {
            return GetDataRelationAsync<FieldObject, IFieldObject>("ArchiverStats");
        }

        /// <summary>
        /// The optional query, including a null default, is passed unchanged to
        /// GetGuidRelationAsync together with the "Cameras" relation name and the "Id" key.
        /// </summary>
        public Task<ObservableCollection<IEntity>> GetCamerasAsync(IQueryFilter query = null)
        {
            return GetGuidRelationAsync("Cameras", "Id", false, query);
        }
        
        /// <summary>
        /// Requests the "RecordingModes" relation with AuxRecordingMode as the concrete type, so
        /// each item in the returned collection is seen through IAuxRecordingMode.
        /// </summary>
        public Task<ObservableCollection<IAuxRecordingMode>> GetRecordingModesAsync()
        {
            return GetFieldObjectRelationAsync<AuxRecordingMode, IAuxRecordingMode>("RecordingModes", "Id", true, true);
        }
        
        /// <summary>
        /// One recording-mode entry with an integer Id, a Mode string and an optional ScheduleId,
        /// stored through the same FieldObject accessors as the outer entity's properties.
        /// </summary>
        public class AuxRecordingMode : FieldObject, IAuxRecordingMode
        {
            /// <summary>
            /// Its key matches the "Id" key that GetRecordingModesAsync passes for this relation.
            /// </summary>
            [Field("Id")]
            public int Id
            {
                get { return GetField<int>("Id"); }
                set { SetField(value, "Id"); }
            }

            [Field("Mode")]
            public string Mode
            {
                // Uses the untyped GetField overload, unlike the other properties, which pass a
                // type argument.
                get { return GetField("Mode"); }
                set { SetField(value, "Mode"); }
            }

            [Field("ScheduleId")]
            public Guid? ScheduleId
            {
                get { return GetField<Guid?>("ScheduleId"); }
                set { SetField(value, "ScheduleId"); }
            }
            
            /// <summary>
            /// Runs the base initialization first and then applies this type's starting values for
            /// Id, Mode and ScheduleId, so these three are set after whatever the base assigns.
            /// </summary>
            public override void InitializeAllFields()
            {
                base.InitializeAllFields();
                SetField("Id", 0);
                SetField("Mode", "");
                SetField("ScheduleId", Guid.Empty);
            }
        }
    }
}
