/*
 * Draws one filled red path on a Skia canvas each time the view repaints. The constructor builds
 * the layout and resolves a display-info service, whose current density the paint handler uses to
 * scale path coordinates into pixels.
 */
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.UI.Components;
using SkiaSharp;
using SkiaSharp.Views.Maui;
using SkiaSharp.Views.Maui.Controls;

namespace Lantedor.Mobile.Video.Controls.Views;

public partial class PanControl : ExtendedContentView
{
  private readonly IDeviceDisplayInfoService _deviceDisplayInfoService;

  public PanControl()
  {
    InitializeComponent();
    _deviceDisplayInfoService = InstanceResolver.Resolve<IDeviceDisplayInfoService>();
  }

  private void OnTopCanvasViewPaintSurface(object sender, SKPaintSurfaceEventArgs args)
  {
    var info = args.Info;
    var surface = args.Surface;

    var canvas = surface.Canvas;

    var density = (float)_deviceDisplayInfoService.CurrentDisplayInfo.Density;

    canvas.Clear();
    // Scale applies only to drawing issued after it, so it must come before DrawPath; at density
    // 2, a 10-unit segment covers 20 pixels.
    canvas.Scale(density);

    canvas.DrawPath(SKPath.ParseSvgPathData("M 22.5176 2.12132C 23.6892 0.949747 25.5886 0.949747 26.7602 2.12132L 48.3991 23.7602C 48.9617 24.3228 49.2778 25.0859 49.2778 25.8815L 49.2778 60.9889C 49.2778 65.4072 45.6961 68.9889 41.2778 68.9889L 8 68.9889C 3.58172 68.9889 0 65.4072 0 60.9889L 0 25.8815C 0 25.0859 0.31607 24.3228 0.87868 23.7602L 22.5176 2.12132Z"), 
      new SKPaint
      {
        Style = SKPaintStyle.Fill,
        Color = SKColors.Red,
      });
  }
}
