using AndroidX.AppCompat.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Content.Res;
using Lantedor.Mobile.UI.Components;
using Microsoft.Maui;
using Microsoft.Maui.Platform;

namespace Lantedor.Mobile.UI.Handlers;

/// <summary>
/// Android platform-specific handler for the LineEntry component.
/// </summary>
public sealed class LineEntryHandler : GenEntryHandler
{
    /// <summary>
    /// Property mapper to customize Native mapping
    /// </summary>
    private static readonly PropertyMapper<LineEntry, LineEntryHandler> LineEntryPropertyMapper = new(GenEntryPropertyMapper)
    {
        [nameof(LineEntry.LineColor)] = MapLineColor,
        [nameof(LineEntry.CursorColor)] = MapCursorColor,
    };

    /// <summary>
    /// Initializes a new instance of the <see cref="LineEntryHandler"/> class.
    /// </summary>
    public LineEntryHandler(): base(LineEntryPropertyMapper)
    {

    }

    private static void MapLineColor(LineEntryHandler handler, LineEntry lineEntry)
    {
        // Some entries have no background drawable; then there is no line to tint.
        var background = handler.PlatformView.Background;
        if (background == null) return;

        // Applied the same way as GenEntryHandler.SetLineColor, so this mapping replaces its white
        // tint.
        var lineColor = lineEntry.LineColor.ToPlatform();
        background.SetColorFilter(lineColor, FilterMode.SrcAtop);
    }

    private static void MapCursorColor(LineEntryHandler handler, LineEntry lineEntry)
    {
        // Set cursor (insert point) color (SrcAtop will affect drawables with transparency)
        handler.PlatformView.TextCursorDrawable?.SetTintBlendMode(BlendMode.SrcAtop);
        // Null-conditional because the cursor drawable can be null; then the cursor keeps its
        // default color.
        handler.PlatformView.TextCursorDrawable?.SetTintList(ColorStateList.ValueOf(lineEntry.CursorColor.ToPlatform()));
    }
}
