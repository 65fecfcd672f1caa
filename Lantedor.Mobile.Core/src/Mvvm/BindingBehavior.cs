namespace Lantedor.Mobile.Core.Mvvm
{
    /// <summary>
    /// Behavior that follows the property <see cref="PropertyName"/> of the element's view model and
    /// is told each time its value changes.
    /// </summary>
    public abstract class BindingBehavior<T> : BehaviorBase<T> where T : BindableObject
    {
        public static readonly BindableProperty PropertyNameProperty =
            BindableProperty.Create(nameof(PropertyName), typeof(string), typeof(BindingBehavior<T>), null, propertyChanged: OnPropertyNameChanged);

        private static readonly BindableProperty ValueProperty =
            BindableProperty.Create("Value", typeof(object), typeof(BindingBehavior<T>), null, propertyChanged: OnValuePropertyChanged);

        /// <summary>
        /// Name of the view model property that is followed.
        /// </summary>
        public string PropertyName
        {
            get => (string)GetValue(PropertyNameProperty);
            set => SetValue(PropertyNameProperty, value);
        }

        /// <summary>
        /// Current value of the followed property.
        /// </summary>
        protected object Value => GetValue(ValueProperty);

        /// <inheritdoc />
        protected override void OnAttachedTo(T bindable)
        {
            base.OnAttachedTo(bindable);
            ApplyBinding();
        }

        /// <inheritdoc />
        protected override void OnDetachingFrom(T bindable)
        {
            RemoveBinding(ValueProperty);
            base.OnDetachingFrom(bindable);
        }

        /// <summary>
        /// Called when the followed property changed, while attached.
        /// </summary>
        protected virtual void OnValueChanged(T element, object oldValue, object newValue)
        {
        }

        private void ApplyBinding()
        {
            if (string.IsNullOrEmpty(PropertyName))
            {
                RemoveBinding(ValueProperty);
                return;
            }

            SetBinding(ValueProperty, new Binding(PropertyName, BindingMode.OneWay));
        }

        private static void OnPropertyNameChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var behavior = (BindingBehavior<T>)bindable;
            if (behavior.AssociatedObject != null)
            {
                behavior.ApplyBinding();
            }
        }

        private static void OnValuePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var behavior = (BindingBehavior<T>)bindable;
            if (behavior.AssociatedObject != null)
            {
                behavior.OnValueChanged(behavior.AssociatedObject, oldValue, newValue);
            }
        }
    }
}
