namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Sets the call state of the application, which <see cref="ICurrentCallStateService"/> reports.
    /// </summary>
    public interface IAppCallStateService
    {
        /// <summary>
        /// Sets the call state and whether the call uses the camera.
        /// </summary>
        void UpdateCallState(AppCallState appCallState, bool isUsingVideo);
    }
}
