using Microsoft.Maui;

namespace Lantedor.Mobile.UI.Extensions
{
   /// <summary>
   /// Tree-walking helpers for cross-platform elements.
   /// </summary>
   public static class ElementExtensions
   {
      /// <summary>
      /// Resolve the tree to obtain the parent type of the current entity.
      /// To all maui platform we can use the Parent directly. Even in iOS.
      /// This extension methods is a　mapping of:
      /// <see href="https://github.com/xamarin/Xamarin.Forms/blob/1.1.0/Xamarin.Forms.Core/Element.cs#L647"/>
      /// </summary>
      /// <typeparam name="T">The parent Type.</typeparam>
      /// <param name="view">The sub view.</param>
      /// <returns>The parent view.</returns>
      public static T? GetParentOfType<T>(this IElement view) where T : class
      {
         // The element itself is never tested; the search starts at its parent and returns null at
         // the root.
         while (view != null)
         {
            if (view.Parent is T result)
            {
               return result;
            }

            view = view.Parent;
         }

         return default;
      }
   }
}
