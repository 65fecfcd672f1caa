/*
 * Describes a camera as a locatable entity: its settings and state are properties tagged with a
 * same-named Field attribute, and its actions and lookups are asynchronous methods. Many
 * properties are getter-only and can only be read here; those with setters cover recording and
 * archive options, encryption, the stream group and the lock state. Lock and state fields share
 * FieldValidFlags 1024, and a few methods carry flags as well. Commands return an IRestResponse,
 * while lookups return collections of typed info objects.
 */
using Lantedor.Sdk.Rest.Client.Attributes;
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	public interface ICameraEntity : ILocatableEntity
	{
		[Field("AudioRecording")]
		bool AudioRecording { get; set; }

		/// <summary>
		/// Read-only Guid, as is AudioStreamOut below.
		/// </summary>
		[Field("AudioStreamIn")]
		Guid AudioStreamIn
		{
			get;
		}

		[Field("AudioStreamOut")]
		Guid AudioStreamOut
		{
			get;
		}

		[Field("AutomaticCleanup")]
		bool AutomaticCleanup { get; set; }

		/// <summary>
		/// True when the camera comes from a federated directory.
		/// </summary>
		[Field("IsFederatedDirectory")]
		bool IsFederatedDirectory { get; }

		/// <summary>
		/// How the camera's web address is shown to users.
		/// </summary>
		[Field("UrlDisplayMode")]
		string UrlDisplayMode { get; }

		/// <summary>
		/// The subtype, external system type and the Is... flags that follow are getter-only, so
		/// they describe the camera rather than configure it.
		/// </summary>
		[Field("CameraSubType")]
		string CameraSubType
		{
			get;
		}

		[Field("DefaultManualRecordingTime")]
		uint DefaultManualRecordingTime { get; set; }

		[Field("EncryptionEnabled")]
		bool EncryptionEnabled { get; set; }

		[Field("EncryptionType")]
		string EncryptionType { get; set; }

		[Field("ExternalSystemType")]
		string ExternalSystemType
		{
			get;
		}

		[Field("FederationStreamUsage")]
		string FederationStreamUsage
		{
			get;
		}

		/// <summary>
		/// FederationUserId and FederationUserSecurityLevel are read-only; as a byte, the level
		/// ranges from 0 to 255.
		/// </summary>
		[Field("FederationUserId")]
		Guid FederationUserId
		{
			get;
		}

		[Field("FederationUserSecurityLevel")]
		byte FederationUserSecurityLevel
		{
			get;
		}

		[Field("IsDVRInput")]
		bool IsDVRInput
		{
			get;
		}

		[Field("IsEdgeAnalyticsCamera")]
		bool IsEdgeAnalyticsCamera
		{
			get;
		}

		[Field("IsLicensedCamera")]
		bool IsLicensedCamera
		{
			get;
		}

		[Field("IsManagedArchiver")]
		bool IsManagedArchiver
		{
			get;
		}

		[Field("IsNative")]
		bool IsNative
		{
			get;
		}

		[Field("IsPluginCamera")]
		bool IsPluginCamera
		{
			get;
		}

		/// <summary>
		/// IsPrivacyProtected is the only property here with flag value 2; the same value marks
		/// GetBlockCameraInfoAsync and GetLensAsync.
		/// </summary>
		[Field("IsPrivacyProtected")]
		[FieldValidFlags(2)]
		bool IsPrivacyProtected
		{
			get;
		}

		/// <summary>
		/// LockingUserAppId, LockingUserId, LockState, PtzLockStateTimeUp, RecordingState and
		/// SignalState all share flag value 1024, while LockingUserInfo carries none.
		/// </summary>
		[Field("LockingUserAppId")]
		[FieldValidFlags(1024)]
		Guid LockingUserAppId
		{
			get;
		}

		[Field("LockingUserId")]
		[FieldValidFlags(1024)]
		Guid LockingUserId
		{
			get;
		}

		/// <summary>
		/// Typed as object, so callers must inspect or cast the value themselves.
		/// </summary>
		[Field("LockingUserInfo")]
		object LockingUserInfo
		{
			get;
		}

		/// <summary>
		/// LockState is the one lock field with a setter; the locking user Guids and
		/// PtzLockStateTimeUp can only be read.
		/// </summary>
		[Field("LockState")]
		[FieldValidFlags(1024)]
		string LockState { get; set; }

		[Field("MetadataRecording")]
		bool MetadataRecording { get; set; }

		[Field("OmnicastCameraGuid")]
		Guid OmnicastCameraGuid
		{
			get;
		}

		[Field("PostEventRecordingTime")]
		uint PostEventRecordingTime { get; set; }

		[Field("PreEventRecordingTime")]
		uint PreEventRecordingTime { get; set; }

		/// <summary>
		/// The Ptz values are all read-only here; PTZ actions are exposed as methods further down.
		/// </summary>
		[Field("PtzAddress")]
		int PtzAddress
		{
			get;
		}

		[Field("PtzCapabilities")]
		string PtzCapabilities
		{
			get;
		}

		[Field("PtzIdleAction")]
		string PtzIdleAction
		{
			get;
		}

		[Field("PtzIdleActionNumber")]
		int PtzIdleActionNumber
		{
			get;
		}

		[Field("PtzIdleDelay")]
		int PtzIdleDelay
		{
			get;
		}

		[Field("PtzLockDelay")]
		int PtzLockDelay
		{
			get;
		}

		[Field("PtzLockStateTimeUp")]
		[FieldValidFlags(1024)]
		DateTime PtzLockStateTimeUp
		{
			get;
		}

		[Field("PtzProtocol")]
		int PtzProtocol
		{
			get;
		}

		[Field("PtzSerialPortId")]
		Guid PtzSerialPortId
		{
			get;
		}

		[Field("PtzSpecificConfig")]
		string PtzSpecificConfig
		{
			get;
		}

		/// <summary>
		/// RecordingLength is a string rather than a numeric or TimeSpan value.
		/// </summary>
		[Field("RecordingLength")]
		string RecordingLength
		{
			get;
		}

		[Field("RecordingState")]
		[FieldValidFlags(1024)]
		string RecordingState
		{
			get;
		}

		[Field("RedundantArchiving")]
		bool RedundantArchiving { get; set; }

		[Field("RetentionPeriod")]
		int RetentionPeriod { get; set; }

		[Field("RoleType")]
		Guid RoleType
		{
			get;
		}

		[Field("SignalState")]
		[FieldValidFlags(1024)]
		string SignalState
		{
			get;
		}

		[Field("StreamGroupId")]
		string StreamGroupId { get; set; }

		[Field("Tailing")]
		string Tailing
		{
			get;
		}

		[Field("ThumbnailId")]
		Guid ThumbnailId
		{
			get;
		}

		[Field("Unit")]
		Guid Unit
		{
			get;
		}

		[Field("UseCustomRecordingSettings")]
		bool UseCustomRecordingSettings { get; set; }

		[Field("VideoEncoderDevice")]
		Guid VideoEncoderDevice
		{
			get;
		}

		/// <summary>
		/// timestamp and playback are nullable, so callers may pass null for either; the token
		/// defaults to null.
		/// </summary>
		Task<IRestResponse> AddBookmarkAsync(string description, DateTime? timestamp, bool? playback, CancellationToken? token = default);

		Task<ObservableCollection<IEntity>> GetArchivedStreamsAsync(IQueryFilter query = null);

		Task<ObservableCollection<IEntity>> GetAttachedCashRegistersAsync(IQueryFilter query = null);

		Task<ObservableCollection<IPtzInfo>> GetAuxAsync();

		/// <summary>
		/// Takes a start and end time and an int blocking level, the same kinds of values that
		/// IBlockInfo returns from GetBlockCameraInfoAsync.
		/// </summary>
		Task<IRestResponse> BlockAsync(DateTime start, DateTime end, int blockingLevel, CancellationToken? token = default);

		[FieldValidFlags(2)]
		Task<IBlockInfo> GetBlockCameraInfoAsync();

		Task<IRestResponse> BoostQualityAsScheduledAsync(CancellationToken? token = default);

		Task<IRestResponse> ControlPtzAsync(IControlPtz value, CancellationToken? token = default);

		Task<IRestResponse> DonateArchivesAsync(Guid id, CancellationToken? token = default);

		Task<ObservableCollection<IEncryptionCertificate>> GetEncryptionCertificatesAsync();

		Task<ObservableCollection<IFeatureCapability>> GetFeatureCapabilitiesAsync();

		Task<ObservableCollection<IUserInfo>> GetFederationUserMultilevelInfoAsync();

		/// <summary>
		/// Returns a List rather than an ObservableCollection, and names it in full because
		/// System.Collections.Generic has no using in this file.
		/// </summary>
		Task<System.Collections.Generic.List<IThumbnailData>> GenerateThumbnailsAsync(IThumbnailRequest value, CancellationToken? token = default);

		Task<IRestResponse> GotoHomeAsync(CancellationToken? token = default);

		/// <summary>
		/// Helpers resolves through the enclosing Lantedor.Sdk.Rest.Client namespace to the
		/// IFieldObject type.
		/// </summary>
		Task<Helpers.IFieldObject> GetHardwareConfigDataAsync();

		[FieldValidFlags(2)]
		Task<ILensInfo> GetLensAsync();

		Task<ObservableCollection<IEntity>> GetMetadataStreamsAsync(IQueryFilter query = null);

		Task<ObservableCollection<IMotionDetection>> GetMotionDetectionAsync();

		Task<ObservableCollection<IPtzInfo>> GetPatternsAsync();

		Task<ObservableCollection<IPtzInfo>> GetPresetsAsync();

		Task<IRestResponse> ProtectVideoPlaybackAsync(IProtectVideo value, CancellationToken? token = default);

		Task<IPtzCapabilitiesInfo> GetPtzCapabilitiesAsync();

		Task<ObservableCollection<IRecordingMode>> GetRecordingModesAsync();

		Task<IRestResponse> StartLiveStreamingAsync(CancellationToken? token = default);

		Task<IRestResponse> StartRecordingAsync(CancellationToken? token = default);

		Task<IRestResponse> StopLiveStreamingAsync(CancellationToken? token = default);

		Task<IRestResponse> StopRecordingAsync(CancellationToken? token = default);

		/// <summary>
		/// Flag value 16384 appears nowhere else in this contract.
		/// </summary>
		[FieldValidFlags(16384)]
		Task<ObservableCollection<IStreamUsageInfo>> GetStreamsAsync();

		Task<ObservableCollection<IEntity>> GetTransferGroupsAsync(IQueryFilter query = null);

		/// <summary>
		/// Takes only the time range, with no level, unlike BlockAsync.
		/// </summary>
		Task<IRestResponse> UnblockAsync(DateTime start, DateTime end, CancellationToken? token = default);

		Task<ObservableCollection<IVideoAttribute>> GetVideoAttributesAsync();

		/// <summary>
		/// GotoPresetAsync and RunPatternAsync take an int id and, unlike the other commands, no
		/// cancellation token.
		/// </summary>
		Task<IRestResponse> GotoPresetAsync(int presetId);

		Task<IRestResponse> RunPatternAsync(int patternId);
	}
}
