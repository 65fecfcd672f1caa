namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Contract of <see cref="CameraPlaybackBookmarkEvent"/>.
    /// </summary>
    public interface ICameraPlaybackBookmarkEvent : Lantedor.Sdk.Rest.Client.Client.Interfaces.ICameraEvent
    {
    }
}
