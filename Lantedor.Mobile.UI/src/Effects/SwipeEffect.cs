/*
 * Attaches a SwipeEffect to a view while its SwipeUpdatedCommand attached property is non-null and
 * detaches it once the command is cleared. Because of the existence check, this callback leaves at
 * most one instance on the view.
 */
using System.Linq;
using System.Windows.Input;

namespace Lantedor.Mobile.UI.Effects
{
	public sealed class SwipeEffect : RoutingEffect
	{
		#region Attached properties

		public static readonly BindableProperty SwipeUpdatedCommandProperty = BindableProperty.CreateAttached("SwipeUpdatedCommand", typeof(ICommand), typeof(SwipeEffect), default, BindingMode.OneWay, null, OnCommandChanged);

		public static ICommand GetSwipeUpdatedCommand(BindableObject view)
		{
			return (ICommand)view.GetValue(SwipeUpdatedCommandProperty);
		}

		public static void SetSwipeUpdatedCommand(BindableObject view, ICommand value)
		{
			view.SetValue(SwipeUpdatedCommandProperty, value);
		}

		#endregion Attached properties

		#region Event handlers

		private static void OnCommandChanged(BindableObject bindable, object oldValue, object newValue)
		{
			// Bindables that are not Views keep the stored command, but no effect is added or
			// removed for them.
			if (bindable is not View view) return;
			var changedEventCommand = (ICommand)newValue;
			var changedEventEffect = view.Effects.OfType<SwipeEffect>().FirstOrDefault();
			if (changedEventCommand is not null && changedEventEffect is null) view.Effects.Add(new SwipeEffect());
			if (changedEventCommand is null && changedEventEffect is not null) view.Effects.Remove(changedEventEffect);
		}

		#endregion Event handlers
	}
}
