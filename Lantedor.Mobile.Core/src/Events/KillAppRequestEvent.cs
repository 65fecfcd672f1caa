namespace Lantedor.Mobile.Core.Events
{
    /// <summary>
    /// Published to ask the application to close; the subscribers do the actual shutdown.
    /// </summary>
    public sealed class KillAppRequestEvent : BroadcastEvent
    {
    }
}
