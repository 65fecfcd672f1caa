using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents the motion detection zone.
    /// </summary>
    public interface IMotionDetectionZone : IFieldObject
    {
        /// <summary>
        /// Gets or sets the unique identifier of the zone.
        /// </summary>
        int Id { get; set; }

        /// <summary>
        /// Gets or sets the height, in pixels, of a single macro block.
        /// </summary>
        int? MacroBlockHeight { get; set; }

        /// <summary>
        /// Gets or sets the width, in pixels, of a single macro block.
        /// </summary>
        int? MacroBlockWidth { get; set; }

        /// <summary>
        /// Gets or sets the height, in pixels, of the of the master bitmap that was used to define the zone.
        /// </summary>
        int? MapHeight { get; set; }

        /// <summary>
        /// Gets or sets the width, in pixels, of the of the master bitmap that was used to define the zone.
        /// </summary>
        int? MapWidth { get; set; }

        /// <summary>
        /// Gets or sets the number of consecutive frames containing no motion required to generate a Motion-Off.
        /// </summary>
        int? MotionOffEvent { get; set; }

        /// <summary>
        /// Gets or sets the percentage of the zone that must contain no motion in order to generate a Motion-Off.
        /// </summary>
        int? MotionOffThreshold { get; set; }

        /// <summary>
        /// Gets or sets the number of consecutive frames containing motion required to generate a Motion-On.
        /// </summary>
        int? MotionOnEvent { get; set; }

        /// <summary>
        /// Gets or sets the percentage of the zone that must contain motion in order to generate a Motion-On.
        /// </summary>
        int? MotionOnThreshold { get; set; }

        /// <summary>
        /// Gets or sets the sensitivity of the zone.
        /// </summary>
        /// <remarks>
        /// From 1 (Least sensitive) to 100(Most sensitive).
        /// </remarks>
        int? Sensitivity { get; set; }
    }
}
