namespace Lantedor.Mobile.Core.Behaviors
{
    /// <summary>
    /// Piece of behavior added to an object that holds an <see cref="IBehaviorCollection"/>. While
    /// inactive, the behavior stays in the collection but is detached from its object.
    /// </summary>
    public interface IBehavior : IDisposable
    {
        /// <summary>
        /// True while the behavior works on its object.
        /// </summary>
        bool IsActive { get; set; }

        /// <summary>
        /// Attaches the behavior to <paramref name="associatedObject"/>.
        /// </summary>
        void AttachTo(object associatedObject);

        /// <summary>
        /// Detaches the behavior from <paramref name="associatedObject"/>.
        /// </summary>
        void DetachFrom(object associatedObject);
    }

    /// <summary>
    /// Object that holds behaviors.
    /// </summary>
    public interface IBehaviorCollection
    {
        /// <summary>
        /// Adds and attaches a behavior.
        /// </summary>
        void AddBehavior(IBehavior behavior);

        /// <summary>
        /// Detaches and removes a behavior.
        /// </summary>
        void RemoveBehavior(IBehavior behavior);

        /// <summary>
        /// Returns the first behavior of type <typeparamref name="T"/>, or default.
        /// </summary>
        T GetBehavior<T>() where T : IBehavior;

        /// <summary>
        /// Activates or deactivates the first behavior of type <typeparamref name="T"/>.
        /// </summary>
        void ActivateBehavior<T>(bool activate) where T : IBehavior;
    }
}
