using System;

using Android.Content;
using Android.Util;
using Android.Views;

using Microsoft.Maui;

namespace Lantedor.Mobile.UI.Handlers
{
   /// <summary>
   /// Extensions for platform-specific <see cref="IViewHandler"/>.
   /// </summary>
   internal static class ElementHandlerExtensions
   {
      /// <summary>
      /// Converts a cross-platform element to platform-native implementation.
      /// </summary>
      /// <param name="elementHandler">
      /// The <see cref="IElementHandler"/> with attached <see cref="IElement"/> to be converted into
      /// platform-specific type.
      /// </param>
      public static View ToPlatform(this IElementHandler elementHandler)
      {
         // A handler without a virtual view gives null here and ends in the exception below.
         Android.Views.View? result = elementHandler.VirtualView?.ToPlatform();

         return result == null
            ? throw new System.InvalidOperationException($"Unable to convert {elementHandler} to {typeof(View)}")
            : result;
      }

      /// <summary>
      /// Converts a cross-platform element to platform-native implementation.
      /// </summary>
      /// <param name="view">
      /// The cross-platform <see cref="IElement"/> to be converted into platform-specific type.
      /// </param>
      internal static View ToPlatform(this IElement view)
      {
         // A replaceable view stands in for another element, so the replaced element's native view
         // is returned instead.
         if (view is IReplaceableView rv && rv.ReplacedView != view)
         {
            return rv.ReplacedView.ToPlatform();
         }

         // Without a handler there is no native view to return; the handler is created from the
         // parent's MauiContext.
         if (view.Handler == null)
         {
            throw new System.InvalidOperationException("MauiContext should have been set on parent.");
         }

         // The container view wraps the platform view when one exists, so it is preferred to keep
         // the wrapper in the native tree.
         if (view.Handler is IViewHandler { ContainerView: View containerView })
         {
            return containerView;
         }

         if (view.Handler is IViewHandler { PlatformView: View platformView })
         {
            return platformView;
         }

         // Last resort for handlers that are not IViewHandler but still expose an Android View.
         return (view.Handler?.PlatformView as View) ?? throw new System.InvalidOperationException($"Unable to convert {view} to {typeof(View)}");
      }
   }
}
