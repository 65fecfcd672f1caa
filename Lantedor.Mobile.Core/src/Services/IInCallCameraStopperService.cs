namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Stops the video players' use of the camera while a call uses it.
    /// </summary>
    public interface IInCallCameraStopperService
    {
    }
}
