/*
 * Defines the integer rectangle that every pin layer shares. Args hold the starting geometry and
 * can be scaled before a layer is built from them. Each layer copies that geometry, can be moved
 * by ShiftPosition and draws itself in DrawOn. The base hash covers only the geometry, and
 * subclasses combine it with their own look.
 */
using SkiaSharp;

namespace Lantedor.SecurityCenterMobile.Common.Helpers.Pins;

internal class DrawLayerArgs
{
    public int Left { get; private set; }
    public int Top { get; private set; }
    public int Width { get; private set; }
    public int Height { get; private set; }

    public DrawLayerArgs(int left, int top, int width, int height)
    {
        Left = left;
        Top = top;
        Width = width;
        Height = height;
    }

    /// <summary>
    /// Each value is truncated separately, so at scale 1.5 a Left of 5 and a Width of 15 become 7
    /// and 22.
    /// </summary>
    public virtual void Scale(double scale)
    {
        Left = (int)(Left * scale);
        Top = (int)(Top * scale);
        Width = (int)(Width * scale);
        Height = (int)(Height * scale);
    }
}

internal abstract class DrawLayer : IDisposable
{
    public abstract void DrawOn(SKCanvas canvas);

    public int Left { get; protected set; }
    public int Top { get; protected set; }
    public int Width { get; protected set; }
    public int Height { get; protected set; }

    public int Bottom => Top + Height;
    public int Right => Left + Width;

    public DrawLayer(DrawLayerArgs args)
    {
        Left = args.Left;
        Top = args.Top;
        Width = args.Width;
        Height = args.Height;
    }

    public void ShiftPosition(int shiftX, int shiftY)
    {
        Left += shiftX;
        Top += shiftY;
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(Left, Top, Width, Height);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
    }
}
