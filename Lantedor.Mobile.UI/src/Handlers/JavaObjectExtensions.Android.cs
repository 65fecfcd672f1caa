using Java.Lang;

namespace Lantedor.Mobile.UI.Handlers
{
   /// <summary>
   /// Extensions for <see cref="Object"/> specialized for Android.
   /// </summary>
   internal static class JavaObjectExtensions
   {
      /// <summary>
      /// Returns true if the <see cref="Object"/> was disposed, otherwise returns false.
      /// </summary>
      /// <param name="obj">The <see cref="Object"/>.</param>
      /// <returns>True if the <see cref="Object"/> was disposed, otherwise returns false.</returns>
      /// <remarks>
      /// <para>
      /// Do not confuse this method with <see cref="Object.RefCount"/>. This method does not check the number of reference associated
      /// with the <see cref="Object"/>, nor does it calculate the current number of <see cref="Object"/> on memory.
      /// </para>
      /// <para>
      /// So, a returned value of <see langword="false"/> does not necessarily indicate the given <see cref="Object"/> still exists.
      /// </para>
      /// </remarks>
      public static bool IsDisposed(this Object obj)
      {
         // A zero handle means the managed peer no longer wraps a Java instance; a non-zero handle
         // only shows the peer is still bound.
         return obj.Handle == System.IntPtr.Zero;
      }
   }
}
