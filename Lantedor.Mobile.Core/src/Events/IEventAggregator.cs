namespace Lantedor.Mobile.Core.Events
{
    /// <summary>
    /// Hands out event objects; see <see cref="BroadcastEventBase"/>.
    /// </summary>
    public interface IEventAggregator
    {
        /// <summary>
        /// Returns a new event object of type <typeparamref name="TEvent"/>, connected to all the
        /// subscribers of that type.
        /// </summary>
        TEvent GetEvent<TEvent>() where TEvent : BroadcastEventBase, new();
    }

    /// <inheritdoc />
    public sealed class EventAggregator : IEventAggregator
    {
        /// <summary>
        /// Thread option that calls the subscriber on the UI thread.
        /// </summary>
        public const EventThreadOption CallOnUIThread = EventThreadOption.UIThread;

        /// <inheritdoc />
        public TEvent GetEvent<TEvent>() where TEvent : BroadcastEventBase, new() => new TEvent();
    }
}
