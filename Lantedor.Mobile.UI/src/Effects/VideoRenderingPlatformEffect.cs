/*
 * Shows video frames in an Android ImageView, taking them from the CurrentFrame attached property
 * of VideoRenderingEffect. A frame may be an Android Bitmap or encoded image bytes; bytes are
 * decoded asynchronously before the bitmap is set on the main thread. When the frame size differs
 * from the previous one, the frame-size command receives the new size. The
 * _isRenderingCurrentFrame flag drops property changes that arrive while a frame is still in
 * flight.
 */
using System;
using System.ComponentModel;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Controls.Platform;
using Microsoft.Maui.Platform;
using Lantedor.Mobile.UI.Effects;
using Android.Graphics;
using Android.Widget;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.UI.Effects
{
    public class VideoRenderingPlatformEffect : PlatformEffect
    {
        private bool _isRenderingCurrentFrame;
        /// <summary>
        /// Starts as the default empty size, so the first decoded frame fires the size command.
        /// </summary>
        private Size _previousFrameSize;

        protected override void OnAttached()
        {
            OnCurrentFrameChanged(VideoRenderingEffect.GetCurrentFrame(Element));
        }

        protected override void OnDetached()
        {

        }

        protected override void OnElementPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnElementPropertyChanged(args);
            
            // A frame arriving while another is still being decoded or shown is skipped rather
            // than queued, so a slow device shows fewer frames.
            if (args.PropertyName == VideoRenderingEffect.CurrentFrameProperty.PropertyName && !_isRenderingCurrentFrame)
            {
                OnCurrentFrameChanged(VideoRenderingEffect.GetCurrentFrame(Element));
            }
        }

        private async void OnCurrentFrameChanged(object frameData)
        {
            if (Control == null || frameData == null)
                return;

            _isRenderingCurrentFrame = true;
            Bitmap frame = null;

            if (frameData is Bitmap bitmapData)
            {
                frame = bitmapData;
            }
            else if (frameData is byte[] imageContent)
            {
                // Bytes that cannot be decoded give a null bitmap, which the main-thread callback
                // skips.
                frame = await BitmapFactory.DecodeByteArrayAsync(imageContent, 0, imageContent.Length);
            }

            Microsoft.Maui.Controls.Device.BeginInvokeOnMainThread(() =>
            {
                var imageView = Control as ImageView;

                try
                {
                    // if frame is null we don't continue.
                    if (frame == null || Element == null)
                    {
                        return;
                    }

                    imageView?.SetImageBitmap(frame);

                    var frameSize = new Size(frame.Width, frame.Height);

                    if (!frameSize.Equals(_previousFrameSize))
                    {
                        VideoRenderingEffect.GetOnFrameSizeChangedCommand(Element)?.Execute(frameSize);
                        _previousFrameSize = frameSize;
                    }
                    
                }
                catch (ObjectDisposedException)
                {
                    //Video Rendering perform on background thread, so a view can be destoryed while we try to update.
                    //Occurance of this problem is when we advance in under 1 second frame.
                }
                finally
                {
                    _isRenderingCurrentFrame = false;
                    // The bitmap is disposed once handed to the view, including one passed in
                    // directly as a Bitmap.
                    frame?.Dispose();
                }
            });
        }
    }
}
