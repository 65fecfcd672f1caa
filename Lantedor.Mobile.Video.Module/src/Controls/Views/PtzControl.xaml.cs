/*
 * Code-behind for a Grid-derived view whose children and layout come from its paired XAML markup,
 * loaded on construction.
 */
using Lantedor.Mobile.Core.Enums;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using SkiaSharp;
using SkiaSharp.Views.Maui;
using SkiaSharp.Views.Maui.Controls;

namespace Lantedor.Mobile.Video.Controls.Views;

public partial class PtzControl : Grid
{
    public PtzControl()
    {
        // Generated from the XAML; without this call the grid would have none of its declared
        // children or bindings.
        InitializeComponent();
    }
}
