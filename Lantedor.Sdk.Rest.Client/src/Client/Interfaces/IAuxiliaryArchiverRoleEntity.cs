/*
 * An auxiliary archiver role whose settings are settable properties, each tagged with a Field
 * attribute of the same name, plus three asynchronous reads for statistics, cameras and recording
 * modes. None of these members carries a FieldValidFlags attribute. The numeric types differ:
 * recording times are uint, the disk warning limit is ushort, and bandwidth, sizes, lengths and
 * periods are int, so assigned values must fit those ranges.
 */
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	public interface IAuxiliaryArchiverRoleEntity : IRoleEntity
	{
		[Field("ArchiveBackupMaxBandwidth")]
		int ArchiveBackupMaxBandwidth { get; set; }

		[Field("ArchiveFileSizeEnabled")]
		bool ArchiveFileSizeEnabled { get; set; }

		[Field("BackupRetentionPeriod")]
		int BackupRetentionPeriod { get; set; }

		[Field("DefaultManualRecordingTime")]
		uint DefaultManualRecordingTime { get; set; }

		[Field("DeleteOldFilesOnDiskFull")]
		bool DeleteOldFilesOnDiskFull { get; set; }

		/// <summary>
		/// As a ushort this limit is confined to 0 through 65535.
		/// </summary>
		[Field("DiskLoadWarningLimit")]
		ushort DiskLoadWarningLimit { get; set; }

		[Field("EnableAudioRecording")]
		bool EnableAudioRecording { get; set; }

		[Field("EnableAutomaticCleanup")]
		bool EnableAutomaticCleanup { get; set; }

		[Field("EnableMetadataRecording")]
		bool EnableMetadataRecording { get; set; }

		[Field("EnableThumbnailsRequests")]
		bool EnableThumbnailsRequests { get; set; }

		[Field("IsVideoWatermarking")]
		bool IsVideoWatermarking { get; set; }

		[Field("MaximumVideoLength")]
		int MaximumVideoLength { get; set; }

		[Field("MaximumVideoSize")]
		int MaximumVideoSize { get; set; }

		[Field("PostEventRecordingTime")]
		uint PostEventRecordingTime { get; set; }

		[Field("PreEventRecordingTime")]
		uint PreEventRecordingTime { get; set; }

		[Field("ProtectedVideoThreshold")]
		int ProtectedVideoThreshold { get; set; }

		/// <summary>
		/// Statistics come back as a generic field object rather than a dedicated typed interface.
		/// </summary>
		Task<IFieldObject> GetArchiverStatsAsync();

		Task<ObservableCollection<IEntity>> GetCamerasAsync(IQueryFilter query = null);

		Task<ObservableCollection<IAuxRecordingMode>> GetRecordingModesAsync();
	}
}
