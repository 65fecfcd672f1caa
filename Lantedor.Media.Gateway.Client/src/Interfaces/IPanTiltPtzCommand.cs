namespace Lantedor.Media.Gateway.Client.Interfaces
{
    /// <summary>
    /// Each axis is nullable so one command can move pan alone, tilt alone or both.
    /// </summary>
    public interface IPanTiltPtzCommand : IPtzCommand
    {
        /// <summary>
        /// Extremely fast right: between 691.20 and 720.00
        /// Extremely fast left: between -720.00 and -691.21
        /// Fast right: between 172.80 and 691.20
        /// Fast left: between -691.20 and -172.81
        /// Slow right: between 0 and 172.80
        /// Slow left: between -172.81 and 0
        ///
        /// Note: NULL value means no pan movement
        /// </summary>
        double? Pan { get; }
        /// <summary>
        /// Extremely fast up: between 172.80 and 194.40
        /// Extremely fast down: between -194.40 and -172.81
        /// Fast up: between 43.20 and 172.80
        /// Fast down: between -172.80 and -43.21
        /// Slow up: between 0 and 43.20
        /// Slow down: between -43.21 and 0
        ///
        /// Note: NULL value means no tilt movement
        /// </summary>
        double? Tilt { get; }
    }
}
