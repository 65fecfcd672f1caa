namespace Lantedor.Mobile.Core.WebRtc
{
    /// <summary>
    /// Which camera of the device films.
    /// </summary>
    public enum CameraSide
    {
        Front,
        Back,
    }
}
