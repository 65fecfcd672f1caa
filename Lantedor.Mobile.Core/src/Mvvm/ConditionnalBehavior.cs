namespace Lantedor.Mobile.Core.Mvvm
{
    /// <summary>
    /// Behavior that acts when the view model property <see cref="BindingBehavior{T}.PropertyName"/>
    /// takes the value <see cref="ConditionValue"/> (<see cref="ConditionMatched"/>) and when it
    /// leaves it (<see cref="ConditionUnmatched"/>).
    /// </summary>
    public abstract class ConditionnalBehavior<T> : BindingBehavior<T> where T : BindableObject
    {
        private bool? _isMatched;

        /// <summary>
        /// Value of the followed property for which the condition holds.
        /// </summary>
        public object ConditionValue { get; set; }

        /// <summary>
        /// True while the condition holds.
        /// </summary>
        protected bool IsMatched => _isMatched == true;

        /// <inheritdoc />
        protected override void OnAttachedTo(T bindable)
        {
            _isMatched = null;
            base.OnAttachedTo(bindable);
        }

        /// <inheritdoc />
        protected override void OnValueChanged(T element, object oldValue, object newValue)
        {
            base.OnValueChanged(element, oldValue, newValue);
            var matched = Matches(newValue);
            if (_isMatched == matched)
            {
                return;
            }

            _isMatched = matched;
            if (matched)
            {
                ConditionMatched(element);
            }
            else
            {
                ConditionUnmatched(element);
            }
        }

        /// <summary>
        /// Called when the followed property takes the condition value.
        /// </summary>
        protected virtual void ConditionMatched(T element)
        {
        }

        /// <summary>
        /// Called when the followed property leaves the condition value.
        /// </summary>
        protected virtual void ConditionUnmatched(T element)
        {
        }

        private bool Matches(object value)
        {
            if (Equals(value, ConditionValue))
            {
                return true;
            }

            return value != null && ConditionValue is string text && string.Equals(value.ToString(), text, StringComparison.OrdinalIgnoreCase);
        }
    }
}
