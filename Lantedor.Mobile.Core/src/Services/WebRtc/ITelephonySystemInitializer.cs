namespace Lantedor.Mobile.Core.Services.WebRtc
{
    /// <summary>
    /// Prepares the phone's telephony system (its phone line for the application's calls) once
    /// the calling module starts. The platform head provides it where the phone needs it.
    /// </summary>
    public interface ITelephonySystemInitializer
    {
        Task InitializeAsync();
    }
}
