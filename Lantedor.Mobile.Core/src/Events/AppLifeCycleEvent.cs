namespace Lantedor.Mobile.Core.Events
{
    /// <summary>
    /// Published by the application when it goes to the background or comes back to the foreground.
    /// </summary>
    public sealed class AppLifeCycleEvent : BroadcastEvent<AppLifeCycleStep>
    {
    }
}
