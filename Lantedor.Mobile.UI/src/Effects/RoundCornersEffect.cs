/*
 * Attaches a RoundCornersEffect to a view when its CornerRadius value becomes positive and
 * detaches it when the value returns to zero. The radius itself is only stored on the bindable.
 */
using System.Linq;

namespace Lantedor.Mobile.UI.Effects
{
	public class RoundCornersEffect : RoutingEffect
	{
		#region Attached properties

		public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create("CornerRadius", typeof(int), typeof(RoundCornersEffect), default(int), BindingMode.OneWay, null, OnCornerRadiusChanged);

		public static int GetCornerRadius(BindableObject view) => (int)view.GetValue(CornerRadiusProperty);

		public static void SetCornerRadius(BindableObject view, int value) => view.SetValue(CornerRadiusProperty, value);

		#endregion Attached properties

		#region Event handlers

		private static void OnCornerRadiusChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (bindable is not View view) return;
			var intValue = (int)newValue;
			var changedEventEffect = view.Effects.OfType<RoundCornersEffect>().FirstOrDefault();
			// A negative radius matches neither branch, so the effect list stays as it was; for
			// example, going from 8 to -1 keeps the effect attached.
			if (intValue > 0 && changedEventEffect is null) view.Effects.Add(new RoundCornersEffect());
			if (intValue == 0 && changedEventEffect is not null) view.Effects.Remove(changedEventEffect);
		}

		#endregion Event handlers
	}
}
