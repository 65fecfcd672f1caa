/*
 * Draws a filled circle on a SkiaSharp canvas, centred on the drawing surface, using the FillColor
 * and Radius bindable properties that are read afresh on every paint.
 */
using Lantedor.Mobile.UI.Components;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using SkiaSharp.Views.Maui;

namespace Lantedor.Mobile.Windows.Controls.Controls
{
    public partial class CircleView : ExtendedContentView
    {
        public static BindableProperty FillColorProperty = BindableProperty.Create(
            nameof(FillColor),
            typeof(Color),
            typeof(CircleView),
            Colors.White);

        public Color FillColor
        {
            get => (Color)GetValue(FillColorProperty);
            set => SetValue(FillColorProperty, value);
        }

        /// <summary>
        /// Default radius is 10; the value goes straight to DrawCircle unscaled, so it is measured
        /// in the same units as the surface's Info width and height.
        /// </summary>
        public static BindableProperty RadiusProperty = BindableProperty.Create(
            nameof(Radius),
            typeof(float),
            typeof(CircleView),
            (float)10);

        public float Radius
        {
            get => (float)GetValue(RadiusProperty);
            set => SetValue(RadiusProperty, value);
        }
    }
    
    public partial class CircleView
    {
        public CircleView()
        {
            InitializeComponent();
        }

        private void OnCanvasPaintSurface(object sender, SkiaSharp.Views.Maui.SKPaintSurfaceEventArgs args)
        {
            SkiaSharp.SKImageInfo info = args.Info;
            SkiaSharp.SKSurface surface = args.Surface;
            SkiaSharp.SKCanvas canvas = surface.Canvas;

            // Clearing first wipes the previous frame, so an old larger circle leaves no ring
            // behind.
            canvas.Clear();

            SkiaSharp.SKPaint paint = new()
            {
                Style = SkiaSharp.SKPaintStyle.Fill,
                Color = FillColor.ToSKColor()
            };

            // Width and Height are integers, so halving truncates: a 101-pixel-wide surface puts
            // the centre at x = 50.
            canvas.DrawCircle(info.Width / 2, info.Height / 2, Radius, paint);
        }
    }
}
