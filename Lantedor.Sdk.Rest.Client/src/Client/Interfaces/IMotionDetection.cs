using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Defines the interface for motion detection settings.
    /// </summary>
    public interface IMotionDetection : IFieldObject
    {
        /// <summary>
        /// Gets or sets the schedule ID associated with motion detection.
        /// </summary>
        System.Guid ScheduleId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the motion detection is enabled.
        /// </summary>
        bool? Enabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the camera hardware is used for motion detection.
        /// </summary>
        string CameraApplicationHardwareDetection { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether detection is activated on consecutive frames for motion detection.
        /// </summary>
        bool? ConsecutiveFrame { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the camera hardware is used for motion detection
        /// (Applicable to Axis, Samsung and Sony cameras).
        /// </summary>
        bool? HardwareDetection { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether H.264 motion detection is used.
        /// </summary>
        bool? IsH264 { get; set; }

        /// <summary>
        /// Gets or sets the H264 chroma weight.
        /// Sets the minimum area change to trigger motion detection.
        /// If colours are pinkish (default value), motion detection requires more chroma tolerance than detection from
        /// green scenes.
        /// </summary>
        int? H264ChromaWeight { get; set; }

        /// <summary>
        /// Gets or sets the H264LumaWeight.
        /// Sets the luminosity motion detection.
        /// The default value is 600.
        /// This is a basic detection threshold for the H264 motion detection (see H264BlockWeight and H264VectorWeight).
        /// Recommended value between 300 and 600. If you lower this value, you will get more false motion detection
        /// results. To completely disable H264 motion detection, set this value to 0.
        /// </summary>
        int? H264LumaWeight { get; set; }

        /// <summary>
        /// Gets or sets the H264 macro block weight.
        /// Sets the macro block threshold for the H264 motion detection.
        /// The default value is 300.
        /// Set this value between 300 and 600.
        /// This value needs to be smaller than H264LumaWeight to make this threshold effective.
        /// </summary>
        int? H264MacroBlockWeight { get; set; }

        /// <summary>
        /// Gets or sets the H264 vector weight.
        /// Sets the region movement threshold for H264 motion detection.
        /// The default value is 350.
        /// Set a value between 150 and 500.
        /// A value of 0 disables this filter.
        /// If you lower this value, you will get more false positives.
        /// This value needs to be larger than H264LumaWeight/H264MacroBlockWeight to make this threshold effective.
        /// </summary>
        int? H264VectorWeight { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the frequency used for motion detection.
        /// </summary>
        string MotionDetectorMode { get; set; }

        /// <summary>
        /// Gets or sets the sensitivity of the motion detector.
        /// </summary>
        int? Sensitivity { get; set; }

        /// <summary>
        /// Gets the motion detection zones asynchronously.
        /// </summary>
        /// <returns>The collection of motion detection zones if successful; otherwise, null.</returns>
        Task<ObservableCollection<IMotionDetectionZone>?> GetZonesAsync();
    }
}
