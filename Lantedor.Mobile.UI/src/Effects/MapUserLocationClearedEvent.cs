using Lantedor.Mobile.Core.Events;

namespace Lantedor.Mobile.UI.Effects
{
   /// <summary>
   /// Event triggered to let subscribers know they can clear their pins on the map.
   /// </summary>
   public class MapUserLocationClearedEvent : BroadcastEvent
   {
   }
}
