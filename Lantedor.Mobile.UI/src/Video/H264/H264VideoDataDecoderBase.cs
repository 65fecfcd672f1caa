using System;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.UI.Video.H264;

/// <summary>
/// Decodes H264 stream
/// </summary>
internal abstract class H264VideoDataDecoderBase<TRenderer> : IVideoDecoder where TRenderer : class, INativeVideoRenderer
{
    private readonly Func<TRenderer> _nativeRendererCreationFunction;
    /// <summary>
    /// Set once valid SPS and PPS have been processed. Until then, frames without an SPS are
    /// dropped.
    /// </summary>
    private bool _codecConfigInfoGiven;
    private bool _buildingSurface;
    
    private Size _resolution = Size.Zero;
    
    protected abstract bool NativeDecoderReady { get; }
    /// <summary>
    /// When false, the parameter sets are read starting 4 bytes before their stored offset, so that
    /// those 4 bytes are kept in front.
    /// </summary>
    protected abstract bool RemoveFirstBytesFromCodecConfig { get; }
    protected abstract bool NeedsSPSAndPPSParametersEveryKeyFrame { get; }
    
    /// <inheritdoc />
    public event EventHandler<INativeVideoRenderer>? RenderingSurfaceReady;

    /// <inheritdoc />
    public event EventHandler<Size>? ResolutionChanged;

    /// <inheritdoc />
    public bool ShouldFlushOnRendererConnection => true;

    /// <summary>
    /// Indicates whether this instance is diposed.
    /// </summary>
    protected bool IsDisposed { get; private set; }
    
    /// <summary>
    /// Null until the main thread has run CreateNativeRenderer.
    /// </summary>
    protected TRenderer NativeRenderer { get; private set; }
    
    /// <summary>
    /// Initializes a new instance of the <see cref="H264VideoDataDecoderBase{TRenderer}" /> class with a rendererCreationFunction.
    /// </summary>
    /// <param name="nativeRendererCreationFunction">RendererCreationFunction</param>
    public H264VideoDataDecoderBase(Func<TRenderer> nativeRendererCreationFunction)
    {
        _nativeRendererCreationFunction = nativeRendererCreationFunction;
    }
    
    /// <summary>
    /// Parses the SPS and PPS parameters extracted from the stream 
    /// </summary>
    /// <param name="sps">The byte array of the SPS</param>
    /// <param name="pps">The byte array of the PPS</param>
    /// <returns>Whether the parameters were valid</returns>
    protected abstract bool ProcessSPSAndPPSParameters(byte[] sps, byte[] pps);
    
    /// <summary>
    /// Decodes a H264 iframe
    /// </summary>
    /// <param name="data">The data from the payload</param>
    protected abstract void DecodeIFrame(byte[] data);

    /// <summary>
    /// Decodes a H264 pframe
    /// </summary>
    /// <param name="data">The data from the payload</param>
    protected abstract void DecodePFrame(byte[] data);

    /// <summary>
    /// Builds the native renderer
    /// </summary>
    protected abstract void CreateNativeDecoder();
    
    /// <summary>
    /// Releases held data and set <see cref="_codecConfigInfoGiven"/> to <see langword="false"/>
    /// </summary>
    protected virtual void Release()
    {
        _codecConfigInfoGiven = false;
    }
    
    /// <inheritdoc />
    public void Dispose()
    {
        Dispose(true);
    }

    /// <inheritdoc />
    public void Decode(IVideoData videoData)
    {
        if (videoData is H264VideoData h264VideoData)
        {
            if (NativeRenderer == null)
            {
                if (!_buildingSurface)
                {
                    _buildingSurface = true;
                    // Decoding goes on while the renderer is still being built. The subclass
                    // decides through NativeDecoderReady whether to create a decoder yet.
                    MainThread.BeginInvokeOnMainThread(CreateNativeRenderer);
                }
            }
            
            bool isSPSAvailable = h264VideoData.SPSPosition != null;
            // No SPS and No config info, nothing to decode
            if ((!isSPSAvailable && !_codecConfigInfoGiven) || h264VideoData.RawData == null)
            {
                return;
            }
            // Parameter sets are reparsed on every key frame only when the subclass needs them
            // each time. Otherwise that happens only on the first key frame.
            if (isSPSAvailable && (NeedsSPSAndPPSParametersEveryKeyFrame || !_codecConfigInfoGiven))
            {
                // Clears the previous configuration before new parameters are applied.
                Release();
                using var ms = new MemoryStream(videoData.RawData);
                using var br = new BinaryReader(ms);
                // For example, an SPS at offset 4 is read from 0 when the leading bytes are kept.
                int spsPosition = RemoveFirstBytesFromCodecConfig 
                    ? h264VideoData.SPSPosition!.Offset 
                    : h264VideoData.SPSPosition!.Offset - 4;
                        
                br.BaseStream.Seek(spsPosition, SeekOrigin.Begin);
                var sps = br.ReadBytes(h264VideoData.SPSPosition.Size + (RemoveFirstBytesFromCodecConfig ? 0 : 4));

                // The PPS position is assumed to be set whenever an SPS is present.
                int ppsPosition = RemoveFirstBytesFromCodecConfig 
                    ? h264VideoData.PPSPosition!.Offset 
                    : h264VideoData.PPSPosition!.Offset -4;
                br.BaseStream.Seek(ppsPosition, SeekOrigin.Begin);
                var pps = br.ReadBytes(h264VideoData.PPSPosition.Size + (RemoveFirstBytesFromCodecConfig ? 0 : 4));
                _codecConfigInfoGiven = ProcessSPSAndPPSParameters(sps, pps);
                // Invalid parameters leave the decoder unconfigured, so the following P-frames are
                // dropped.
                if (!_codecConfigInfoGiven)
                {
                    return;
                }
            }
            
            if (!NativeDecoderReady && !IsDisposed)
            {
                CreateNativeDecoder();
            }

            if (isSPSAvailable)
            {
                DecodeIFrame(h264VideoData.RawData);
                // The resolution is checked only on key frames, because only they carry an SPS.
                ComputeResolution(h264VideoData);
            }
            else
            {
                DecodePFrame(h264VideoData.RawData);
            }
        }
    }
    
    /// <summary>
    /// Disposes the decoder.
    /// </summary>
    /// <param name="disposing">Whether this instance is being disposed.</param>
    protected virtual void Dispose(bool disposing)
    {
        IsDisposed = true;

        if (disposing)
        {
            Release();

            NativeRenderer?.Dispose();
            NativeRenderer = null;
        }
    }

    private void ComputeResolution(H264VideoData h264VideoData)
    {
        var payload = new ByteArrayBuffer(h264VideoData.RawData);
        
        var sps = new Sps();
        // Skips the one-byte NAL header, which shifts the offset by +1 and shortens the size by 1.
        var success = sps.Validate(payload, h264VideoData.SPSPosition!.Size - 1, h264VideoData.SPSPosition.Offset + 1);
        
        if (success)
        {
            if (!_resolution.Equals(sps.Resolution))
            {
                _resolution = sps.Resolution;
                // The event fires only on an actual change in the parsed size.
                ResolutionChanged?.Invoke(this, _resolution);
            }
        }
    }
    
    private void CreateNativeRenderer()
    {
        if (IsDisposed)
            return;

        // Called on the main thread. Android views must be created there.
        NativeRenderer = _nativeRendererCreationFunction();
        RenderingSurfaceReady?.Invoke(this, NativeRenderer);
    }
}
