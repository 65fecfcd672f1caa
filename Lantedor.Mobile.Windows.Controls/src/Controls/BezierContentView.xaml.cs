/*
 * Draws a fixed curved shape with SkiaSharp on two canvases, and the right-hand drawing is a
 * horizontal mirror of the left. The constructor reads the display density once from a resolved
 * service and builds the fill paint. A change to BezierBackgroundColor replaces that shared
 * SKPaint, which both paint-surface handlers then use. The path is stored in device-independent
 * units and is scaled by the density only when it is drawn.
 */
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.UI.Components;
using Microsoft.Maui;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using SkiaSharp;
using SkiaSharp.Views.Maui;
using Path = Microsoft.Maui.Controls.Shapes.Path;

namespace Lantedor.Mobile.Windows.Controls.Controls;


public partial class BezierContentView : ExtendedContentView
{
  /// <summary>
  /// Equals the 24-unit width of BezierPath, and the mirrored drawing uses it as its horizontal
  /// offset.
  /// </summary>
  public static readonly double PathWidth = 24.0;

  /// <summary>
  /// Parsed once and shared by all instances, it spans x 0 to 24 and y 0 to 40 in path units.
  /// </summary>
  private static readonly SKPath BezierPath = SKPath.ParseSvgPathData("M 10.3945 9.48571C 12.3267 3.81356 17.6545 0 23.6467 0L 24 0L 24 40L 0 40L 10.3945 9.48571Z");

  public static readonly BindableProperty BezierBackgroundColorProperty =
    BindableProperty.Create(nameof(BezierBackgroundColor),
      typeof(Color),
      typeof(BezierContentView),
      Colors.Transparent,
      BindingMode.TwoWay,
      null,
      OnBgColorPropertyChanged);

  private SKPaint _paint;

  public Color BezierBackgroundColor
  {
    get => (Color)GetValue(BezierBackgroundColorProperty);
    set => SetValue(BezierBackgroundColorProperty, value);
  }

  private readonly float _deviceDisplayDensity;

  public BezierContentView()
  {
    InitializeComponent();
    IDeviceDisplayInfoService deviceService = InstanceResolver.Resolve<IDeviceDisplayInfoService>();
    _deviceDisplayDensity = (float)deviceService.CurrentDisplayInfo.Density;
    // The property still holds its Transparent default here, so the first paint is fully
    // transparent until a colour is assigned.
    _paint = CreatePaintFromBgColor(BezierBackgroundColor);
  }

  private SKPaint CreatePaintFromBgColor(Color bgColor)
  {
    // MAUI colour channels run from 0 to 1 and are scaled to bytes; for example, 0.5 × 255 =
    // 127.5, which truncates to 127.
    SKColor defaultColor = new SKColor((byte)(bgColor!.Red * 255),
      (byte)(bgColor!.Green * 255),
      (byte)(bgColor!.Blue * 255),
      (byte)(bgColor!.Alpha * 255));

    return new SKPaint
    {
      Style = SKPaintStyle.Fill,
      Color = defaultColor
    };
  }

  private static void OnBgColorPropertyChanged(BindableObject bindable, object a, object newValue)
  {
    // Any value that is not a Color, including null, is ignored, and the previous paint stays in
    // use.
    if ((bindable as BezierContentView) is not { } view ||
        newValue as Color is not { } color)
    {
      return;
    }

    view._paint = view.CreatePaintFromBgColor(color);
  }

  private void OnLeftCanvasViewPaintSurface(object sender, SKPaintSurfaceEventArgs args)
  {
    SKSurface surface = args.Surface;
    SKCanvas canvas = surface.Canvas;
    canvas.Clear();

    // Maps path units to pixels, so at density 2 the 24×40 shape covers 48×80 pixels.
    canvas.Scale(_deviceDisplayDensity);
    canvas.DrawPath(BezierPath, _paint);
  }

  private void OnRightCanvasViewPaintSurface(object sender, SKPaintSurfaceEventArgs args)
  {
    SKSurface surface = args.Surface;
    SKCanvas canvas = surface.Canvas;
    canvas.Clear();

    // The translation runs before scaling, so it is given in pixels, which is why it is multiplied
    // by the density. After the flip below, a path x becomes 24 − x: at density 2, the point at x
    // 0 lands at pixel 48.
    canvas.Translate(unchecked((float)PathWidth) * _deviceDisplayDensity, 0);
    canvas.Scale(_deviceDisplayDensity);

    canvas.Scale(-1, 1);
    canvas.DrawPath(BezierPath, _paint);
  }
}
