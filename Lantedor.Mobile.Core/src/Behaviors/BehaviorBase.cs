namespace Lantedor.Mobile.Core.Behaviors
{
    /// <summary>
    /// Base of the behaviors of objects of type <typeparamref name="T"/>.
    /// <see cref="OnAttachTo"/> runs when the behavior is attached while active, or activated while
    /// attached; <see cref="OnDetachFrom"/> runs when it is detached while active, or deactivated
    /// while attached.
    /// </summary>
    public abstract class BehaviorBase<T> : IBehavior where T : class
    {
        private bool _isActive = true;

        /// <summary>
        /// Object the behavior is attached to; null when detached.
        /// </summary>
        protected T AssociatedObject { get; private set; }

        /// <inheritdoc />
        public bool IsActive
        {
            get => _isActive;
            set
            {
                if (_isActive == value)
                {
                    return;
                }

                _isActive = value;
                if (AssociatedObject == null)
                {
                    return;
                }

                if (value)
                {
                    OnAttachTo(AssociatedObject, true);
                }
                else
                {
                    OnDetachFrom(AssociatedObject, true);
                }
            }
        }

        /// <inheritdoc />
        public void AttachTo(object associatedObject)
        {
            if (associatedObject is not T typed)
            {
                throw new ArgumentException($"{GetType().Name} attaches only to {typeof(T).Name}.", nameof(associatedObject));
            }

            AssociatedObject = typed;
            if (IsActive)
            {
                OnAttachTo(typed, false);
            }
        }

        /// <inheritdoc />
        public void DetachFrom(object associatedObject)
        {
            if (associatedObject is T typed && ReferenceEquals(typed, AssociatedObject))
            {
                if (IsActive)
                {
                    OnDetachFrom(typed, false);
                }

                AssociatedObject = null;
            }
        }

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Starts working on <paramref name="associatedObject"/>; <paramref name="fromActivation"/>
        /// tells that the behavior was reactivated rather than attached.
        /// </summary>
        protected virtual void OnAttachTo(T associatedObject, bool fromActivation)
        {
        }

        /// <summary>
        /// Stops working on <paramref name="associatedObject"/>; <paramref name="fromDeactivation"/>
        /// tells that the behavior was deactivated rather than detached.
        /// </summary>
        protected virtual void OnDetachFrom(T associatedObject, bool fromDeactivation)
        {
        }

        /// <summary>
        /// Releases the behavior's resources.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
        }
    }
}
