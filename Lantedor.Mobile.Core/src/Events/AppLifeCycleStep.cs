namespace Lantedor.Mobile.Core.Events
{
    /// <summary>
    /// Step of the application's life cycle carried by <see cref="AppLifeCycleEvent"/>. The app is
    /// either active (in the foreground) or asleep (in the background); the other names are the
    /// names each part of the app gives to these two steps.
    /// </summary>
    public enum AppLifeCycleStep
    {
        /// <summary>
        /// The app is in the foreground; this is also the step before any event was received.
        /// </summary>
        Active = 0,
        Resume = Active,
        OnResume = Active,
        OnResumed = Active,
        MobileAppForeground = Active,

        /// <summary>
        /// The app went to the background.
        /// </summary>
        Sleep = 1,
        OnSleep = Sleep,
        OnPause = Sleep,
        EnteredBackground = Sleep,
        MobileAppBackground = Sleep,
    }
}
