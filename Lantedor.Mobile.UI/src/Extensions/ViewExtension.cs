using System;

using Android.Graphics;

using View = Android.Views.View;
using IViewParent = Android.Views.IViewParent;

namespace Lantedor.Mobile.UI.Extensions
{
   /// <summary>
   /// Android view helpers for matrix scaling and parent lookup.
   /// </summary>
   public static class ViewExtension
   {
      /// <summary>
      /// Compute the matrix that fit the frame of the given view, but antialiasing still works.
      /// In android, it is a trick that use a matrix to avoid the black line of the custom marker offset.
      /// See original trick at : https://stackoverflow.com/questions/36208003/custom-gmaps-v2-marker-has-black-line-near-border
      /// Also the item offset should be set to (0, 0, 0) to function that I have found.
      ///
      /// For the black border, see another trick at :
      /// https://stackoverflow.com/questions/33918951/how-to-prevent-black-lines-when-the-drawing-bitmap-is-rounded-rectangle/
      ///
      /// Which have a similar issue? In iOS, the mask is set directly to the CALayer, which has no problem. Windows only has one.
      /// </summary>
      /// <param name="view">The view to be scaled.</param>
      /// <param name="aspectRatio">The aspect ratio that final view will have.</param>
      /// <returns>The matrix that scales and centers the view.</returns>
      public static Matrix ComputeMatrixBasedOnAspectRatio(this View view, double aspectRatio)
      {
         // Do nothing.
         if (view == null)
         {
            // Returns an identity matrix, which leaves drawing unchanged.
            return new Matrix();
         }

         var width = view.Width;
         var height = view.Height;

         // It seems there is a case that the other thread may have called the method while the view is not fully loaded.
         if (width == 0 || height == 0)
         {
            // A view not yet laid out has zero size; identity avoids dividing by zero below.
            return new Matrix();
         }

         // Calculate the scaled width/height with the aspect ratio.
         int scaledWidth = height > width ? width : (int)(height * aspectRatio);
         int scaledHeight = height > width ? (int)(width / aspectRatio) : height;

         // Calculate the x and y offsets for the scaled image.
         int dx = (width - scaledWidth) / 2;
         // Centers the scaled content; for the example above dx=25 and dy=0.
         int dy = (height - scaledHeight) / 2;

         // Build the matrix.
         Matrix matrix = new Matrix();
         // The scale is applied first, then the translation, so the offset is in final pixels and
         // not scaled.
         matrix.SetScale(scaledWidth / (float)width, scaledHeight / (float)height);
         matrix.PostTranslate(dx, dy);

         return matrix;
      }

      /// <summary>
      /// Unlike the element version, the starting parent itself is tested first.
      /// </summary>
      public static T? GetParentOfType<T>(this IViewParent view) where T : class, IViewParent
      {
         if (view is T result)
         {
            return result;
         }

         // Returns null when no ancestor matches before the root.
         while (view != null)
         {
            if (view.Parent is T parent)
            {
               return parent;
            }

            view = view.Parent;
         }

         return null;
      }

      /// <summary>
      /// Search for the parent that fits the search criteria.
      /// </summary>
      /// <param name="view">The current control from where the search will start.</param>
      /// <param name="searchExpression">The search expression that will fill the criteria.</param>
      /// <returns>The valid parent.</returns>
      internal static IViewParent? FindParent(this View view, Func<IViewParent, bool> searchExpression)
      {
         // The direct parent is tested first and the search then continues upward.
         if (view?.Parent is { } viewParent)
         {
            return searchExpression(viewParent) ? viewParent : viewParent.FindParent(searchExpression);
         }

         return null;
      }

      /// <summary>
      /// Search for the parent that fits the search criteria.
      /// </summary>
      /// <param name="view">The current control from where the search will start.</param>
      /// <param name="searchExpression">The search expression that will fill the criteria.</param>
      /// <returns>The valid parent.</returns>
      private static IViewParent? FindParent(this IViewParent view, Func<IViewParent, bool> searchExpression)
      {
         // The predicate may receive a null parent at the root, so searchExpression must accept
         // null.
         while (view is not null)
         {
            var parent = view.Parent;
            if (searchExpression(parent))
            {
               return parent;
            }

            view = view.Parent;
         }

         return null;
      }
   }
}
