namespace Lantedor.Mobile.Core.Medias
{
    /// <summary>
    /// The quality of a video stream.
    /// </summary>
    public enum VideoQuality
    {
        Unknown,
        Remote,
        Low,
        Medium,
        High,
    }
}
