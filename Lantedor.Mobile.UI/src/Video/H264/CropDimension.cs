using System;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.UI.Video.H264;

/// <summary>
/// Cropping shrinking from the outside
/// </summary>
public readonly struct CropDimension : IEquatable<CropDimension>
{
    /// <summary>
    /// Empty crop (no size reduction)
    /// </summary>
    public static readonly CropDimension Empty;
    
    /// <summary>
    /// Gets the left crop value.
    /// </summary>
    public int Left { get; }

    /// <summary>
    ///  Gets the top crop value.
    /// </summary>
    public int Top { get; }

    /// <summary>
    /// Gets the right crop value.
    /// </summary>
    public int Right { get; }

    /// <summary>
    /// Gets the bottom crop value.
    /// </summary>
    public int Bottom { get; }

    /// <summary>
    /// Gets the horizontal crop value.
    /// </summary>
    public int Horizontal => Left + Right;

    /// <summary>
    /// Gets the vertical crop value.
    /// </summary>
    public int Vertical => Top + Bottom;

    /// <summary>
    /// Values are the number of pixels removed from each edge and are not checked for sign.
    /// </summary>
    public CropDimension(int left, int top, int right, int bottom)
    {
        Left = left;
        Top = top;
        Right = right;
        Bottom = bottom;
    }
    
    public override string ToString()
    {
        return $"Crop(Left={Left} Top={Top} Right={Right} Bot={Bottom})";
    }
    
    public bool Equals(CropDimension other) => 
        Left == other.Left && Top == other.Top && Right == other.Right && Bottom == other.Bottom;

    /// <inheritdoc />
    public override bool Equals(object? obj) => obj is CropDimension other && Equals(other);

    /// <inheritdoc />
    public override int GetHashCode() => (Left, Top, Right, Bottom).GetHashCode();

    public static bool operator ==(CropDimension a, CropDimension b) => a.Equals(b);
    public static bool operator !=(CropDimension a, CropDimension b) => !(a == b);
    /// <summary>
    /// Crops add up edge by edge; for example, (1,2,3,4) + (1,1,1,1) = (2,3,4,5).
    /// </summary>
    public static CropDimension operator +(CropDimension a, CropDimension b) => new CropDimension(a.Left + b.Left, a.Top + b.Top, a.Right + b.Right, a.Bottom + b.Bottom);

    /// <summary>
    /// Crop the given resolution according to this instance
    /// </summary>
    /// <param name="resolution"></param>
    /// <returns>The cropped version of the given resolution</returns>
    public Size Crop(in Size resolution) => new Size(resolution.Width - Horizontal, resolution.Height - Vertical);

    /// <summary>
    /// Attempts to crop the given resolution according to this instance
    /// </summary>
    /// <param name="res"></param>
    /// <param name="croppedResolution"></param>
    /// <returns>The cropped version or the given resolution in an output parameter</returns>
    /// <returns><see langword="true"/> if cropping succeeded; <see langword="false"/> otherwise</returns>
    public bool TryCrop(Size res, out Size croppedResolution)
    {
        // A crop exactly equal to the size is accepted and gives a zero width or height.
        if (res.Width - Horizontal < 0 || res.Height - Vertical < 0)
        {
            // This crop is too large
            croppedResolution = res;
            return false;
        }
        
        // Success
        croppedResolution = Crop(in res);
        return true;
    }
}
