/*
 * Encodes an Android bitmap as PNG bytes in memory, or returns null when the bitmap is null.
 */
using System.IO;

using Bitmap = Android.Graphics.Bitmap;

namespace Lantedor.Mobile.UI.Extensions
{
   public static class BitmapExtension
   {
      public static byte[]? ToByteArray(this Bitmap bitmap)
      {
         byte[]? byteArray = null;
         if (bitmap != null)
         {
            using (MemoryStream stream = new MemoryStream())
            {
               // PNG is lossless, so the quality argument of 0 does not lower the output quality.
               bitmap.Compress(Bitmap.CompressFormat.Png!, 0, stream);
               byteArray = stream.ToArray();
            }
         }

         return byteArray;
      }
   }
}
