/*
 * Lays out a handler's cross-platform view from Android pixel bounds. The left, top, right and
 * bottom values are converted to a Rect in the reference frame and passed to an arrange function,
 * which defaults to the view's own Arrange. Size.Zero is returned when the context, the virtual
 * view or the platform view is missing.
 */
using System;

using Android.Content;

using Microsoft.Maui;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Platform;

namespace Lantedor.Mobile.UI.Handlers
{
   internal static class ViewHandlerExtensions
   {
      internal static Size LayoutVirtualView(
         this IPlatformViewHandler viewHandler,
         int l,
         int t,
         int r,
         int b,
         Func<Rect, Size>? arrangeFunc = null)
      {
         var context = viewHandler.MauiContext?.Context;
         var view = viewHandler.VirtualView;
         var platformView = viewHandler.PlatformView;

         if (context is null || view is null || platformView is null)
         {
            return Size.Zero;
         }

         var frame = context.ToCrossPlatformRectInReferenceFrame(l, t, r, b);

         arrangeFunc ??= view.Arrange;

         return arrangeFunc(frame);
      }
   }
}
