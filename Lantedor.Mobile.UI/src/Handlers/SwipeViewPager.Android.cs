/*
 * An Android ViewPager whose swiping can be switched off. When EnableGesture is false, both touch
 * overrides return false, so the pager neither intercepts nor consumes touches.
 */
using Android.Content;
using Android.Views;

using AndroidX.ViewPager.Widget;

using Microsoft.Maui.Controls.Handlers.Compatibility;

namespace Lantedor.Mobile.UI.Handlers
{
   /// <summary>
   /// Custom ViewPager which allow to enable/disable the gesture.
   /// </summary>
   internal class SwipeViewPager : ViewPager
   {
      public bool EnableGesture { get; set; } = true;

      public SwipeViewPager(Context context) : base(context)
      {
      }

      public override bool OnInterceptTouchEvent(MotionEvent ev)
      {
         // The && short-circuits, so the base pager never sees the event while gestures are
         // disabled.
         return EnableGesture && base.OnInterceptTouchEvent(ev);
      }

      public override bool OnTouchEvent(MotionEvent e)
      {
         return EnableGesture && base.OnTouchEvent(e);
      }
   }
}
