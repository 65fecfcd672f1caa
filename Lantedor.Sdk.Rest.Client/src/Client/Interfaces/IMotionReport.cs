namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents a Motion report.
    /// </summary>
    public interface IMotionReport : ICameraEventsBaseReport
    {
        /// <summary>
        /// Gets or sets the motion threshold
        /// </summary>
        int? MotionThreshold { get; set; }
    }
}
