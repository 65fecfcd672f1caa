/*
 * Hooks a handler onto a named event of the element the behavior is attached to, and turns each
 * raising of that event into a call of a bound command. Attaching subscribes, detaching
 * unsubscribes, and a new EventName while attached swaps the subscription. _eventInfo and _handler
 * hold the current subscription so that it can be removed later. When the event fires, the handler
 * picks the command parameter and runs the command only if CanExecute allows it.
 */
using System.Reflection;
using System.Windows.Input;

namespace Lantedor.Mobile.Core.Mvvm
{
    /// <summary>
    /// Runs <see cref="Command"/> when the element raises the event <see cref="EventName"/>. The
    /// command gets <see cref="CommandParameter"/> when set, otherwise the event arguments, passed
    /// through <see cref="EventArgsConverter"/> when one is given.
    /// </summary>
    public class EventToCommandBehavior : BehaviorBase<VisualElement>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), null, propertyChanged: OnEventNameChanged);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(EventToCommandBehavior));

        public static readonly BindableProperty EventArgsConverterProperty =
            BindableProperty.Create(nameof(EventArgsConverter), typeof(IValueConverter), typeof(EventToCommandBehavior));

        /// <summary>
        /// One MethodInfo for OnEventRaised, shared by all instances. Subscribe binds it to each
        /// instance and to the event's own handler type with CreateDelegate.
        /// </summary>
        private static readonly MethodInfo OnEventRaisedMethod =
            typeof(EventToCommandBehavior).GetMethod(nameof(OnEventRaised), BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>
        /// Both are null while nothing is subscribed. RemoveEventHandler needs the very delegate
        /// instance that was added, so it is kept here.
        /// </summary>
        private EventInfo _eventInfo;
        private Delegate _handler;

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public IValueConverter EventArgsConverter
        {
            get => (IValueConverter)GetValue(EventArgsConverterProperty);
            set => SetValue(EventArgsConverterProperty, value);
        }

        /// <inheritdoc />
        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            Subscribe(EventName);
        }

        /// <inheritdoc />
        protected override void OnDetachingFrom(VisualElement bindable)
        {
            Unsubscribe();
            base.OnDetachingFrom(bindable);
        }

        private static void OnEventNameChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var behavior = (EventToCommandBehavior)bindable;
            // Before attaching, only the new name is stored, and OnAttachedTo picks it up later.
            // Unsubscribing first removes the old event's handler before the new one is added.
            if (behavior.AssociatedObject != null)
            {
                behavior.Unsubscribe();
                behavior.Subscribe((string)newValue);
            }
        }

        private void Subscribe(string eventName)
        {
            // An empty name or no attached element leaves the behavior unsubscribed, with no
            // error.
            if (string.IsNullOrEmpty(eventName) || AssociatedObject == null)
            {
                return;
            }

            // The event is looked up on the element's runtime type, so events of derived controls
            // are found too. An unknown name throws.
            _eventInfo = AssociatedObject.GetType().GetRuntimeEvent(eventName)
                ?? throw new ArgumentException($"{AssociatedObject.GetType().Name} has no event named {eventName}.");
            _handler = OnEventRaisedMethod.CreateDelegate(_eventInfo.EventHandlerType, this);
            _eventInfo.AddEventHandler(AssociatedObject, _handler);
        }

        private void Unsubscribe()
        {
            // The fields are cleared even when no element is attached, so a later Subscribe starts
            // from nothing.
            if (_eventInfo != null && _handler != null && AssociatedObject != null)
            {
                _eventInfo.RemoveEventHandler(AssociatedObject, _handler);
            }

            _eventInfo = null;
            _handler = null;
        }

        private void OnEventRaised(object sender, EventArgs eventArgs)
        {
            var command = Command;
            if (command == null)
            {
                return;
            }

            // A non-null CommandParameter wins, then the converter's result, then the raw event
            // arguments. For example, with no parameter and a converter that maps the arguments to
            // a tapped item, the command receives the item. A CommandParameter bound to null falls
            // through to the event arguments.
            var parameter = CommandParameter
                ?? (EventArgsConverter != null
                    ? EventArgsConverter.Convert(eventArgs, typeof(object), null, System.Globalization.CultureInfo.CurrentUICulture)
                    : eventArgs);
            // When CanExecute refuses the parameter, the event is dropped without notice.
            if (command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }
    }
}
