/*
 * Identifies a video player by camera id, stream usage, quality and optional frame rate. Equals
 * matches all four and gives false for a null argument, and ToString renders them as readable
 * text.
 */
using Lantedor.Media.Gateway.Client.Common;
using Lantedor.Mobile.Core.Medias;

namespace Lantedor.Mobile.Video.Data;

public struct PlayerId : IEquatable<PlayerId?>
{
    public Guid Camera { get; set; }
    public StreamUsage? StreamUsage { get; set; }
    public VideoQuality Quality { get; set; }
    public double? FrameRate { get; set; }

    public PlayerId(Guid camera, StreamUsage usage, VideoQuality quality, double? frameRate = null)
    {
        Camera = camera;
        StreamUsage = usage;
        Quality = quality;
        FrameRate = frameRate;
    }

    /// <summary>
    /// Frame rates compare as nullable doubles, so two null rates match.
    /// </summary>
    public bool Equals(PlayerId? other) =>
        Camera == other?.Camera &&
        StreamUsage == other?.StreamUsage &&
        Quality == other?.Quality &&
        FrameRate.Equals(other?.FrameRate);

    public override string ToString() => $"CameraId : {Camera}, StreamUsage : {StreamUsage}, VideoQuality : {Quality}, FrameRate : {FrameRate}";
}
