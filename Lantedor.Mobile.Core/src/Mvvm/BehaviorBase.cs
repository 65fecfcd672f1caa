namespace Lantedor.Mobile.Core.Mvvm
{
    /// <summary>
    /// Base of the behaviors of views: gives the element it is attached to as
    /// <see cref="AssociatedObject"/> and follows the element's binding context, so the behavior's
    /// own bindings resolve against the element's view model.
    /// </summary>
    public abstract class BehaviorBase<T> : Behavior<T> where T : BindableObject
    {
        /// <summary>
        /// Element the behavior is attached to; null when detached.
        /// </summary>
        public T AssociatedObject { get; private set; }

        /// <inheritdoc />
        protected override void OnAttachedTo(T bindable)
        {
            base.OnAttachedTo(bindable);
            AssociatedObject = bindable;
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnAssociatedObjectBindingContextChanged;
        }

        /// <inheritdoc />
        protected override void OnDetachingFrom(T bindable)
        {
            bindable.BindingContextChanged -= OnAssociatedObjectBindingContextChanged;
            AssociatedObject = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnAssociatedObjectBindingContextChanged(object sender, EventArgs e) =>
            BindingContext = AssociatedObject?.BindingContext;
    }
}
