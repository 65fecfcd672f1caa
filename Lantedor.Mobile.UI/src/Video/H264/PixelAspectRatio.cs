using System;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.UI.Video.H264;

/// <summary>
/// Represent a PixelAspectRatio as a fraction if it might be non square
/// </summary>
internal readonly struct PixelAspectRatio : IEquatable<PixelAspectRatio>
{
    /// <summary>
    /// Represents an unset or unknown pixel aspect ratio.<br/>
    /// This will decay to <see cref="PixelAspectRatio"/>'s default constructor
    /// </summary>
    public static readonly PixelAspectRatio Unknown;
    
    /// <summary>
    /// Square pixels. 1-to-1 ratio.
    /// </summary>
    public static readonly PixelAspectRatio Square = new PixelAspectRatio(1, 1);
    
    /// <summary>
    /// Gets the numerator.
    /// </summary>
    public int Numerator { get; }
    
    /// <summary>
    /// Gets the denominator.
    /// </summary>
    public int Denominator { get; }

    /// <summary>
    /// Gets the the pixel aspect ratio as a numerical value.
    /// </summary>
    public double Value => Numerator / (double) Denominator;

    public PixelAspectRatio(int numerator, int denominator)
    {
        // Zero or negative terms are rejected, so only the default Unknown value can hold 0:0.
        if (numerator <= 0 || denominator <= 0)
            throw new ArgumentException($"Pixel aspect ratio {numerator}:{denominator} is invalid");
        
        // The fraction is reduced, so 16:12 is stored as 4:3 and compares equal to it.
        var greatestCommonDenom = GetGreatestCommonDenom(numerator, denominator);
        
        Numerator = numerator / greatestCommonDenom;
        Denominator = denominator / greatestCommonDenom;
    
    }
    /// <summary>
    /// Applies the aspect ratio to the given resolution
    /// </summary>
    /// <param name="resolution">The resolution to apply aspect ratio on</param>
    /// <returns>The given resolution transformed according to the pixel aspect ratio</returns>
    public Size Apply(in Size resolution)
    {
        // Square pixels leave the size unchanged.
        if (Numerator == Denominator) return resolution;

        if (Numerator > Denominator)
        {
            // Wide pixels stretch the width, rounding up; for example, 4:3 on a width of 720 gives
            // 960. Calling this on Unknown divides by zero.
            var width = (int) (Math.Ceiling(resolution.Width * Numerator / Denominator));
            return new Size(width, resolution.Height);
        }

        // Tall pixels stretch the height instead; for example, 3:4 on a height of 480 gives 640.
        var height = (int) (Math.Ceiling(resolution.Height * Denominator / Numerator));
        return new Size(resolution.Width, height);
    }

    /// <summary>
    /// Reverts the aspect ratio to the given resolution if there was ratio set with <see cref="Apply"/>
    /// </summary>
    /// <param name="resolution">The resolution to revert aspect ratio on</param>
    /// <remarks>This will not return the initially given <paramref name="resolution"/> but the closest equivalent to it after reverting the ratio.</remarks>
    public Size Revert(in Size resolution)
    {
        if (Numerator == Denominator) return resolution;

        if (Numerator > Denominator)
        {
            // Reverting rounds down, so applying and then reverting can give a size 1 pixel
            // smaller than the original.
            var width = (int) (Math.Floor(resolution.Width * Denominator / Numerator));
            return new Size(width, resolution.Height);
        }

        var height = (int) (Math.Floor(resolution.Height * Numerator / Denominator));
        return new Size(resolution.Width, height);
    }

    public static bool operator ==(PixelAspectRatio a, PixelAspectRatio b) => a.Equals(b);
    public static bool operator !=(PixelAspectRatio a, PixelAspectRatio b) => !(a == b);

    /// <inheritdoc />
    public bool Equals(PixelAspectRatio other) => Numerator == other.Numerator && Denominator == other.Denominator;

    /// <inheritdoc />
    public override bool Equals(object? obj) => obj is PixelAspectRatio other && Equals(other);

    /// <inheritdoc />
    public override int GetHashCode() => (Numerator, Denominator).GetHashCode();

    /// <inheritdoc />
    public override string ToString() =>
        this == Unknown ? "Unknown" : $"{Numerator}:{Denominator} (~{Value:F4})";

    /// <summary>
    /// Euclid's algorithm on positive inputs; for example, 16 and 12 give 4.
    /// </summary>
    private static int GetGreatestCommonDenom(int first, int second)
    {
        var dividend = Math.Max(first, second);
        var divisor = Math.Min(first, second);

        while (divisor != 0)
        {
            var remainder = dividend % divisor;
            if (remainder == 0)
                return divisor;
            
            dividend = divisor;
            divisor = remainder;
        }

        // Reached only if the smaller argument is 0, which the constructor excludes.
        return 1;
    }
}
