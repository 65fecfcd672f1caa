using System;

namespace Lantedor.Client;

/// <summary>
/// Utility class converting some units, converting and mapping various coordinate systems, calculating distances among other things.
/// </summary>
public static class GeoTools
{
    #region Constants

    /// <summary>
    /// π/180, the number of radians per degree.
    /// </summary>
    private const double ConversionFactor = 0.017453292519943295;

    /// <summary>
    /// Inverse of two PI, used as the Mercator scale factor.
    /// </summary>
    public static readonly double HalfPI = 0.159154943091895;

    /// <summary>
    /// Radians to degrees (57.29577951308232). Used to avoid division during Mercator calculation
    /// </summary>
    public static readonly double RadiansToDegrees = 57.2957795130823;

    /// <summary>
    /// DENOMINATOR optimization
    /// </summary>
    private static readonly double ScaleY = -HalfPI;

    /// <summary>
    /// Together with OffsetX, this moves (0,0) to the middle of the unit square.
    /// </summary>
    private static readonly double OffsetY = 0.5f;

    private static readonly double ScaleX = HalfPI;

    private static readonly double OffsetX = 0.5f;
    private const double EarthCircumferenceInMeters = 40075017.0;
    private const double EarthRadiusInMeters = 6371000;

    #endregion

    #region Public Static Utility Methods

    /// <summary>
    /// Converts degrees into a physical distance at a specific latitude in Earthmeters aka earth distance.
    /// </summary>
    /// <param name="degrees">Number of degrees</param>
    /// <param name="latitude">Latitude the physical distance will be calculated at</param>
    /// <returns>The distance in meters.</returns>
    public static Distance DecimalDegreesToDistance(double degrees, double latitude)
    {
        var distance = degrees * (111320 * Math.Cos(latitude * ConversionFactor));
        return new Distance(distance, DistanceUnit.Meters);
    }

    /// <summary>
    /// Converts a physical distance in meters at a specific latitude to degrees
    /// </summary>
    /// <param name="distance">Distance in other units</param>
    /// <param name="latitude">Latitude to determine the distance at</param>
    /// <returns>The distance in decimal degrees.</returns>
    public static double DistanceToDecimalDegrees(Distance distance, double latitude)
    {
        var distanceInMeter = distance.ToMeters().Value;
        return distanceInMeter / (111320 * Math.Cos(latitude * ConversionFactor));
    }

    /// <summary>
    /// Calculates the distance in meters between two coordinates.
    /// </summary>
    /// <param name="latA">Latitude of coordinate A</param>
    /// <param name="lonA">Longitude of coordinate A</param>
    /// <param name="latB">Latitude of coordinate B</param>
    /// <param name="lonB">Longitude of coordinate B</param>
    /// <returns>Distance between the two coordinates in meters</returns>
    public static Distance GetDistance(this double latA, double lonA, double latB, double lonB)
    {
        var coordA = new GeoCoordinate(latA, lonA);
        var coordB = new GeoCoordinate(latB, lonB);
        return GetDistance(coordA, coordB);
    }

    /// <summary>
    /// Calculates the distance in meters between two coordinates.
    /// Note that this calculation is, at worst, an approximation as we assume the earth to be a uniform sphere. It also takes
    /// only spacial distance into consideration not altitude.
    /// </summary>
    /// <param name="coordA">Coordinate A</param>
    /// <param name="coordB">Coordinate B</param>
    /// <returns>Distance between the two coordinates in meters</returns>
    public static Distance GetDistance(GeoCoordinate coordA, GeoCoordinate coordB)
    {
        double distance = Distance(coordA, coordB);

        // The haversine formula already handles the longitude wrap; the result is only replaced by
        // the circumference minus itself when it exceeds half the circumference.
        bool witchCompute = distance > EarthCircumferenceInMeters / 2;

        if (witchCompute)
        {
            distance = EarthCircumferenceInMeters - distance;
        }

        return new Distance(distance, DistanceUnit.Meters);
    }

    /// <summary>
    /// Converts a position from the Mercator projected coordinate system to a geographic position.
    /// </summary>
    /// <param name="logicalX">X coordinate</param>
    /// <param name="logicalY">Y coordinate</param>
    /// <returns>The converted point</returns>
    public static GeoCoordinate LogicalToGeographic(double logicalX, double logicalY)
    {
        // Inverse of GeographicToLogical: y = 0.5 maps to latitude 0 and x = 0.5 to longitude 0.
        // Dividing by ScaleY flips the y axis.
        var latitude = Math.Atan(Math.Sinh((logicalY - OffsetY) / ScaleY)) * RadiansToDegrees;
        var longitude = ((logicalX - OffsetX) * RadiansToDegrees / ScaleX);

        return new GeoCoordinate(latitude, longitude);
    }

    /// <summary>
    /// Converts a position from a geographic coordinate system to the Mercator projected coordinate system.
    /// </summary>
    /// <param name="latitude">Latitude</param>
    /// <param name="longitude">Longitude</param>
    /// <param name="logicalX">X coordinate</param>
    /// <param name="logicalY">Y coordinate</param>
    public static void GeographicToLogical(double latitude, double longitude, out double logicalX, out double logicalY)
    {
        double x = Math.Sin(latitude * ConversionFactor);

        double scaleX = HalfPI;
        double scaleY = -HalfPI;

        // Longitude -180 gives x = 0 and 180 gives x = 1.
        logicalX = longitude * ConversionFactor * scaleX + 0.5d;
        // Mercator y: ln((1+sin)/(1-sin))/2 is the standard inverse Gudermannian form. North is
        // toward 0, and at ±90 degrees the value becomes infinite.
        logicalY = 0.5d * Math.Log((1 + x) / (1 - x)) * scaleY + 0.5d;

        // Only the upper side is clamped; far northern latitudes can still go below 0.
        if (logicalY > 1) //This is caused by rounder here
        {
            logicalY = 1;
        }
    }

    /// <summary>
    /// Function to convert from Radians to Degrees
    /// </summary>
    /// <param name="rad">Value in radians</param>
    /// <returns>Degrees value</returns>
    public static double ToDegree(double rad)
    {
        return ((rad / Math.PI) * 180.0);
    }

    /// <summary>
    /// Function to convert from Degrees to Radians
    /// </summary>
    /// <param name="val">Value in degrees</param>
    /// <returns>Radians value</returns>
    public static double ToRadian(double val)
    {
        return (ConversionFactor * val);
    }

    #endregion

    #region Private Static Utility Methods

    /// <summary>
    /// Function to compute the distance between two points
    /// </summary>
    /// <param name="pos1">Position 1</param>
    /// <param name="pos2">Position 2</param>
    /// <returns>Distance in meters</returns>
    private static double Distance(GeoCoordinate pos1, GeoCoordinate pos2)
    {
        double dLat = ToRadian(pos2.Latitude - pos1.Latitude);
        double dLon = ToRadian(pos2.Longitude - pos1.Longitude);

        double a = Math.Sin(dLat / 2.0) * Math.Sin(dLat / 2.0) + Math.Cos(ToRadian(pos1.Latitude)) * Math.Cos(ToRadian(pos2.Latitude)) * Math.Sin(dLon / 2.0) * Math.Sin(dLon / 2.0);
        // The Min guards Asin against a rounding overshoot past 1 when the points are antipodal.
        double c = 2.0 * Math.Asin(Math.Min(1.0, Math.Sqrt(a)));
        double d = EarthRadiusInMeters * c;

        return d;
    }
    #endregion
}
