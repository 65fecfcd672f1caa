/*
 * Follows the same attached-property pattern as the camera effect. Changing IsEnabled on a Map
 * adds a MapUserLocationEffect when none is present and removes the first one found when it is
 * turned off. Position and heading are stored on the view as attached values. The IsEnabled setter
 * is queued onto the main thread, so the effect changes only after the call returns, while
 * position and heading are stored at once.
 */
using System.Linq;

using Lantedor.Client;
using Lantedor.Mobile.Core.Events;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Maps;
using Map = Microsoft.Maui.Controls.Maps.Map;

namespace Lantedor.Mobile.UI.Effects
{
   /// <summary>
   /// A map effect used to indicate a user location on the map, while implemented, <see cref="MapUserLocationClearedEvent"/> need to be subscribed as well in order to clear
   /// pins on the map.
   /// </summary>
   public class MapUserLocationEffect : RoutingEffect
   {
      public static readonly BindableProperty IsEnabledProperty =
          BindableProperty.CreateAttached("IsEnabled", typeof(bool), typeof(MapUserLocationEffect), false, propertyChanged: OnIsEnabledChanged);

      public static readonly BindableProperty GeolocationPositionProperty =
          BindableProperty.CreateAttached("GeolocationPosition", typeof(GeoCoordinate), typeof(MapUserLocationEffect), new GeoCoordinate());

      public static readonly BindableProperty HeadingProperty =
          BindableProperty.CreateAttached("Heading", typeof(double), typeof(MapUserLocationEffect), default);

      public static void SetIsEnabled(BindableObject view, bool value) => Device.BeginInvokeOnMainThread(() =>
      {
         view.SetValue(IsEnabledProperty, value);
      });

      public static bool GetIsEnabled(BindableObject view) => (bool)view.GetValue(IsEnabledProperty);

      public static void SetGeolocationPosition(BindableObject view, GeoCoordinate value)
      {
         view.SetValue(GeolocationPositionProperty, value);
      }

      public static double GetHeading(BindableObject view) => (double)view.GetValue(HeadingProperty);

      public static void SetHeading(BindableObject view, double value)
      {
         view.SetValue(HeadingProperty, value);
      }

      public static GeoCoordinate GetGeolocationPosition(BindableObject view) => (GeoCoordinate)view.GetValue(GeolocationPositionProperty);

      private static void OnIsEnabledChanged(BindableObject bindable, object oldValue, object newValue)
      {
         if (bindable is not Map view)
            return;

         bool isEnabledProperty = (bool)newValue;

         // The lookup prevents duplicate effects when IsEnabled is set to true more than once.
         MapUserLocationEffect? element = view.Effects.OfType<MapUserLocationEffect>().FirstOrDefault();

         if (isEnabledProperty && element is null)
         {
            view.Effects.Add(new MapUserLocationEffect());
         }

         if (!isEnabledProperty && element != null)
         {
            view.Effects.Remove(element);
         }
      }
   }
}
