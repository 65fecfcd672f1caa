/*
 * Adds or removes a PanEffect on a view in step with its PanUpdatedCommand attached property. A
 * non-null command makes sure one effect is present, and a null command removes it. The command is
 * only stored on the view, because PanEffect itself holds no state.
 */
using System.Linq;
using System.Windows.Input;

namespace Lantedor.Mobile.UI.Effects
{
    public class PanEffect : RoutingEffect
    {
        #region Attached properties

        public static readonly BindableProperty PanUpdatedCommandProperty = BindableProperty.CreateAttached("PanUpdatedCommand", typeof(ICommand), typeof(PanEffect), default, BindingMode.OneWay, null, OnCommandChanged);

        public static ICommand GetPanUpdatedCommand(BindableObject view)
        {
            return (ICommand)view.GetValue(PanUpdatedCommandProperty);
        }

        public static void SetPanUpdatedCommand(BindableObject view, ICommand value)
        {
            view.SetValue(PanUpdatedCommandProperty, value);
        }

        #endregion Attached properties

        #region Event handlers

        private static void OnCommandChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Bindables that are not Views keep the stored command, but no effect is ever attached
            // to them.
            if (bindable is not View view) return;
            var changedEventCommand = (ICommand)newValue;
            var changedEventEffect = view.Effects.OfType<PanEffect>().FirstOrDefault();
            // The existence check keeps at most one PanEffect per view, so replacing one non-null
            // command with another adds nothing.
            if (changedEventCommand is not null && changedEventEffect is null) view.Effects.Add(new PanEffect());
            if (changedEventCommand is null && changedEventEffect is not null) view.Effects.Remove(changedEventEffect);
        }

        #endregion Event handlers
    }
}
