/*
 * Selects an Entry's whole text when it gains focus, either on every focus or, when FirstTimeOnly
 * is true, only on the first focus after attaching. The first-time flag is reset on every attach,
 * so reattaching allows one more selection.
 */
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.UI.Behaviors
{
    public class SelectAllWhenFocusedBehavior : Behavior<Entry>
    {
        public static BindableProperty FirstTimeOnlyProperty = BindableProperty.Create(nameof(FirstTimeOnly), typeof(bool), typeof(SelectAllWhenFocusedBehavior), false);
        private bool _firstTime;

        public bool FirstTimeOnly
        {
            get { return (bool)GetValue(FirstTimeOnlyProperty); }
            set { SetValue(FirstTimeOnlyProperty, value); }
        }

        protected override void OnAttachedTo(Entry entry)
        {
            entry.Focused += OnFocused;
            _firstTime = true;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.Focused -= OnFocused;
            base.OnDetachingFrom(entry);
        }

        private void OnFocused(object sender, FocusEventArgs args)
        {
            // With FirstTimeOnly false the flag is still cleared, so switching FirstTimeOnly to
            // true later stops selection at once.
            if (FirstTimeOnly && !_firstTime)
                return;
            _firstTime = false;
            var entry = sender as Entry;

            if (entry != null)
            {
                entry.CursorPosition = 0;
                // Cursor at 0 with a length equal to the text covers all of it; null text gives
                // length 0, an empty selection.
                entry.SelectionLength = entry.Text?.Length ?? 0;
            }
        }
    }
}
