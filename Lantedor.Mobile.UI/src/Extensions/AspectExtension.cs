/*
 * Maps a MAUI Aspect to an Android ImageView scale type: AspectFill crops to fill, AspectFit fits
 * centered, and Fill or any other value stretches with FitXy.
 */
using Android.Widget;
using Microsoft.Maui;

namespace Lantedor.Mobile.UI.Extensions
{
   public static class AspectExtension
   {
      public static ImageView.ScaleType ToScaleType(this Aspect aspect) =>
          aspect switch
          {
             Aspect.AspectFill => ImageView.ScaleType.CenterCrop,
             Aspect.AspectFit => ImageView.ScaleType.FitCenter,
             Aspect.Fill => ImageView.ScaleType.FitXy,
             _ => ImageView.ScaleType.FitXy,
          };
   }
}
