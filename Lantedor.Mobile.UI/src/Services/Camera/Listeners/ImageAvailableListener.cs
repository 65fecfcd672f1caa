/*
 * Copies each image from an ImageReader into a byte array and raises ImageAvailable with it. Only
 * the first plane is read, so the array holds the full image only for single-plane formats.
 */
using System;
using Android.Media;
using Java.Lang;
using Java.Nio;

namespace Lantedor.Mobile.UI.Services.Camera.Listeners
{
    /// <summary>
    /// Image Available Listener
    /// </summary>
    public sealed class ImageAvailableListener : Java.Lang.Object, ImageReader.IOnImageAvailableListener
    {
        public event EventHandler<byte[]>? ImageAvailable;

        public void OnImageAvailable(ImageReader? reader)
        {
            Image? image = null;
            try
            {
                image = reader?.AcquireNextImage();

                ByteBuffer? buffer = image?.GetPlanes()?[0].Buffer;

                if(buffer == null)
                {
                    return;
                }
                
                byte[] bitmapData = new byte[buffer.Capacity()];
                buffer.Get(bitmapData);

                ImageAvailable?.Invoke(this, bitmapData);

                buffer.Clear();
            }
            finally
            {
                // Closing in finally returns the image to the reader even when there is no buffer
                // or a subscriber throws.
                image?.Close();
            }
        }
    }
}
