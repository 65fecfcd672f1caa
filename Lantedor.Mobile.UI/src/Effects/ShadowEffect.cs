/*
 * Toggles a ShadowEffect on a view through the HasShadow attached property and stores the shadow's
 * color, radius and X/Y offsets as further attached properties on the same view. Only HasShadow
 * has a change callback, so the other four carry values and never add or remove the effect. The
 * defaults are black, a radius of 1.0 and no offset.
 */
using System.Linq;

namespace Lantedor.Mobile.UI.Effects
{
	public class ShadowEffect : RoutingEffect
	{
		#region Attached properties

		/// <summary>
		/// With a default of false, a view that never sets HasShadow gets no effect, and the
		/// callback first runs when the value changes.
		/// </summary>
		public static readonly BindableProperty HasShadowProperty = BindableProperty.CreateAttached("HasShadow", typeof(bool), typeof(ShadowEffect), false, BindingMode.OneWay, null, OnHasShadowChanged);

		public static readonly BindableProperty ColorProperty = BindableProperty.CreateAttached("Color", typeof(Color), typeof(ShadowEffect), Colors.Black, BindingMode.OneWay);

		public static readonly BindableProperty RadiusProperty = BindableProperty.CreateAttached("Radius", typeof(double), typeof(ShadowEffect), 1.0, BindingMode.OneWay);

		public static readonly BindableProperty DistanceXProperty = BindableProperty.CreateAttached("DistanceX", typeof(double), typeof(ShadowEffect), 0.0, BindingMode.OneWay);

		public static readonly BindableProperty DistanceYProperty = BindableProperty.CreateAttached("DistanceY", typeof(double), typeof(ShadowEffect), 0.0, BindingMode.OneWay);

		public static bool GetHasShadow(BindableObject view)
		{
			return (bool)view.GetValue(HasShadowProperty);
		}

		public static void SetHasShadow(BindableObject view, bool value)
		{
			view.SetValue(HasShadowProperty, value);
		}

		public static Color GetColor(BindableObject view)
		{
			return (Color)view.GetValue(ColorProperty);
		}

		public static void SetColor(BindableObject view, Color value)
		{
			view.SetValue(ColorProperty, value);
		}

		public static double GetRadius(BindableObject view)
		{
			return (double)view.GetValue(RadiusProperty);
		}

		public static void SetRadius(BindableObject view, double value)
		{
			view.SetValue(RadiusProperty, value);
		}

		public static double GetDistanceX(BindableObject view)
		{
			return (double)view.GetValue(DistanceXProperty);
		}

		public static void SetDistanceX(BindableObject view, double value)
		{
			view.SetValue(DistanceXProperty, value);
		}

		public static double GetDistanceY(BindableObject view)
		{
			return (double)view.GetValue(DistanceYProperty);
		}

		public static void SetDistanceY(BindableObject view, double value)
		{
			view.SetValue(DistanceYProperty, value);
		}

		#endregion Attached properties

		#region Event handlers

		private static void OnHasShadowChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (bindable is not View view)
			{
				return;
			}

			var hasShadow = (bool)newValue;

			// The add path does not look for an existing ShadowEffect, and it relies on the
			// callback firing only when the stored value actually changes, so setting true over
			// true does not reach this point.
			if (hasShadow)
			{
				view.Effects.Add(new ShadowEffect());
			}
			else
			{
				// Removes just the first ShadowEffect found and leaves effects of any other type
				// on the view untouched.
				var existingShadow = view.Effects.FirstOrDefault(e => e is ShadowEffect);
				if (existingShadow is not null)
				{
					view.Effects.Remove(existingShadow);
				}
			}
		}

		#endregion Event handlers
	}
}
