/*
 * Attached bindable properties carry map camera settings on a MAUI Map, and the IsEnabled property
 * adds or removes a MapCameraEffect in the map's Effects collection. Turning IsEnabled on adds an
 * effect only when none is present, and turning it off removes the first one found. Targets that
 * are not a Map are ignored. Camera, span and completion command values are stored on the view and
 * read back through the static getters. MapCamera is a plain settable holder whose values default
 * to zero and false.
 */
using System.Linq;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Maps;

namespace Lantedor.Mobile.UI.Effects
{
   public class MapCameraEffect : RoutingEffect
   {
      public static readonly BindableProperty IsEnabledProperty =
          BindableProperty.CreateAttached("IsEnabled", typeof(bool), typeof(MapCameraEffect), false, propertyChanged: OnIsEnabledChanged);

      public static readonly BindableProperty MapCameraProperty =
          BindableProperty.CreateAttached("MapCamera", typeof(MapCamera), typeof(MapCameraEffect), new MapCamera());

      public static readonly BindableProperty MapSpanProperty =
          BindableProperty.CreateAttached("MapSpan", typeof(MapSpan), typeof(MapCameraEffect), default);

      public static readonly BindableProperty OnCameraAnimationMovementDoneProperty =
          BindableProperty.CreateAttached("OnCameraAnimationMovementDone", typeof(System.Windows.Input.ICommand), typeof(MapCameraEffect), default);

      public static void SetIsEnabled(BindableObject view, bool value) => view.SetValue(IsEnabledProperty, value);

      public static bool GetIsEnabled(BindableObject view) => (bool)view.GetValue(IsEnabledProperty);

      public static void SetMapCamera(BindableObject view, MapCamera value)
      {
         // The value is queued onto the main thread, so it is not stored yet when this method
         // returns; a GetMapCamera call right after may still see the previous camera.
         Device.BeginInvokeOnMainThread(() =>
         {
            view.SetValue(MapCameraProperty, value);
         });
      }

      public static MapCamera GetMapCamera(BindableObject view) => (MapCamera)view.GetValue(MapCameraProperty);

      public static void SetMapSpan(BindableObject view, MapSpan value) => view.SetValue(MapSpanProperty, value);

      public static MapSpan GetMapSpan(BindableObject view) => (MapSpan)view.GetValue(MapSpanProperty);

      public static System.Windows.Input.ICommand GetOnCameraAnimationMovementDone(BindableObject view) => (System.Windows.Input.ICommand)(view.GetValue(OnCameraAnimationMovementDoneProperty));

      private static void OnIsEnabledChanged(BindableObject bindable, object oldValue, object newValue)
      {
         if (bindable is not Microsoft.Maui.Controls.Maps.Map view)
            return;

         bool isEnabledProperty = (bool)newValue;

         // Checking for an existing effect first keeps at most one MapCameraEffect per map, so
         // setting true twice adds nothing the second time.
         MapCameraEffect? element = view.Effects.OfType<MapCameraEffect>().FirstOrDefault();

         if (isEnabledProperty && element is null)
         {
            view.Effects.Add(new MapCameraEffect());
         }

         if (!isEnabledProperty && element != null)
         {
            view.Effects.Remove(element);
         }
      }
   }

   public class MapCamera
   {
      public double Latitude { get; set; }
      public double Longitude { get; set; }
      public double Heading { get; set; }
      public int Tilt { get; set; }
      public int ZoomRadiusInMeters { get; set; }
      public int MaxZoomRadiusInMeters { get; set; }
      public bool Animated { get; set; }
      public bool ApplyEvenIfAnimating { get; set; }
   }
}
