namespace Lantedor.Mobile.Core.Events
{
    /// <summary>
    /// Thread on which a subscriber of a <see cref="BroadcastEvent{TPayload}"/> is called.
    /// </summary>
    public enum EventThreadOption
    {
        /// <summary>
        /// On the publisher's thread, before Publish returns.
        /// </summary>
        PublisherThread = 0,

        /// <summary>
        /// On the UI (main) thread: at once when published from it, otherwise posted to it.
        /// </summary>
        UIThread = 1,

        /// <summary>
        /// Same as <see cref="UIThread"/>.
        /// </summary>
        Main = UIThread,

        /// <summary>
        /// On a thread-pool thread; Publish does not wait for it.
        /// </summary>
        BackgroundThread = 2,

        /// <summary>
        /// On a thread-pool thread like <see cref="BackgroundThread"/>; an exception thrown by the
        /// subscriber is reported through <see cref="BroadcastEventBase.SubscriberError"/>.
        /// </summary>
        AsynchronousWithError = 3,

        /// <summary>
        /// On a thread-pool thread when the publisher asked for an asynchronous delivery, otherwise on
        /// the publisher's thread.
        /// </summary>
        AsyncNonUiThreadIfRequest = 4,
    }
}
