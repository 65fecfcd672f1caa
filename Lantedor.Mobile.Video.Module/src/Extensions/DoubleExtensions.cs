namespace Lantedor.Mobile.Video.Extensions;

/// <summary>
/// Angle and magnitude helpers for the watermark geometry.
/// </summary>
internal static class DoubleExtensions
{
    /// <summary>
    /// The absolute value: -30 gives 30.
    /// </summary>
    public static double ToAbsValue(this double value) => Math.Abs(value);

    /// <summary>
    /// Converts degrees to radians: 180 gives π.
    /// </summary>
    public static double DegreesToRadians(this double degrees) => degrees * Math.PI / 180d;

    /// <summary>
    /// Converts radians to degrees: π gives 180.
    /// </summary>
    public static double RadiansToDegrees(this double radians) => radians * 180d / Math.PI;
}
