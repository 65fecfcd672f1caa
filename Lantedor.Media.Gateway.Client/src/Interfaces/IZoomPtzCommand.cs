namespace Lantedor.Media.Gateway.Client.Interfaces
{
    public interface IZoomPtzCommand : IPtzCommand
    {
        /// <summary>
        /// Extremely fast wide-angle: between -172.8 and -145.44
        /// Extremely fast telephoto: between 145.44 and 172.8
        /// Fast wide-angle: between -145.44 and -14.59
        /// Fast telephoto: between 14.59 and 145.44
        /// Slow wide-angle: between 0 and -14.59
        /// Slow telephoto: between 0 and 14.59
        ///
        /// Note: NULL value means no zoom movement
        /// </summary>
        double? Zoom { get; }
    }
}
