/*
 * Represents a geographic rectangle stored as a center point plus a half-height and half-width,
 * from which each edge and corner is recomputed on demand. The constructors that take edges or
 * points and Initialize all pass through InitializeInternal, which orders the edges, normalizes
 * them and sets the center and half extents. Subclasses supply normalization, cloning and optional
 * latitude and longitude limits.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Client;

public abstract class Bounds : IBounds
{
    protected GeoCoordinate _center;

    public string Name { get; set; } = string.Empty;

    public Bounds(GeoCoordinate center)
    {
        _center = center;
    }

    /// <summary>
    /// Takes the extreme latitudes and longitudes of the points and clamps them to the limits. An
    /// empty sequence makes Max throw, and the sequence is enumerated four times.
    /// </summary>
    public Bounds(IEnumerable<GeoCoordinate> coordinates)
    {
        double upper = coordinates.Max(p => p.Latitude);
        double lower = coordinates.Min(p => p.Latitude);
        double right = coordinates.Max(p => p.Longitude);
        double left = coordinates.Min(p => p.Longitude);

        upper = Math.Min(upper, MaximumLatitude);
        lower = Math.Max(lower, MinimumLatitude);
        right = Math.Min(right, MaximumLongitude);
        left = Math.Max(left, MinimumLongitude);

        _center = InitializeInternal(upper, left, lower, right);
    }

    /// <summary>
    /// Spans the whole range between the limits, which by default are the extreme double values.
    /// </summary>
    protected Bounds()
    {
        _center = InitializeInternal(MaximumLatitude, MinimumLongitude, MinimumLatitude, MaximumLongitude);
    }

    protected Bounds(double north, double west, double south, double east)
    {
        _center = InitializeInternal(north, west, south, east);
    }

    public void Initialize(double north, double west, double south, double east)
    {
        _center = InitializeInternal(north, west, south, east);
    }

    /// <summary>
    /// Swaps edges given in reverse order before normalizing. For north 10, south 30, west 20 and
    /// east 10, if normalization leaves them unchanged, the center is (20, 15), HalfHeight is 10
    /// and HalfWidth is 5. The method sets HalfHeight and HalfWidth as a side effect and returns
    /// the center for the caller to store.
    /// </summary>
    private GeoCoordinate InitializeInternal(double north, double west, double south, double east)
    {
        bool isWest = west > east;
        bool isSouth = north < south;
        var bottom = NormalizeLatitude(isSouth ? south : north);
        var left = NormalizeLongitude(isWest ? east : west);
        var top = NormalizeLatitude(isSouth ? north : south);
        var right = NormalizeLongitude(isWest ? west : east);
        var center = new GeoCoordinate((top + bottom) / 2.0, (left + right) / 2.0);
        HalfHeight = (bottom - top) / 2.0;
        HalfWidth = Math.Abs(right - left) / 2.0;
        return center;
    }

    public double HalfHeight { get; protected set; }

    public double HalfWidth { get; protected set; }

    public GeoCoordinate Center => _center;

    /// <summary>
    /// Each edge is recomputed from the center and a half extent, then normalized again.
    /// </summary>
    public virtual double East => NormalizeLongitude(_center.Longitude + HalfWidth);

    public double Height => HalfHeight * 2;

    public double North => NormalizeLatitude(_center.Latitude + HalfHeight);

    public GeoCoordinate Northeast => new(North, East);

    public GeoCoordinate Northwest => new(North, West);

    public double South => NormalizeLatitude(_center.Latitude - HalfHeight);

    public GeoCoordinate Southeast => new(South, East);

    public GeoCoordinate Southwest => new(South, West);

    public virtual double West => NormalizeLongitude(_center.Longitude - HalfWidth);

    public double Width => HalfWidth * 2;

    public abstract IBounds Clone();

    protected abstract double NormalizeLatitude(double latitude);

    protected abstract double NormalizeLongitude(double longitude);

    /// <summary>
    /// These defaults make the clamping in the coordinates constructor have no effect unless a
    /// subclass overrides them.
    /// </summary>
    public virtual double MaximumLatitude => double.MaxValue;

    public virtual double MinimumLatitude => double.MinValue;

    public virtual double MaximumLongitude => double.MaxValue;

    public virtual double MinimumLongitude => double.MinValue;
}
