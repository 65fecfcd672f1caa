/*
 * Measures a string once at construction and draws it on a SkiaSharp canvas at X and Y, which
 * alias the base layer's Left and Top. The constructor converts the MAUI horizontal alignment into
 * the SKTextAlign passed to DrawText. It uses the vertical alignment to shift the baseline Y by
 * the measured height. The layer owns its paint and font and releases them in Dispose.
 */
using SkiaSharp;

namespace Lantedor.SecurityCenterMobile.Common.Helpers.Pins;

/// <summary>
/// A simple class that draws a text using SKCanvas.
/// </summary>
internal class TextDrawLayer : DrawLayer
{
    private readonly string _text;
    private readonly SKPaint _paint;
    private readonly SKFont _font;
    private readonly SKTextAlign _textAlign;

    public int X
    {
        get => Left;
        set => Left = value;
    }

    public int Y
    {
        get => Top;
        set => Top = value;
    }

    public TextDrawLayer(string text, TextDrawLayerArgs args)
        : base(args)
    {
        _text  = text;
        _paint = new SKPaint
                 {
                     Color     = args.TextColor
                 };
        _font      = new SKFont { Size = args.FontSize };
        _textAlign = ToSKTextAlign(args.HorizontalTextAlignment);

        // Width and Height are the measured bounds truncated to int. Height must be set before
        // CalculateY reads it.
        _font.MeasureText(text, out var textBounds, _paint);

        Width  = (int)textBounds.Width;
        Height = (int)textBounds.Height;
        Y      = CalculateY(args.Top, args.VerticalTextAlignment);
    }

    private SKTextAlign ToSKTextAlign(Microsoft.Maui.TextAlignment textAlignment)
    {
        return textAlignment switch
        {
            Microsoft.Maui.TextAlignment.Start  => SKTextAlign.Left,
            Microsoft.Maui.TextAlignment.Center => SKTextAlign.Center,
            Microsoft.Maui.TextAlignment.End    => SKTextAlign.Right,
            _                                   => throw new InvalidOperationException($"Unhandled {nameof(Microsoft.Maui.TextAlignment)}: {textAlignment}")
        };
    }

    /// <summary>
    /// Turns a top edge into a baseline. With top 10 and height 20, Start gives 30, so the text
    /// sits below the top, and Center gives 20. End leaves the baseline at the given y.
    /// </summary>
    private int CalculateY(int y, Microsoft.Maui.TextAlignment verticalTextAlignment)
    {
        return verticalTextAlignment switch
        {
            Microsoft.Maui.TextAlignment.Start  => y + Height,
            Microsoft.Maui.TextAlignment.Center => y + Height / 2,
            Microsoft.Maui.TextAlignment.End    => y,
            _ => throw new InvalidOperationException($"Unhandled {nameof(Microsoft.Maui.TextAlignment)}: {verticalTextAlignment}")
        };
    }

    public override void DrawOn(SKCanvas canvas)
    {
        canvas.DrawText(_text, X, Y, _textAlign, _font, _paint);
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing)
        {
            _paint.Dispose();
            _font.Dispose();
        }
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(_text, _paint, base.GetHashCode());
    }
}
