namespace Lantedor.Mobile.Core.Events
{
    /// <summary>
    /// Carries the value that was replaced and the value that replaced it.
    /// </summary>
    public sealed class ValueChangedEventArgs<T> : EventArgs
    {
        /// <summary>
        /// Gets the value before the change.
        /// </summary>
        public T OldValue { get; init; }

        /// <summary>
        /// Gets the value after the change.
        /// </summary>
        public T NewValue { get; init; }
    }
}
