/*
 * Keeps a PinchEffect attached to a view exactly while its PinchUpdatedCommand attached property
 * holds a non-null command. The change callback adds the effect on the first non-null value and
 * removes it when the value returns to null.
 */
using System.Linq;
using System.Windows.Input;

namespace Lantedor.Mobile.UI.Effects
{
    public class PinchEffect : RoutingEffect
    {
        #region Attached properties

        public static readonly BindableProperty PinchUpdatedCommandProperty = BindableProperty.CreateAttached("PinchUpdatedCommand", typeof(ICommand), typeof(PinchEffect), default, BindingMode.OneWay, null, OnCommandChanged);

        public static ICommand GetPinchUpdatedCommand(BindableObject view)
        {
            return (ICommand)view.GetValue(PinchUpdatedCommandProperty);
        }

        public static void SetPinchUpdatedCommand(BindableObject view, ICommand value)
        {
            view.SetValue(PinchUpdatedCommandProperty, value);
        }

        #endregion Attached properties

        #region Event handlers

        private static void OnCommandChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not View view) return;
            var changedEventCommand = (ICommand)newValue;
            var changedEventEffect = view.Effects.OfType<PinchEffect>().FirstOrDefault();
            if (changedEventCommand is not null && changedEventEffect is null) view.Effects.Add(new PinchEffect());
            // Only the first PinchEffect found is removed, and replacing one non-null command with
            // another leaves the existing effect in place.
            if (changedEventCommand is null && changedEventEffect is not null) view.Effects.Remove(changedEventEffect);
        }

        #endregion Event handlers
    }
}
