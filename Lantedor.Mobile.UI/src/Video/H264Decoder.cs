/*
 * Feeds H.264 frames into an Android MediaCodec running in asynchronous mode, through a callback
 * object handed to the native renderer. Key frames, delta frames and any stored codec
 * configuration go into a locked queue. Each time the codec offers an input buffer, the callback
 * dequeues one frame, copies it in and sets the key-frame, config and end-of-stream flags. Output
 * buffers are released with rendering turned on. Release detaches the callback and marks end of
 * stream, and an unrecoverable codec error triggers the same release.
 */
using System;
using System.Threading;
using Lantedor.Mobile.UI.Video.H264;
using Lantedor.Mobile.UI.Video.Renderers;
using Android.Graphics;
using System.Collections.Concurrent;
using Android.Media;

namespace Lantedor.Mobile.UI.Video;

internal sealed class H264Decoder
    : H264VideoDataDecoderBase<H264Renderer>
{
    #region Variables

    private byte[] _codecInfo;
    private MediaCodecCallback _mediaCodecCallback;

    #endregion


    /// <summary>
    /// The decoder counts as ready only once the callback exists and the renderer reports that it
    /// has taken it.
    /// </summary>
    protected override bool NativeDecoderReady => _mediaCodecCallback != null && NativeRenderer?.MediaCodecCallbackSet == true;
    protected override bool NeedsSPSAndPPSParametersEveryKeyFrame => false;
    protected override bool RemoveFirstBytesFromCodecConfig => false;

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="H264Decoder"/> class.
    /// The native H264 video decoder used by the decoder class will be created
    /// when the video information is available.
    /// </summary>
    /// <param name="nativeRendererCreationFunction">The function to be used to create the native renderer
    /// which will be used to display the raw decoded video frames.</param>
    public H264Decoder(Func<H264Renderer> nativeRendererCreationFunction) : base(nativeRendererCreationFunction) { }

    #endregion

    #region Methods

    #region IVideoDataDecoder Implementation

    protected override void CreateNativeDecoder()
    {
        // The callback and its queue are created once and reused across calls. Only the hookup to
        // the renderer repeats.
        if (_mediaCodecCallback == null)
        {
            _mediaCodecCallback = new MediaCodecCallback();
            _mediaCodecCallback.Error += OnMediaCodecCallbackError;

            if (_codecInfo != null)
            {
                _mediaCodecCallback.QueueFrame(new H264Frame()
                {
                    Data = _codecInfo,
                    IsCodecInfo = true,
                });
                _codecInfo = null;
            }
        }

        NativeRenderer?.SetRendererCallback(_mediaCodecCallback);
    }

    protected override void DecodeIFrame(byte[] data)
    {
        // Frames that arrive before CreateNativeDecoder or after Release are dropped, because the
        // callback is null at those times.
        _mediaCodecCallback?.QueueFrame(new H264Frame()
        {
            Data = data,
            IsKeyFrame = true,
        });
    }

    protected override void DecodePFrame(byte[] data)
    {
        _mediaCodecCallback?.QueueFrame(new H264Frame() {Data = data });
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            Release();
        }
        base.Dispose(disposing);
    }

    protected override bool ProcessSPSAndPPSParameters(byte[] sps, byte[] pps)
    {
        return true;
    }

    protected override void Release()
    {
        // The renderer lets go of the callback before end of stream is flagged and the reference
        // is cleared. Error is unhooked first, so a later unrecoverable error makes the callback
        // dispose itself instead of calling Release again.
        base.Release();
        NativeRenderer?.SetRendererCallback(null);
        if (_mediaCodecCallback != null)
        {
            _mediaCodecCallback.Error -= OnMediaCodecCallbackError;
        }
        _mediaCodecCallback?.SignalEndOfStream();
        _mediaCodecCallback = null;
    }

    #endregion

    #region Private methods

    private void OnMediaCodecCallbackError(object sender, EventArgs e)
    {
        Release();
    }

    #endregion

    #endregion

    #region Classes

    private class H264Frame : IDisposable
    {
        public byte[] Data { get; set; }
        public bool IsKeyFrame { get;  set; }
        public bool IsCodecInfo { get; set; }
        public void Dispose()
        {
            Data = null;
        }
    }

    private class MediaCodecCallback : MediaCodec.Callback
    {
        #region Variables

        public event EventHandler Error;

        /// <summary>
        /// Single-slot lock guarding the frame queue, which is shared between QueueFrame on the
        /// caller's side and the codec's input callback.
        /// </summary>
        private SemaphoreSlim _frameLock = new(1);
        private bool _disposed = false;

        Queue<H264Frame> _h264Frames = new Queue<H264Frame>();
        bool _endOfStream;

        #endregion

        #region Methods

        public void QueueFrame(H264Frame h264Frame)
        {
            _frameLock.Wait();
            _h264Frames.Enqueue(h264Frame);
            _frameLock.Release();
        }

        public void SignalEndOfStream()
        {
            // Only sets a flag. The EndOfStream flag is attached to the next frame that is
            // dequeued, so it is never sent if no further frame arrives.
            _endOfStream = true;
        }

        #region Callback Implementation

        public override void OnError(MediaCodec codec, MediaCodec.CodecException e)
        {
            // Recoverable errors are left to the codec; only unrecoverable ones end decoding.
            var recoverable = e.IsRecoverable;
            var message = e.Message;
            if (!recoverable)
            {
                if (Error != null)
                    Error?.Invoke(this, EventArgs.Empty);
                else
                    Dispose(true);
            }
        }

        public override async void OnInputBufferAvailable(MediaCodec codec, int index)
        {
            bool bufferLookupFailed = false;
            // If GetInputBuffer throws, the assignment never happens, so the catch disposes this
            // empty placeholder.
            Java.Nio.ByteBuffer inputBuffer = Java.Nio.ByteBuffer.Allocate(0);
            try
            {
                inputBuffer = codec?.GetInputBuffer(index);
            }
            catch
            {
                bufferLookupFailed = true;
                inputBuffer?.Dispose();
            }
            if (_disposed | bufferLookupFailed) return;

            await _frameLock.WaitAsync();
            bool dataAvailable = _h264Frames.TryDequeue(out var receivedFrame);
            _frameLock.Release();

            try
            {
                byte[] receivedData = null;
                var codecFlag = default(MediaCodecBufferFlags);
                if (dataAvailable)
                {
                    receivedData = receivedFrame?.Data;

                    var receivedBuffer = Java.Nio.ByteBuffer.Wrap(receivedData);
                    inputBuffer.Put(receivedBuffer);
                    receivedBuffer?.Dispose();

                    if (receivedFrame.IsKeyFrame)
                    {
                        codecFlag = MediaCodecBufferFlags.KeyFrame;
                    }

                    if (receivedFrame.IsCodecInfo)
                    {
                        codecFlag |= MediaCodecBufferFlags.CodecConfig;
                    }

                    if (_endOfStream)
                    {
                        codecFlag |= MediaCodecBufferFlags.EndOfStream;
                    }
                }
                // The offered buffer is handed back even when the queue was empty, with size 0 and
                // no flags. A 1,200-byte key frame goes in with size 1200 and the KeyFrame flag,
                // and a codec-config frame also gets CodecConfig.
                codec.QueueInputBuffer(index, 0, receivedData?.Length ?? 0, 0, codecFlag);
            }
            catch
            {
            }
            finally
            {
                receivedFrame?.Dispose();
            }
        }

        public override void OnOutputBufferAvailable(MediaCodec codec, int index, MediaCodec.BufferInfo info)
        {
            if (_disposed) return;

            try
            {
                if (codec != null)
                {
                    // Passing true asks the codec to render this buffer to its output surface.
                    codec.ReleaseOutputBuffer(index, true);

                    // After the end-of-stream buffer the callback disposes itself, so later
                    // callbacks return early.
                    if (info != null && info.Flags.HasFlag(MediaCodecBufferFlags.EndOfStream))
                    {
                        Dispose(true);
                    }
                }
            }
            catch
            {
            }
        }

        public override void OnOutputFormatChanged(MediaCodec codec, MediaFormat format)
        {
        }

        #endregion

        protected override void Dispose(bool isDisposing)
        {
            _disposed = true;
            if (isDisposing)
            {
                // A count of zero means the single slot is taken. It is released before the
                // semaphore is disposed.
                if (_frameLock?.CurrentCount == 0)
                {
                    _frameLock?.Release();
                }
                _frameLock?.Dispose();
                _frameLock = null;

                if (_h264Frames != null)
                {
                    foreach (var data in _h264Frames)
                    {
                        data.Dispose();
                    }
                    _h264Frames?.Clear();
                }
                _h264Frames = null;
            }

            base.Dispose(isDisposing);
        }

        #endregion
    }

    #endregion
}
