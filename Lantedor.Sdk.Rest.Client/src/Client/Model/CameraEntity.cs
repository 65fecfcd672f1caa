using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{

    /// <summary>
    /// Represents a camera entity.
    /// </summary>
    [EntityType("Cameras", typeof(ICameraEntity), typeof(CameraEntity))]
    public class CameraEntity : LocatableEntity, ICameraEntity
    {
        #region Inner classes

        /// <summary>
        /// Contains the video attributes of a schedule.
        /// </summary>
        public class VideoAttribute : FieldObject, IVideoAttribute
        {
            /// <summary>
            /// Gets or sets the unique identifier of the schedule.
            /// </summary>
            [Field("ScheduleId")]
            public Guid ScheduleId { get => GetField<Guid>(); set => SetField(value); }

            /// <summary>
            /// Gets or sets the brightness.
            /// </summary>
            [Field("Brightness")]
            public int? Brightness { get => GetField<int?>(); set => SetField(value); }

            /// <summary>
            /// Gets or sets the contrast.
            /// </summary>
            [Field("Contrast")]
            public int? Contrast { get => GetField<int?>(); set => SetField(value); }

            /// <summary>
            /// Gets or sets the hue.
            /// </summary>
            [Field("Hue")]
            public int? Hue { get => GetField<int?>(); set => SetField(value); }

            /// <summary>
            /// Gets or sets the saturation.
            /// </summary>
            [Field("Saturation")]
            public int? Saturation { get => GetField<int?>(); set => SetField(value); }

            /// <summary>
            /// Gets or sets the sharpness.
            /// </summary>
            [Field("Sharpness")]
            public int? Sharpness { get => GetField<int?>(); set => SetField(value); }

            /// <inheritdoc/>
            public override void InitializeAllFields()
            {
                // The base fields are set first, then this type's defaults overwrite or add to
                // them.
                base.InitializeAllFields();
                SetField("ScheduleId", Guid.Empty);
                SetField("Brightness", 0);
                SetField("Contrast", 0);
                SetField("Hue", 0);
                SetField("Saturation", 0);
                SetField("Sharpness", 0);
            }
        }

        /// <summary>
        /// Contains a combination of counters for the entity stream usage.
        /// </summary>
        public class StreamUsageInfo : FieldObject, IStreamUsageInfo
        {
            /// <summary>
            /// Gets or sets the identifier of the entity.
            /// </summary>
            [Field("Id")]
            public Guid Id { get => GetField<Guid>(); set => SetField(value); }

            /// <summary>
            /// Gets or sets the stream usage of the entity
            /// </summary>
            [Field("StreamUsage")]
            public string StreamUsage { get => GetField(); set => SetField(value); }

            /// <inheritdoc/>
            public override void InitializeAllFields()
            {
                // Unlike VideoAttribute, this does not call the base initialiser, so only these
                // two fields are set.
                SetField("Id", Guid.Empty);
                SetField("StreamUsage", "");
            }
        }

        public class RecordingMode : FieldObject, IRecordingMode
        {
            /// <summary>
            /// Gets or sets the identifier of the recording mode type used for the specified schedule.
            /// </summary>
            [Field("Id")]
            public int Id { get => GetField<int>(); set => SetField(value); }

            /// <summary>
            /// Gets or sets the unique identifier of the schedule.
            /// </summary>
            [Field("ScheduleId")]
            public System.Guid ScheduleId { get => GetField<System.Guid>(); set => SetField(value); }

            /// <summary>
            /// Gets or sets the mode
            /// </summary>
            [Field("Mode")]
            public String Mode { get => GetField(); set => SetField(value); }

            /// <inheritdoc/>
            public override void InitializeAllFields()
            {
                base.InitializeAllFields();
                SetField("Id", 0);
                SetField("ScheduleId", System.Guid.Empty);
                SetField("Mode", "");
            }
        }

        public class PtzCapabilitiesInfo : FieldObject, IPtzCapabilitiesInfo
        {
            [Field("ProtocolChangeSupported")]
            public bool ProtocolChangeSupported { get => GetField<bool>(); set => SetField(value); }

            [Field("PtzControlEnabled")]
            public bool PtzControlEnabled { get => GetField<bool>(); set => SetField(value); }

            [Field("PtzNumberChangeSupported")]
            public bool PtzNumberChangeSupported { get => GetField<bool>(); set => SetField(value); }

            [Field("PtzSpeedControlSupported")]
            public bool PtzSpeedControlSupported { get => GetField<bool>(); set => SetField(value); }

            [Field("CameraLinkChangeSupported")]
            public bool CameraLinkChangeSupported { get => GetField<bool>(); set => SetField(value); }

            [Field("DeletionSupported")]
            public bool DeletionSupported { get => GetField<bool>(); set => SetField(value); }

            [Field("IdleDelayChangeSupported")]
            public bool IdleDelayChangeSupported { get => GetField<bool>(); set => SetField(value); }

            [Field("LockDelayChangeSupported")]
            public bool LockDelayChangeSupported { get => GetField<bool>(); set => SetField(value); }

            [Field("SupportedCommands")]
            public string SupportedCommands { get => GetField(); set => SetField(value); }

            [Field("SecondaryIOPortRequired")]
            public bool SecondaryIOPortRequired { get => GetField<bool>(); set => SetField(value); }

            [Field("RemoteDataRequired")]
            public bool RemoteDataRequired { get => GetField<bool>(); set => SetField(value); }

            [Field("NumberOfPresets")]
            public int NumberOfPresets { get => GetField<int>(); set => SetField(value); }

            [Field("NumberOfPattern")]
            public int NumberOfPattern { get => GetField<int>(); set => SetField(value); }

            [Field("NumberOfPresetTours")]
            public int NumberOfPresetTours { get => GetField<int>(); set => SetField(value); }

            [Field("NumberOfAux")]
            public int NumberOfAux { get => GetField<int>(); set => SetField(value); }

            [Field("MinimumCameraNumber")]
            public int MinimumCameraNumber { get => GetField<int>(); set => SetField(value); }

            [Field("MaximumCameraNumber")]
            public int MaximumCameraNumber { get => GetField<int>(); set => SetField(value); }

            [Field("PresetBase")]
            public int PresetBase { get => GetField<int>(); set => SetField(value); }

            [Field("PatternBase")]
            public int PatternBase { get => GetField<int>(); set => SetField(value); }

            [Field("AuxBase")]
            public int AuxBase { get => GetField<int>(); set => SetField(value); }

            [Field("PresetTourBase")]
            public int PresetTourBase { get => GetField<int>(); set => SetField(value); }

            [Field("ProductCode")]
            public int ProductCode { get => GetField<int>(); set => SetField(value); }

            [Field("MaximumZoomFactor")]
            public double MaximumZoomFactor { get => GetField<double>(); set => SetField(value); }

            [Field("MinimumPan")]
            public double MinimumPan { get => GetField<double>(); set => SetField(value); }

            [Field("MaximumPan")]
            public double MaximumPan { get => GetField<double>(); set => SetField(value); }

            [Field("MinimumTilt")]
            public double MinimumTilt { get => GetField<double>(); set => SetField(value); }

            [Field("MaximumTilt")]
            public double MaximumTilt { get => GetField<double>(); set => SetField(value); }

            [Field("SphericalSpaceMinimumPan")]
            public double? SphericalSpaceMinimumPan { get => GetField<double?>(); set => SetField(value); }

            [Field("SphericalSpaceMaximumPan")]
            public double? SphericalSpaceMaximumPan { get => GetField<double?>(); set => SetField(value); }

            [Field("SphericalSpaceMinimumTilt")]
            public double? SphericalSpaceMinimumTilt { get => GetField<double?>(); set => SetField(value); }

            [Field("SphericalSpaceMaximumTilt")]
            public double? SphericalSpaceMaximumTilt { get => GetField<double?>(); set => SetField(value); }

            [Field("SphericalSpacePanLeftDeviceLimit")]
            public double? SphericalSpacePanLeftDeviceLimit { get => GetField<double?>(); set => SetField(value); }

            [Field("SphericalSpacePanRightDeviceLimit")]
            public double? SphericalSpacePanRightDeviceLimit { get => GetField<double?>(); set => SetField(value); }

            [Field("SphericalSpaceTiltUpDeviceLimit")]
            public double? SphericalSpaceTiltUpDeviceLimit { get => GetField<double?>(); set => SetField(value); }

            [Field("SphericalSpaceTiltDownDeviceLimit")]
            public double? SphericalSpaceTiltDownDeviceLimit { get => GetField<double?>(); set => SetField(value); }

            [Field("ZoomFactorSpaceMinimum")]
            public double? ZoomFactorSpaceMinimum { get => GetField<double?>(); set => SetField(value); }

            [Field("ZoomFactorSpaceMaximum")]
            public double? ZoomFactorSpaceMaximum { get => GetField<double?>(); set => SetField(value); }

            [Field("MinimumHorizontalFieldOfView")]
            public double? MinimumHorizontalFieldOfView { get => GetField<double?>(); set => SetField(value); }

            [Field("MaximumHorizontalFieldOfView")]
            public double? MaximumHorizontalFieldOfView { get => GetField<double?>(); set => SetField(value); }

            [Field("MinimumVerticalFieldOfView")]
            public double? MinimumVerticalFieldOfView { get => GetField<double?>(); set => SetField(value); }

            [Field("MaximumVerticalFieldOfView")]
            public double? MaximumVerticalFieldOfView { get => GetField<double?>(); set => SetField(value); }

            [Field("MinimumFocalLength")]
            public double? MinimumFocalLength { get => GetField<double?>(); set => SetField(value); }

            [Field("MaximumFocalLength")]
            public double? MaximumFocalLength { get => GetField<double?>(); set => SetField(value); }

            [Field("UnknownSpaceMinimumPan")]
            public double? UnknownSpaceMinimumPan { get => GetField<double?>(); set => SetField(value); }

            [Field("UnknownSpaceMaximumPan")]
            public double? UnknownSpaceMaximumPan { get => GetField<double?>(); set => SetField(value); }

            [Field("UnknownSpaceMinimumTilt")]
            public double? UnknownSpaceMinimumTilt { get => GetField<double?>(); set => SetField(value); }

            [Field("UnknownSpaceMaximumTilt")]
            public double? UnknownSpaceMaximumTilt { get => GetField<double?>(); set => SetField(value); }

            [Field("UnknownSpaceMinimumZoom")]
            public double? UnknownSpaceMinimumZoom { get => GetField<double?>(); set => SetField(value); }

            [Field("UnknownSpaceMaximumZoom")]
            public double? UnknownSpaceMaximumZoom { get => GetField<double?>(); set => SetField(value); }

            /// <inheritdoc />
            public override void InitializeAllFields()
            {
                // The nullable spherical, zoom-space and field-of-view fields default to 0 rather
                // than null, so after initialisation a zero cannot be told apart from a missing
                // value.
                SetField("ProtocolChangeSupported", false);
                SetField("PtzControlEnabled", false);
                SetField("PtzNumberChangeSupported", false);
                SetField("PtzSpeedControlSupported", false);
                SetField("CameraLinkChangeSupported", false);
                SetField("DeletionSupported", false);
                SetField("IdleDelayChangeSupported", false);
                SetField("LockDelayChangeSupported", false);
                SetField("SupportedCommands", "");
                SetField("SecondaryIOPortRequired", false);
                SetField("RemoteDataRequired", false);
                SetField("NumberOfPresets", 0);
                SetField("NumberOfPattern", 0);
                SetField("NumberOfPresetTours", 0);
                SetField("NumberOfAux", 0);
                SetField("MinimumCameraNumber", 0);
                SetField("MaximumCameraNumber", 0);
                SetField("PresetBase", 0);
                SetField("PatternBase", 0);
                SetField("AuxBase", 0);
                SetField("PresetTourBase", 0);
                SetField("ProductCode", 0);
                SetField("MaximumZoomFactor", 0d);
                SetField("MinimumPan", 0d);
                SetField("MaximumPan", 0d);
                SetField("MinimumTilt", 0d);
                SetField("MaximumTilt", 0d);
                SetField("SphericalSpaceMinimumPan", 0d);
                SetField("SphericalSpaceMaximumPan", 0d);
                SetField("SphericalSpaceMinimumTilt", 0d);
                SetField("SphericalSpaceMaximumTilt", 0d);
                SetField("SphericalSpacePanLeftDeviceLimit", 0d);
                SetField("SphericalSpacePanRightDeviceLimit", 0d);
                SetField("SphericalSpaceTiltUpDeviceLimit", 0d);
                SetField("SphericalSpaceTiltDownDeviceLimit", 0d);
                SetField("ZoomFactorSpaceMinimum", 0d);
                SetField("ZoomFactorSpaceMaximum", 0d);
                SetField("MinimumHorizontalFieldOfView", 0d);
                SetField("MaximumHorizontalFieldOfView", 0d);
                SetField("MinimumVerticalFieldOfView", 0d);
                SetField("MaximumVerticalFieldOfView", 0d);
                SetField("MinimumFocalLength", 0d);
                SetField("MaximumFocalLength", 0d);
                SetField("UnknownSpaceMinimumPan", 0d);
                SetField("UnknownSpaceMaximumPan", 0d);
                SetField("UnknownSpaceMinimumTilt", 0d);
                SetField("UnknownSpaceMaximumTilt", 0d);
                SetField("UnknownSpaceMinimumZoom", 0d);
                SetField("UnknownSpaceMaximumZoom", 0d);
            }
        }

        /// <summary>
        /// Contains parameters for protecting video between two dates
        /// </summary>
        public class ProtectVideo :
            FieldObject,
            IProtectVideo
        {
            /// <inheritdoc/>
            [Field("Start")]
            public DateTime Start { get => GetField<DateTime>(); set => SetField(value); }

            /// <inheritdoc/>
            [Field("Stop")]
            public DateTime Stop { get => GetField<DateTime>(); set => SetField(value); }

            /// <inheritdoc/>
            [Field("Duration")]
            public int? Duration { get => GetField<int?>(); set => SetField(value); }

            /// <inheritdoc/>
            [Field("Protect")]
            public bool Protect { get => GetField<bool>(); set => SetField(value); }

            /// <inheritdoc/>
            public override void InitializeAllFields()
            {
                // Start and Stop default to DateTime.MinValue and Duration to 0; a caller must set
                // the period explicitly.
                SetField("Start", DateTime.MinValue);
                SetField("Stop", DateTime.MinValue);
                SetField("Duration", 0);
                SetField("Protect", false);
            }
        }

        /// <summary>
        /// Defines a dead zone.
        /// </summary>
        public class MotionDetectionZone : FieldObject, IMotionDetectionZone
        {
            /// <summary>
            /// Gets or sets the zone ID.
            /// If the zone is not a valid ID selected from the camera extensions list, it will be ignored.
            /// </summary>
            [Field("Id")]
            public int Id { get => GetField<int>(); set => SetField(value); }

            /// <summary>
            /// Gets or sets the dead zone macro block height.
            /// </summary>
            [Field("MacroBlockHeight")]
            public int? MacroBlockHeight { get => GetField<int?>(); set => SetField(value); }

            /// <summary>
            /// Gets or sets the dead zone macro block width.
            /// </summary>
            [Field("MacroBlockWidth")]
            public int? MacroBlockWidth { get => GetField<int?>(); set => SetField(value); }

            /// <summary>
            /// Gets or sets the dead zone map height.
            /// </summary>
            [Field("MapHeight")]
            public int? MapHeight { get => GetField<int?>(); set => SetField(value); }

            /// <summary>
            /// Gets or sets the dead zone map width.
            /// </summary>
            [Field("MapWidth")]
            public int? MapWidth { get => GetField<int?>(); set => SetField(value); }

            /// <summary>
            /// Gets or sets if the motion off event needs to be raised for this dead zone.
            /// </summary>
            [Field("MotionOffEvent")]
            public int? MotionOffEvent { get => GetField<int?>(); set => SetField(value); }

            /// <summary>
            /// Gets or sets the new percentage (relative to the camera extensions sensitivity) at which motion detection should be raised.
            /// </summary>
            [Field("MotionOffThreshold")]
            public int? MotionOffThreshold { get => GetField<int?>(); set => SetField(value); }

            /// <summary>
            /// Gets or sets if the motion on event needs to be raised for this dead zone.
            /// </summary>
            [Field("MotionOnEvent")]
            public int? MotionOnEvent { get => GetField<int?>(); set => SetField(value); }

            /// <summary>
            /// Gets or sets the percentage (relative to the camera extensions sensitivity) at which motion detection should be raised.
            /// </summary>
            [Field("MotionOnThreshold")]
            public int? MotionOnThreshold { get => GetField<int?>(); set => SetField(value); }

            /// <summary>
            /// Gets or sets the dead zone sensitivity.
            /// </summary>
            [Field("Sensitivity")]
            public int? Sensitivity { get => GetField<int?>(); set => SetField(value); }

            /// <inheritdoc />
            public override void InitializeAllFields()
            {
                // A zone Id of 0 is the default. Per the Id summary, an Id not in the camera
                // extensions list is ignored.
                SetField("Id", 0);
                SetField("MacroBlockHeight", 0);
                SetField("MacroBlockWidth", 0);
                SetField("MapHeight", 0);
                SetField("MapWidth", 0);
                SetField("MotionOffEvent", 0);
                SetField("MotionOffThreshold", 0);
                SetField("MotionOnEvent", 0);
                SetField("MotionOnThreshold", 0);
                SetField("Sensitivity", 0);
            }
        }

        /// <summary>
        /// Defines a motion detection configuration.
        /// </summary>
        public class MotionDetection : FieldObjectWithRelations, IMotionDetection
        {
            /// <summary>
            /// Gets the unique identifier of the schedule.
            /// </summary>
            [Field("ScheduleId")]
            public Guid ScheduleId { get => GetField<Guid>(); set => SetField(value); }

            /// <summary>
            /// Gets or sets if the motion detection is enabled.
            /// </summary>
            [Field("Enabled")]
            public bool? Enabled { get => GetField<bool?>(); set => SetField(value); }

            /// <summary>
            /// Gets or sets the camera application used for hardware detection.
            /// </summary>
            [Field("CameraApplicationHardwareDetection")]
            public string CameraApplicationHardwareDetection { get => GetField(); set => SetField(value); }

            /// <summary>
            /// Gets or sets the consecutive frame mode where true represents forward consecutive frames
            /// and false represents backward consecutive frames.
            /// Applicable only with <see cref="MotionDetectionMode.ConsecutiveFrame"/>.
            /// </summary>
            [Field("ConsecutiveFrame")]
            public bool? ConsecutiveFrame { get => GetField<bool?>(); set => SetField(value); }

            /// <summary>
            /// Gets or sets the hardware detection flag.
            /// Applicable only with <see cref="MotionDetectionMode.ApplicationSupplied"/>.
            /// The hardware detection flag indicates if software motion detection should be performed along
            /// with the motion detection done by the camera application.
            /// </summary>
            [Field("HardwareDetection")]
            public bool? HardwareDetection { get => GetField<bool?>(); set => SetField(value); }

            /// <summary>
            /// Gets or sets the isH264 flag.
            /// Applicable only with <see cref="MotionDetectionMode.FineAnalysis"/>.
            /// Identifies the video as being H264-compressed.
            /// The MTD will use the video compression information to perform the motion detection.
            /// If the parameter is missing or false, the MTD will perform a motion detection ignoring
            /// the video compression information.
            /// </summary>
            [Field("IsH264")]
            public bool? IsH264 { get => GetField<bool?>(); set => SetField(value); }

            /// <summary>
            /// Gets or sets the chroma U/V delta weight value.
            /// Applicable only with <see cref="MotionDetectionMode.FineAnalysis"/>.
            /// Used when the <see cref="IsH264"/> flag is true to determine the number of changes in the video chroma U/V.
            /// </summary>
            /// <remarks>This value is deprecated, <see cref="H264MacroBlockWeight"/>/<see cref="H264VectorWeight"/>
            /// should be used instead.</remarks>
            [Field("H264ChromaWeight")]
            public int? H264ChromaWeight { get => GetField<int?>(); set => SetField(value); }

            /// <summary>
            /// Gets or sets the luma Y delta weight value.
            /// Applicable only with <see cref="MotionDetectionMode.FineAnalysis"/>.
            /// Used when the <see cref="IsH264"/> flag is true to determine the number of changes in the video luma.
            /// </summary>
            /// <remarks>This value is deprecated, <see cref="H264MacroBlockWeight"/>/<see cref="H264VectorWeight"/>
            /// should be used instead.</remarks>
            [Field("H264LumaWeight")]
            public int? H264LumaWeight { get => GetField<int?>(); set => SetField(value); }

            /// <summary>
            /// Gets or sets the macroblock weight value.
            /// Applicable only with <see cref="MotionDetectionMode.FineAnalysis"/>.
            /// Used when the <see cref="IsH264"/> flag is true to determine the motion intensity threshold per macroblock.
            /// </summary>
            [Field("H264MacroBlockWeight")]
            public int? H264MacroBlockWeight { get => GetField<int?>(); set => SetField(value); }

            /// <summary>
            /// Gets or sets the vector weight value.
            /// Applicable only with <see cref="MotionDetectionMode.FineAnalysis"/>.
            /// Used when the <see cref="IsH264"/> flag is true to determine the minimal motion vector
            /// magnitude to be retained for a given macroblock.
            /// </summary>
            [Field("H264VectorWeight")]
            public int? H264VectorWeight { get => GetField<int?>(); set => SetField(value); }

            /// <summary>
            /// Gets or sets the motion detection mode.
            /// </summary>
            [Field("MotionDetectorMode")]
            public String MotionDetectorMode { get => GetField(); set => SetField(value); }

            /// <summary>
            /// Gets or sets the sensitivity value in percentage (0-100).
            /// Actual usage may vary depending on the motion detection mode.
            /// </summary>
            [Field("Sensitivity")]
            public int? Sensitivity { get => GetField<int?>(); set => SetField(value); }

            /// <summary>
            /// Gets all the dead zones defined on a camera.
            /// </summary>
            public Task<ObservableCollection<IMotionDetectionZone>> GetZonesAsync()
            {
                // The route is built from this configuration's ScheduleId, so the zones relation
                // is only meaningful after ScheduleId has been loaded. With Guid.Empty it points
                // at the empty-guid schedule.
                return GetFieldObjectRelationAsync<MotionDetectionZone, IMotionDetectionZone>($"MotionDetections/{ScheduleId}/Zones", elementId: "Id", readOnly: false, allowValueUpdate: false);
            }

            /// <inheritdoc />
            public override void InitializeAllFields()
            {
                // Enabled and the other nullable flags default to false, not null, so an
                // initialised instance reports motion detection as disabled.
                SetField("ScheduleId", Guid.Empty);
                SetField("Enabled", false);
                SetField("CameraApplicationHardwareDetection", "");
                SetField("ConsecutiveFrame", false);
                SetField("HardwareDetection", false);
                SetField("IsH264", false);
                SetField("H264ChromaWeight", 0);
                SetField("H264LumaWeight", 0);
                SetField("H264MacroBlockWeight", 0);
                SetField("H264VectorWeight", 0);
                SetField("MotionDetectorMode", "");
                SetField("Sensitivity", 0);
            }
        }

        /// <summary>
        /// Describes a lens type.
        /// </summary>
        public class LensType : FieldObject, ILensType
        {
            /// <summary>
            /// Gets the lens type  identifier.
            /// </summary>
            [Field("Id")]
            public Guid Id { get => GetField<Guid>(); set => SetField(value); }

            /// <summary>
            /// Gets the lens manufacturer name.
            /// </summary>
            [Field("Manufacturer")]
            public string Manufacturer { get => GetField(); set => SetField(value); }

            /// <summary>
            /// Gets the lens manufacturer data.
            /// </summary>
            [Field("Data")]
            public string Data { get => GetField(); set => SetField(value); }

            /// <inheritdoc />
            public override void InitializeAllFields()
            {
                SetField("Id", Guid.Empty);
                SetField("Manufacturer", "");
                SetField("Data", "");
            }
        }

        /// <summary>
        /// Describes a 2D vector.
        /// </summary>
        public class Vector : FieldObject, IVector
        {
            /// <summary>
            /// Gets the Y coordinate.
            /// </summary>
            [Field("Y")]
            public double Y { get => GetField<double>(); set => SetField(value); }

            /// <summary>
            /// Gets the X coordinate.
            /// </summary>
            [Field("X")]
            public double X { get => GetField<double>(); set => SetField(value); }

            /// <inheritdoc />
            public override void InitializeAllFields()
            {
                SetField("Y", 0.0);
                SetField("X", 0.0);
            }
        }

        /// <summary>
        /// Describes a lens configuration.
        /// </summary>
        public class LensConfiguration : FieldObject, ILensConfiguration
        {
            /// <summary>
            /// Gets the lens properties.
            /// </summary>
            [Field("LensProperties")]
            public string LensProperties { get => GetField(); set => SetField(value); }

            /// <summary>
            /// Gets a value indicating whether the hardware dewarping is supported.
            /// </summary>
            [Field("IsHardwareDewarpingSupported")]
            public bool IsHardwareDewarpingSupported { get => GetField<bool>(); set => SetField(value); }

            /// <summary>
            /// Gets the vector associated with the lens.
            /// </summary>
            [Field("Vector")]
            public IVector VectorValue { get => GetFieldObject<Vector, IVector>(); set => SetFieldObject(value); }

            /// <summary>
            /// Gets the viewing modes.
            /// </summary>
            [Field("ViewingModes")]
            public IList<string> ViewingModes { get => GetFieldArray<string>(); set => SetFieldArray(value); }

            /// <inheritdoc />
            public override void InitializeAllFields()
            {
                // Every field is given a value so that a freshly built configuration serialises
                // completely.
                SetField("LensProperties", "");
                SetField("IsHardwareDewarpingSupported", false);
                // The nested vector is initialised first so that the default configuration carries
                // zero coordinates, not an empty object.
                var vectorDefault = new Vector();
                vectorDefault.InitializeAllFields();
                SetFieldObject<Vector>("Vector", vectorDefault);
                // This sets an empty list rather than null, so callers can enumerate ViewingModes
                // without a null check on a default instance.
                SetFieldArray("ViewingModes", new List<string>());
            }
        }

        /// <summary>
        /// Describes lens information.
        /// </summary>
        public class LensInfo : FieldObject, ILensInfo
        {
            /// <summary>
            /// Gets the lens configuration.
            /// </summary>
            [Field("LensConfiguration")]
            public ILensConfiguration LensConfigurationValue { get => GetFieldObject<LensConfiguration, ILensConfiguration>(); set => SetFieldObject(value); }

            /// <summary>
            /// Gets the lens type.
            /// </summary>
            [Field("LensType")]
            public ILensType LensTypeValue { get => GetFieldObject<LensType, ILensType>(); set => SetFieldObject(value); }

            /// <inheritdoc />
            public override void InitializeAllFields()
            {
                // Both nested objects are initialised before being attached, so a default LensInfo
                // has no null children.
                var lensConfigurationDefault = new LensConfiguration();
                lensConfigurationDefault.InitializeAllFields();
                SetFieldObject<LensConfiguration>("LensConfiguration", lensConfigurationDefault);

                var lensTypeDefault = new LensType();
                lensTypeDefault.InitializeAllFields();
                SetFieldObject<LensType>("LensType", lensTypeDefault);
            }
        }

        public class ThumbnailData :
            FieldObject,
            IThumbnailData
        {
            [Field("Camera")]
            public Guid Camera { get => GetField<Guid>(); set => SetField(value); }

            [Field("Timestamp")]
            public DateTime Timestamp { get => GetField<DateTime>(); set => SetField(value); }

            [Field("Thumbnail")]
            public byte[] Thumbnail { get
                {
                    // The stored field is Base64 text. Null makes FromBase64String throw
                    // ArgumentNullException, malformed text throws FormatException, and the empty
                    // default gives an empty array.
                    var str = GetField();
                    return Convert.FromBase64String(str);
                }
                set
                {
                    // A null value throws ArgumentNullException here, so assign an empty array to
                    // clear the thumbnail.
                    var str = Convert.ToBase64String(value);
                    SetField(str);
                }
            }

            [Field("Context")]
            public Guid Context { get => GetField<Guid>(); set => SetField(value); }

            [Field("LatestFrame")]
            public DateTime LatestFrame { get => GetField<DateTime>(); set => SetField(value); }

            /// <inheritdoc />
            public override void InitializeAllFields()
            {
                SetField("Camera", Guid.Empty);
                SetField("Timestamp", DateTime.MinValue);
                // The default is stored as an empty Base64 string, not as bytes, so the getter
                // decodes it to an empty array.
                SetField("Thumbnail", "");
                SetField("Context", Guid.Empty);
                SetField("LatestFrame", DateTime.MinValue);
            }
        }

        public class ThumbnailRequest :
            FieldObject,
            IThumbnailRequest
        {
            /// <inheritdoc />
            [Field("Time")]
            public DateTime? Time
            {
                get => GetField<DateTime?>();
                set => SetField(value);
            }

            /// <inheritdoc />
            [Field("StartTime")]
            public DateTime? StartTime
            {
                get => GetField<DateTime?>();
                set => SetField(value);
            }

            /// <inheritdoc />
            [Field("EndTime")]
            public DateTime? EndTime
            {
                get => GetField<DateTime?>();
                set => SetField(value);
            }

            /// <inheritdoc />
            [Field("Count")]
            public int? Count
            {
                get => GetField<int?>();
                set => SetField(value);
            }

            /// <inheritdoc />
            [Field("Width")]
            public int Width
            {
                get => GetField<int>();
                set => SetField(value);
            }

            /// <inheritdoc />
            [Field("Timeout")]
            public int? Timeout
            {
                get => GetField<int?>();
                set => SetField(value);
            }

            /// <inheritdoc />
            [Field("Context")]
            public Guid Context
            {
                get => GetField<Guid>();
                set => SetField(value);
            }

            /// <inheritdoc />
            [Field("IsHighPrecision")]
            public bool IsHighPrecision
            {
                get => GetField<bool>();
                set => SetField(value);
            }

            /// <inheritdoc />
            public override void InitializeAllFields()
            {
                // The nullable fields are defaulted to MinValue and zero, not null. A request
                // built this way sends those values unless the caller overwrites them.
                SetField("Time", DateTime.MinValue);
                SetField("StartTime", DateTime.MinValue);
                SetField("EndTime", DateTime.MinValue);
                SetField("Count", 0);
                SetField("Width", 0);
                SetField("Timeout", 0);
                SetField("Context", Guid.Empty);
                SetField("IsHighPrecision", false);
            }
        }

        /// <summary>
        /// User information.
        /// </summary>
        public class UserInfo : FieldObject, IUserInfo
        {
            /// <summary>
            /// Gets or sets the user unique identifier.
            /// </summary>
            [Field("UserId")]
            public Guid UserId { get => GetField<Guid>(); set => SetField(value); }

            /// <summary>
            /// Gets or sets the user level.
            /// </summary>
            [Field("UserLevel")]
            public int UserLevel { get => GetField<int>(); set => SetField(value); }

            /// <summary>
            /// Gets or sets the user system identifier.
            /// </summary>
            [Field("SystemId")]
            public string SystemId { get => GetField(); set => SetField(value); }

            /// <summary>
            /// Gets or sets a value indicating whether the PTZ evaluation should be skipped or not.
            /// </summary>
            [Field("SkipPtzEvaluation")]
            public bool SkipPtzEvaluation { get => GetField<bool>(); set => SetField(value); }

            /// <inheritdoc />
            public override void InitializeAllFields()
            {
                SetField("UserId", Guid.Empty);
                SetField("UserLevel", 0);
                SetField("SystemId", "");
                SetField("SkipPtzEvaluation", false);
            }
        }

        /// <summary>
        /// Defines a feature capability supported by the device.
        /// </summary>
        public class FeatureCapability : FieldObject, IFeatureCapability
        {
            /// <summary>
            /// Gets the unique identifier of the feature.
            /// </summary>
            [Field("Id")]
            public string Id { get => GetField(); set => SetField(value); }

            /// <summary>
            /// Gets if the feature is supported.
            /// </summary>
            [Field("Supported")]
            public bool Supported { get => GetField<bool>(); set => SetField(value); }

            /// <inheritdoc />
            public override void InitializeAllFields()
            {
                SetField("Id", "");
                SetField("Supported", false);
            }
        }

        /// <summary>
        /// Contains an encryption certificate.
        /// </summary>
        public class EncryptionCertificate : FieldObject, IEncryptionCertificate
        {
            /// <summary>
            /// Gets or sets the identifier of the encryption certificate.
            /// </summary>
            [Field("Id")]
            public int Id { get => GetField<int>(); set => SetField(value); }

            /// <summary>
            /// Gets or sets the encryption certificate.
            /// </summary>
            [Field("Cert")]
            public string Cert { get => GetField(); set => SetField(value); }

            /// <inheritdoc/>
            public override void InitializeAllFields()
            {
                base.InitializeAllFields();
                SetField("Id", 0);
                SetField("Cert", "");
            }
        }

        /// <summary>
        /// Describes a control PTZ command
        /// </summary>
        public class ControlPtz
            : FieldObject
            , IControlPtz
        {
            /// <inheritdoc />
            [Field("Command")]
            public string Command { get => GetField(); set => SetField(value); }

            /// <inheritdoc />
            [Field("Arg1")]
            public int Arg1 { get => GetField<int>(); set => SetField(value); }

            /// <inheritdoc />
            [Field("Arg2")]
            public int Arg2 { get => GetField<int>(); set => SetField(value); }

            /// <inheritdoc />
            [Field("UserAppId")]
            public Guid? UserAppId { get => GetField<Guid?>(); set => SetField(value); }

            /// <inheritdoc />
            [Field("UserId")]
            public Guid? UserId { get => GetField<Guid?>(); set => SetField(value); }

            /// <inheritdoc />
            public override void InitializeAllFields()
            {
                // Both user ids default to Guid.Empty, even though the properties accept null.
                SetField("Command", "");
                SetField("Arg1", 0);
                SetField("Arg2", 0);
                SetField("UserAppId", Guid.Empty);
                SetField("UserId", Guid.Empty);
            }
        }

        public class BlockInfo :
            FieldObject,
            IBlockInfo
        {
            [Field("IsBlocked")]
            public bool IsBlocked { get => GetField<bool>(); set => SetField(value); }
            [Field("BlockLevel")]
            public int BlockLevel { get => GetField<int>(); set => SetField(value); }
            [Field("UserLevel")]
            public int UserLevel { get => GetField<int>(); set => SetField(value); }
            [Field("StartTime")]
            public DateTime StartTime { get => GetField<DateTime>(); set => SetField(value); }
            [Field("EndTime")]
            public DateTime EndTime { get => GetField<DateTime>(); set => SetField(value); }

            /// <inheritdoc />
            public override void InitializeAllFields()
            {
                // BlockLevel and UserLevel default to 0, and both times default to MinValue.
                SetField("IsBlocked", false);
                SetField("BlockLevel", 0);
                SetField("UserLevel", 0);
                SetField("StartTime", DateTime.MinValue);
                SetField("EndTime", DateTime.MinValue);
            }
        }

        /// <summary>
        /// A data structure for Pattern, Preset and Aux.
        /// </summary>
        public class PtzInfo : FieldObject, IPtzInfo
        {
            [Field("Id")]
            public int Id { get => GetField<int>(); set => SetField(value); }
            [Field("Name")]
            public string Name { get => GetField(); set => SetField(value); }

            /// <inheritdoc />
            public override void InitializeAllFields()
            {
                SetField("Id", 0);
                SetField("Name", "");
            }
        }

        #endregion

        #region Properties

        [Field("AudioRecording")]
        public bool AudioRecording { get => GetField<bool>(); set => SetField(value); }
        [Field("AudioStreamIn")]
        public Guid AudioStreamIn { get => GetField<Guid>(); }
        [Field("AudioStreamOut")]
        public Guid AudioStreamOut { get => GetField<Guid>(); }
        [Field("AutomaticCleanup")]
        public bool AutomaticCleanup { get => GetField<bool>(); set => SetField(value); }
        [Field("CameraSubType")]
        public string CameraSubType { get => GetField(); }
        /// <summary>
        /// True when the camera comes from a federated directory.
        /// </summary>
        [Field("IsFederatedDirectory")]
        public bool IsFederatedDirectory { get => GetField<bool>(); }
        /// <summary>
        /// How the camera's web address is shown to users.
        /// </summary>
        [Field("UrlDisplayMode")]
        public string UrlDisplayMode { get => GetField(); }
        /// <summary>
        /// These recording times are unsigned, so negative values cannot be set.
        /// </summary>
        [Field("DefaultManualRecordingTime")]
        public uint DefaultManualRecordingTime { get => GetField<uint>(); set => SetField(value); }
        [Field("EncryptionEnabled")]
        public bool EncryptionEnabled { get => GetField<bool>(); set => SetField(value); }
        [Field("EncryptionType")]
        public string EncryptionType { get => GetField(); set => SetField(value); }
        [Field("ExternalSystemType")]
        public string ExternalSystemType { get => GetField(); }
        [Field("FederationStreamUsage")]
        public string FederationStreamUsage { get => GetField(); }
        [Field("FederationUserId")]
        public Guid FederationUserId { get => GetField<Guid>(); }
        [Field("FederationUserSecurityLevel")]
        public byte FederationUserSecurityLevel { get => GetField<byte>(); }
        [Field("IsDVRInput")]
        public bool IsDVRInput { get => GetField<bool>(); }
        [Field("IsEdgeAnalyticsCamera")]
        public bool IsEdgeAnalyticsCamera { get => GetField<bool>(); }
        [Field("IsLicensedCamera")]
        public bool IsLicensedCamera { get => GetField<bool>(); }
        [Field("IsManagedArchiver")]
        public bool IsManagedArchiver { get => GetField<bool>(); }
        [Field("IsNative")]
        public bool IsNative { get => GetField<bool>(); }
        [Field("IsPluginCamera")]
        public bool IsPluginCamera { get => GetField<bool>(); }
        /// <summary>
        /// This value is valid only when the Dynamic1 flag was requested.
        /// </summary>
        [Field("IsPrivacyProtected")]
        [FieldValidFlags(FieldFlags.Dynamic1)]
        public bool IsPrivacyProtected { get => GetField<bool>(); }
        /// <summary>
        /// The locking fields carry Dynamic10, so they are populated only when that flag set is
        /// loaded.
        /// </summary>
        [Field("LockingUserAppId")]
        [FieldValidFlags(FieldFlags.Dynamic10)]
        public Guid LockingUserAppId { get => GetField<Guid>(); }
        [Field("LockingUserId")]
        [FieldValidFlags(FieldFlags.Dynamic10)]
        public Guid LockingUserId { get => GetField<Guid>(); }
        [Field("LockingUserInfo")]
        public object LockingUserInfo { get => GetField<object>(); }
        [Field("LockState")]
        [FieldValidFlags(FieldFlags.Dynamic10)]
        public string LockState { get => GetField(); set => SetField(value); }
        [Field("MetadataRecording")]
        public bool MetadataRecording { get => GetField<bool>(); set => SetField(value); }
        [Field("OmnicastCameraGuid")]
        public Guid OmnicastCameraGuid { get => GetField<Guid>(); }
        [Field("PostEventRecordingTime")]
        public uint PostEventRecordingTime { get => GetField<uint>(); set => SetField(value); }
        [Field("PreEventRecordingTime")]
        public uint PreEventRecordingTime { get => GetField<uint>(); set => SetField(value); }
        [Field("PtzAddress")]
        public int PtzAddress { get => GetField<int>(); }
        [Field("PtzCapabilities")]
        public string PtzCapabilities { get => GetField(); }
        [Field("PtzIdleAction")]
        public string PtzIdleAction { get => GetField(); }
        [Field("PtzIdleActionNumber")]
        public int PtzIdleActionNumber { get => GetField<int>(); }
        [Field("PtzIdleDelay")]
        public int PtzIdleDelay { get => GetField<int>(); }
        [Field("PtzLockDelay")]
        public int PtzLockDelay { get => GetField<int>(); }
        [Field("PtzLockStateTimeUp")]
        [FieldValidFlags(FieldFlags.Dynamic10)]
        public DateTime PtzLockStateTimeUp { get => GetField<DateTime>(); }
        [Field("PtzProtocol")]
        public int PtzProtocol { get => GetField<int>(); }
        [Field("PtzSerialPortId")]
        public Guid PtzSerialPortId { get => GetField<Guid>(); }
        [Field("PtzSpecificConfig")]
        public string PtzSpecificConfig { get => GetField(); }
        [Field("RecordingLength")]
        public string RecordingLength { get => GetField(); }
        /// <summary>
        /// The recording and signal states are Dynamic10 fields; read them after loading with that
        /// flag.
        /// </summary>
        [Field("RecordingState")]
        [FieldValidFlags(FieldFlags.Dynamic10)]
        public string RecordingState { get => GetField(); }
        [Field("RedundantArchiving")]
        public bool RedundantArchiving { get => GetField<bool>(); set => SetField(value); }
        [Field("RetentionPeriod")]
        public int RetentionPeriod { get => GetField<int>(); set => SetField(value); }
        [Field("RoleType")]
        public Guid RoleType { get => GetField<Guid>(); }
        [Field("SignalState")]
        [FieldValidFlags(FieldFlags.Dynamic10)]
        public string SignalState { get => GetField(); }
        [Field("StreamGroupId")]
        public string StreamGroupId { get => GetField(); set => SetField(value); }
        [Field("Tailing")]
        public string Tailing { get => GetField(); }
        [Field("ThumbnailId")]
        public Guid ThumbnailId { get => GetField<Guid>(); }
        [Field("Unit")]
        public Guid Unit { get => GetField<Guid>(); }
        [Field("UseCustomRecordingSettings")]
        public bool UseCustomRecordingSettings { get => GetField<bool>(); set => SetField(value); }
        [Field("VideoEncoderDevice")]
        public Guid VideoEncoderDevice { get => GetField<Guid>(); }

        #endregion

        #region Constructors

        /// <summary>
        /// The "Cameras" type name must match the EntityType attribute on this class.
        /// </summary>
        public CameraEntity()
            : base("Cameras")
        {
        }

        /// <summary>
        /// This wraps an existing entity through the base class. No type name is passed here.
        /// </summary>
        public CameraEntity(IEntity source) : base(source)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Adds a new video bookmark.
        /// </summary>
        public Task<IRestResponse> AddBookmarkAsync(string description, DateTime? timestamp, bool? playback, CancellationToken? token = default)
        {
            // This handler passes the raw response through unchanged, so non-success status codes
            // are not turned into exceptions here, unlike GenerateThumbnailsAsync.
            var response = new Func<IRestResponse, Task<IRestResponse>>((response) =>
            {
                return Task.FromResult(response);
            });
            var fo = new FieldObject();

            // Description is always included, even when null or empty.
            fo.SetField("Description", description);
            // Timestamp and Playback are sent only when given; when they are null the keys are
            // left out of the body, not sent as null.
            if (timestamp.HasValue)
            {
                fo.SetField("Timestamp", timestamp);
            }
            if (playback.HasValue)
            {
                fo.SetField("Playback", playback);
            }
            // ToJson(false) serialises the ad-hoc field object as the request body for the
            // AddBookmark action.
            return ExecuteRequestTransactionAsync(uri: "AddBookmark", verb: HttpRequestType.POST, body: fo.ToJson(false), responseHandler: response, token: token);
        }

        /// <summary>
        /// Gets archived streams.
        /// </summary>
        /// <param name="query">The query filter to be used.</param>
        public Task<ObservableCollection<IEntity>> GetArchivedStreamsAsync(IQueryFilter? query = null)
        {
            return GetGuidRelationAsync("ArchivedStreams", "Id", readOnly: false, query: query);
        }

        /// <summary>
        /// Gets attached cash registers.
        /// </summary>
        /// <param name="query">The query filter to be used.</param>
        public Task<ObservableCollection<IEntity>> GetAttachedCashRegistersAsync(IQueryFilter? query = null)
        {
            return GetGuidRelationAsync("AttachedCashRegisters", "Id", readOnly: false, query: query);
        }

        /// <summary>
        /// Gets all the available auxiliary commands on a camera.
        /// </summary>
        public Task<ObservableCollection<IPtzInfo>> GetAuxAsync()
        {
            return GetFieldObjectRelationAsync<PtzInfo, IPtzInfo>("Aux", elementId: "Id", readOnly: false, allowValueUpdate: true);
        }

        /// <summary>
        /// Blocks access to this device.
        /// </summary>
        /// <param name="start">Beginning of blocking period.</param>
        /// <param name="end">End of blocking period.</param>
        /// <param name="blockingLevel">Users with a lower rights will not be able to access this device.</param>
        public Task<IRestResponse> BlockAsync(DateTime start, DateTime end, int blockingLevel, CancellationToken? token = default)
        {
            var response = new Func<IRestResponse, Task<IRestResponse>>((response) =>
            {
                return Task.FromResult(response);
            });
            var fo = new FieldObject();

            // The body keys are Start, End and BlockingLevel. These are not the names BlockInfo
            // uses (StartTime, EndTime, BlockLevel), so the reply model cannot be reused as the
            // request.
            fo.SetField("Start", start);
            fo.SetField("End", end);
            fo.SetField("BlockingLevel", blockingLevel);
            return ExecuteRequestTransactionAsync(uri: "Block", verb: HttpRequestType.POST, body: fo.ToJson(false), responseHandler: response, token: token);
        }

        /// <summary>
        /// Gets the block video information.
        /// </summary>
        [FieldValidFlags(FieldFlags.Dynamic1)]
        public Task<IBlockInfo> GetBlockCameraInfoAsync()
        {
            return GetDataRelationAsync<BlockInfo, IBlockInfo>("BlockCameraInfo", updateSupported: false);
        }

        /// <summary>
        /// Sets the High quality stream as scheduled use.
        /// </summary>
        /// <returns>A <see cref="Task{IRestResponse}"/>representing the result of an asynchronous operation.
        /// The result of the <see cref="Task{IRestResponse}"/>contains the server's response.</returns>
        public Task<IRestResponse> BoostQualityAsScheduledAsync(CancellationToken? token = default)
        {
            var response = new Func<IRestResponse, Task<IRestResponse>>((response) =>
            {
                return Task.FromResult(response);
            });

            // This action sends no body; a null message means the POST is sent without content.
            return ExecuteRequestTransactionAsync(uri: "BoostQualityAsScheduled", verb: HttpRequestType.POST, body: null, responseHandler: response, token: token);
        }

        /// <summary>
        /// Execute a PTZ command on this device.
        /// </summary>
        /// <param name="value">The PTZ in JSON.</param>
        /// <returns>The server's response.</returns>
        /// <remarks>
        /// <para>
        /// This function accepts a <see cref="IEntity"/> or a <see cref="IFieldObject"/> serialized in
        /// JSON format or a <see cref="JObject"/> serialized containing the fields that need to be included in this function.
        /// Here is an example of a valid message:
        /// <code language="json">
        /// {
        ///    "Command": "Preset",
        ///    "Arg1": 0,
        ///    "Arg2": 0,
        ///    "UserAppId": null,
        ///    "UserId": null
        /// }
        /// </code>
        /// </para>
        /// </remarks>
        public Task<IRestResponse> ControlPtzAsync(IControlPtz value, CancellationToken? token = default)
        {
            var response = new Func<IRestResponse, Task<IRestResponse>>((response) =>
            {
                return Task.FromResult(response);
            });
            // The body is the command object's own fields. UserAppId and UserId default to
            // Guid.Empty, not null, when the object was built through InitializeAllFields.
            return ExecuteRequestTransactionAsync(uri: "ControlPtz", verb: HttpRequestType.POST, body: value.ToJson(false), responseHandler: response, token: token);
        }

        /// <summary>
        /// Donate archive files stored in the Hot storage anticipating the next archive downloading to take place.
        /// </summary>
        /// <param name="id">The camera or archive transfer ID</param>
        /// <returns>The server's response.</returns>
        public Task<IRestResponse> DonateArchivesAsync(Guid id, CancellationToken? token = default)
        {
            var response = new Func<IRestResponse, Task<IRestResponse>>((response) =>
            {
                return Task.FromResult(response);
            });
            var fo = new FieldObject();

            // The id is sent in the body, while the route is still this camera's DonateArchives
            // action.
            fo.SetField("Id", id);
            return ExecuteRequestTransactionAsync(uri: "DonateArchives", verb: HttpRequestType.POST, body: fo.ToJson(false), responseHandler: response, token: token);
        }

        /// <summary>
        /// Gets all the encryption certificates on this camera.
        /// </summary>
        public Task<ObservableCollection<IEncryptionCertificate>> GetEncryptionCertificatesAsync()
        {
            // Certificates are read-only here: updating is off and the relation cannot be
            // modified.
            return GetFieldObjectRelationAsync<EncryptionCertificate, IEncryptionCertificate>("EncryptionCertificates", elementId: "Id", readOnly: true, allowValueUpdate: false);
        }

        /// <summary>
        /// Gets the camera feature capabilities.
        /// </summary>
        public Task<ObservableCollection<IFeatureCapability>> GetFeatureCapabilitiesAsync()
        {
            return GetFieldObjectRelationAsync<FeatureCapability, IFeatureCapability>("FeatureCapabilities", elementId: "Id", readOnly: true, allowValueUpdate: true);
        }

        /// <summary>
        /// Gets the archive federation multilevel user information.
        /// </summary>
        public Task<ObservableCollection<IUserInfo>> GetFederationUserMultilevelInfoAsync()
        {
            // UserInfo declares no Id field; its identifier is UserId.
            return GetFieldObjectRelationAsync<UserInfo, IUserInfo>("FederationUserInfo", elementId: "UserId", readOnly: true, allowValueUpdate: true);
        }

        /// <summary>
        /// Generates a series of thumbnails from this camera.
        /// </summary>
        /// <param name="value">A <see cref="IThumbnailRequest"/> object.</param>
        /// <returns>A list of <see cref="IThumbnailData"/> objects.</returns>
        /// <exception cref="RestResponseException">Thrown when the status code is not OK.</exception>
        public Task<List<IThumbnailData>? > GenerateThumbnailsAsync(IThumbnailRequest value, CancellationToken? token = default)
        {
            var response = new Func<IRestResponse, Task<List<IThumbnailData>?>>((response) =>
            {
                // Both Created and OK count as success. Any other status throws, so callers never
                // receive a null list from this handler even though the return type allows it.
                if (response.StatusCode == System.Net.HttpStatusCode.Created ||
                     response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    var newlist = new List<IThumbnailData>();
                    // Every array element is cast to JObject. An element that is not an object
                    // makes the cast throw InvalidCastException.
                    var jsonObject = response.GetArray();

                    foreach (var jObject in jsonObject)
                    {
                        var fo = new ThumbnailData();
                        // LoadFields fills a new instance that was not initialised with defaults,
                        // so fields missing from the element are not given the defaults from
                        // InitializeAllFields.
                        fo.LoadFields((JObject)jObject);
                        newlist.Add(fo);
                    }
                    return Task.FromResult<List<IThumbnailData>?>(newlist);
                }
                else
                {
                    // The exception carries only the status code, so the response body is not
                    // available to whoever catches it.
                    throw new RestResponseException(response: new RestResponse(code: response.StatusCode));
                }
            });

            // The request object is serialised whole, so unset nullable fields go out according to
            // how ToJson writes them. Fields filled by InitializeAllFields go out as MinValue and
            // zero, not as absent.
            return ExecuteRequestTransactionAsync(uri: "GenerateThumbnails", verb: HttpRequestType.POST, body: value.ToJson(false), responseHandler: response, token: token);
        }

        /// <summary>
        /// Moves the PTZ camera to its home position.
        /// </summary>
        /// <returns>The server's response.</returns>
        public Task<IRestResponse> GotoHomeAsync(CancellationToken? token = default)
        {
            var response = new Func<IRestResponse, Task<IRestResponse>>((response) =>
            {
                return Task.FromResult(response);
            });
            return ExecuteRequestTransactionAsync(uri: "GotoHome", verb: HttpRequestType.POST, body: null, responseHandler: response, token: token);
        }

        /// <summary>
        /// Gets information about the camera settings.
        /// </summary>
        public Task<IFieldObject> GetHardwareConfigDataAsync()
        {
            // A plain FieldObject is used because the shape of the hardware config is not
            // modelled; the fields are whatever the server returns.
            return GetDataRelationAsync<FieldObject, IFieldObject>("HardwareConfigData", updateSupported: false);
        }

        /// <summary>
        /// Gets the lens of the camera.
        /// </summary>
        /// <returns>Returns the lens info created from the Json relation ILensInfo</returns>
        [FieldValidFlags(FieldFlags.Dynamic1)]
        public Task<ILensInfo> GetLensAsync()
        {
            return GetDataRelationAsync<LensInfo, ILensInfo>("Lens", updateSupported: false);
        }

        /// <summary>
        /// Gets metadata streams.
        /// </summary>
        /// <param name="query">The query filter to be used.</param>
        public Task<ObservableCollection<IEntity>> GetMetadataStreamsAsync(IQueryFilter? query = null)
        {
            return GetGuidRelationAsync("MetadataStreams", "Id", readOnly: false, query: query);
        }

        /// <summary>
        /// Gets the motion detection.
        /// </summary>
        public Task<ObservableCollection<IMotionDetection>> GetMotionDetectionAsync()
        {
            // Motion detection entries are keyed by ScheduleId, not Id, so one entry exists per
            // schedule.
            return GetFieldObjectRelationAsync<MotionDetection, IMotionDetection>("MotionDetections", elementId: "ScheduleId", readOnly: false, allowValueUpdate: false);
        }

        /// <summary>
        /// Gets the available patterns on a camera.
        /// </summary>
        public Task<ObservableCollection<IPtzInfo>> GetPatternsAsync()
        {
            return GetFieldObjectRelationAsync<PtzInfo, IPtzInfo>("Patterns", elementId: "Id", readOnly: false, allowValueUpdate: false);
        }

        /// <summary>
        /// Gets the available presets on a camera.
        /// </summary>
        public Task<ObservableCollection<IPtzInfo>> GetPresetsAsync()
        {
            return GetFieldObjectRelationAsync<PtzInfo, IPtzInfo>("Presets", elementId: "Id", readOnly: false, allowValueUpdate: false);
        }

        /// <summary>
        /// Protects video playback between a start date and end date of the desired duration in seconds.
        /// </summary>
        /// <param name="value">A <see cref="IProtectVideo"/> object.</param>
        /// <returns>The server's response.</returns>
        public Task<IRestResponse> ProtectVideoPlaybackAsync(IProtectVideo value, CancellationToken? token = default)
        {
            var response = new Func<IRestResponse, Task<IRestResponse>>((response) =>
            {
                return Task.FromResult(response);
            });

            return ExecuteRequestTransactionAsync(uri: "ProtectVideoPlayback", verb: HttpRequestType.POST, body: value.ToJson(false), responseHandler: response, token: token);
        }

        /// <summary>
        /// Gets the PTZ capabilities.
        /// </summary>
        public Task<IPtzCapabilitiesInfo> GetPtzCapabilitiesAsync()
        {
            // This is a single object relation, not a collection; it is read-only.
            return GetDataRelationAsync<PtzCapabilitiesInfo, IPtzCapabilitiesInfo>("PtzCapabilities", updateSupported: false);
        }

        /// <summary>
        /// Gets Recording modes.
        /// </summary>
        /// <returns>Returns a list of recording modes configured on the camera.</returns>
        public Task<ObservableCollection<IRecordingMode>> GetRecordingModesAsync()
        {
            // Recording modes are keyed by the integer Id, so two modes with the same Id collapse
            // into one entry.
            return GetFieldObjectRelationAsync<RecordingMode, IRecordingMode>("RecordingModes", elementId: "Id", readOnly: false, allowValueUpdate: false);
        }

        /// <summary>
        /// Starts the live streaming on a camera.
        /// </summary>
        /// <returns>The server's response.</returns>
        public Task<IRestResponse> StartLiveStreamingAsync(CancellationToken? token = default)
        {
            var response = new Func<IRestResponse, Task<IRestResponse>>((response) =>
            {
                return Task.FromResult(response);
            });

            return ExecuteRequestTransactionAsync(uri: "StartLiveStreaming", verb: HttpRequestType.POST, body: null, responseHandler: response, token: token);
        }

        /// <summary>
        /// Starts the recording on a camera.
        /// </summary>
        /// <returns>The server's response.</returns>
        public Task<IRestResponse> StartRecordingAsync(CancellationToken? token = default)
        {
            var response = new Func<IRestResponse, Task<IRestResponse>>((response) =>
            {
                return Task.FromResult(response);
            });

            return ExecuteRequestTransactionAsync(uri: "StartRecording", verb: HttpRequestType.POST, body: null, responseHandler: response, token: token);
        }

        /// <summary>
        /// Stops the live streaming on a camera.
        /// </summary>
        /// <returns>The server's response.</returns>
        public Task<IRestResponse> StopLiveStreamingAsync(CancellationToken? token = default)
        {
            var response = new Func<IRestResponse, Task<IRestResponse>>((response) =>
            {
                return Task.FromResult(response);
            });
            return ExecuteRequestTransactionAsync(uri: "StopLiveStreaming", verb: HttpRequestType.POST, body: null, responseHandler: response, token: token);
        }

        /// <summary>
        /// Stops the recording on a camera.
        /// </summary>
        /// <returns>The server's response.</returns>

        public Task<IRestResponse> StopRecordingAsync(CancellationToken? token = default)
        {
            var response = new Func<IRestResponse, Task<IRestResponse>>((response) =>
            {
                return Task.FromResult(response);
            });
            return ExecuteRequestTransactionAsync(uri: "StopRecording", verb: HttpRequestType.POST, body: null, responseHandler: response, token: token);
        }

        /// <summary>
        /// Gets stream usages
        /// </summary>
        /// <returns>Returns all the stream usages for this entity.</returns>
        [FieldValidFlags(FieldFlags.Dynamic14)]
        public Task<ObservableCollection<IStreamUsageInfo>> GetStreamsAsync()
        {
            // Streams is the only relation here that allows both updating and modifying, and it is
            // keyed by the entity Id.
            return GetFieldObjectRelationAsync<StreamUsageInfo, IStreamUsageInfo>("Streams", elementId: "Id", readOnly: false, allowValueUpdate: true);
        }

        /// <summary>
        /// Gets the transfer groups.
        /// </summary>
        /// <param name="query">The query filter to be used.</param>
        public Task<ObservableCollection<IEntity>> GetTransferGroupsAsync(IQueryFilter? query = null)
        {
            return GetGuidRelationAsync("TransferGroups", "Id", readOnly: false, query: query);
        }

        /// <summary>
        /// Unblocks access to this device.
        /// </summary>
        /// <param name="start">Beginning of blocking period.</param>
        /// <param name="end">End of blocking period.</param>

        public Task<IRestResponse> UnblockAsync(DateTime start, DateTime end, CancellationToken? token = default)
        {
            var response = new Func<IRestResponse, Task<IRestResponse>>((response) =>
            {
                return Task.FromResult(response);
            });
            var fo = new FieldObject();

            // Only the period is sent; unlike BlockAsync, no level is included.
            fo.SetField("Start", start);
            fo.SetField("End", end);
            return ExecuteRequestTransactionAsync(uri: "Unblock", verb: HttpRequestType.POST, body: fo.ToJson(false), responseHandler: response, token: token);
        }

        /// <summary>
        /// Gets the camera's video attributes.
        /// </summary>
        public Task<ObservableCollection<IVideoAttribute>> GetVideoAttributesAsync()
        {
            // Video attributes are likewise keyed per schedule through ScheduleId.
            return GetFieldObjectRelationAsync<VideoAttribute, IVideoAttribute>("VideoAttributes", elementId: "ScheduleId", readOnly: false, allowValueUpdate: false);
        }

        /// <summary>
        /// Issues the goto preset PTZ command.
        /// </summary>
        /// <param name="presetId">The preset ID.</param>
        public Task<IRestResponse> GotoPresetAsync(int presetId)
        {
            // Unlike the other actions, this passes a sub-path with the preset id as the action,
            // and it takes no cancellation token or custom handler.
            return ExecuteRequestTransactionAsync(
                $"Presets/{presetId}/goto", HttpRequestType.POST, null);
        }

        /// <summary>
        /// Issues the Run pattern PTZ command.
        /// </summary>
        /// <param name="patternId">The pattern ID.</param>
        public Task<IRestResponse> RunPatternAsync(int patternId)
        {
            // This follows the same sub-path form as GotoPresetAsync, using the pattern id.
            return ExecuteRequestTransactionAsync(
                $"Patterns/{patternId}/run", HttpRequestType.POST, null);
        }

        /// <summary>
        /// Generates a series of thumbnails from a queue of cameras
        /// </summary>
        /// <param name="client">A ISecurityCenterClient object.</param>
        /// <param name="requests">A List of ThumbnailItems.</param>
        /// <param name="width">Thumbnail width.</param>
        /// <param name="timeout">Thumbnail timeout in milliseconds.</param>
        /// <returns>A List of ThumbnailItems.</returns>
        /// <exception cref="RestResponseException">Thrown when the status code is not OK.</exception>
        public static async Task<List<ThumbnailItem>?> GenerateThumbnailsAsync(ISecurityCenterClient client, List<ThumbnailItem> requests, int width, int? timeout = null, CancellationToken? token = default)
        {
            // Cameras whose request yields no thumbnail are left out, so callers should match
            // items by CameraId and Timestamp rather than by position. An empty request list gives
            // an empty result after executing an empty transaction.
            var result = new List<ThumbnailItem>();
            // The transaction is disposed when this block exits, including when an exception is
            // thrown.
            using (var transaction = client.CreateTransaction())
            {
                foreach (var item in requests)
                {
                    // A local entity is built only to supply the camera id for the per-camera
                    // action route; it is not loaded from the server first.
                    var cam = client.CreateLocalEntity<CameraEntity>(item.CameraId);
                    // Each camera's request is only queued here; nothing is sent until
                    // ExecuteAsync below runs. The callback adds to the shared result list, so the
                    // list is filled only once the transaction has run.
                    await transaction.QueueAsync<List<IThumbnailData>?>(
                        cam.GenerateThumbnailsAsync(new ThumbnailRequest() { Time=item.Timestamp, Width=width, Count=1, Timeout=timeout ?? 30*1000}, token),
                        tn => { 
                            // Count is set to 1, so at most one thumbnail is expected per camera.
                            // A camera that returns an empty array adds nothing, which means the
                            // result can hold fewer items than requests, and its order follows
                            // callback order rather than the request list.
                            var tnd = tn.FirstOrDefault();
                            if (tnd!=null)
                            {
                                result.Add(new ThumbnailItem()
                                {
                                    CameraId = item.CameraId,
                                    Timestamp = item.Timestamp,
                                    Thumbnail=tnd.Thumbnail
                                });
                            }
                            return Task.CompletedTask;
                        }
                        ) ;
                }
                // Everything queued above goes to the server as one batch here. If this throws,
                // the result list is never returned, even for cameras whose callbacks already ran.
                await transaction.ExecuteAsync(token).ConfigureAwait(false);
            }
            return result;
        }
        #endregion

        /// <summary>
        /// A thumbnail request for a queue of cameras
        /// </summary>
        public class ThumbnailItem
        {
            /// <summary>
            /// Camera GUID used in the request
            /// </summary>
            public Guid CameraId { get; set; }

            /// <summary>
            /// Thumbnail image
            /// </summary>
            public byte[]? Thumbnail{ get; set; }

            /// <summary>
            /// Thumbnail image timestamp
            /// </summary>
            public DateTime Timestamp { get; set; }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="cameraId">Camera  identifier</param>
            /// <param name="timestamp">Thumbnail image timestamp</param>
            public ThumbnailItem(Guid cameraId, DateTime timestamp) 
            { 
                CameraId=cameraId; 
                Timestamp=timestamp;
            }

            /// <summary>
            /// Constructor
            /// </summary>
            public ThumbnailItem() { }
        }
    }
}
