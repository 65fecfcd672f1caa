/*
 * Text entry that, when told the soft keyboard is shown in portrait, lifts the nearest
 * already-translated element by a density-scaled amount. It also grows the enclosing ScrollView by
 * the same amount, and undoes both when told the keyboard is hidden. The shifted element and its
 * original TranslationY are remembered between the two calls, so a show must be followed by a hide
 * before another shift can happen.
 */
namespace Lantedor.Mobile.UI.Components;

using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.UI;
using Microsoft.Maui.Devices;

public class GenEntry : Entry
{
	private const double TEXT_HEIGHT = 48;

	private readonly IDeviceDisplayInfoService _displayInfoService;
	private readonly IDeviceInfoService _deviceInfoService;

	/// <summary>
	/// Shift in device-independent units, recomputed on every read. Android uses 100 × density with
	/// density floored at 3, so density 2 gives 300 and 3.5 gives 350. Other platforms use 90 ×
	/// density floored at 2.5, so density 2 gives 225.
	/// </summary>
	private double DELTA_TRANSLATION_Y =>
		_deviceInfoService.DeviceOS == DeviceOS.Android
			? 100 * Math.Max(3, _displayInfoService.CurrentDisplayInfo.Density)
			: 90 * Math.Max(2.5, _displayInfoService.CurrentDisplayInfo.Density);

	public bool AutoCapitalize
	{
		get => (bool)GetValue(AutoCapitalizeProperty);
		set => SetValue(AutoCapitalizeProperty, value);
	}

	public bool KeyboardAdjustResize
	{
		get
		{
			return (bool) GetValue(KeyboardAdjustResizeProperty);
		}
		set
		{
			SetValue(KeyboardAdjustResizeProperty, value);
		}
	}

	private double _parentTranslationY = 0;
	private View? _parentWithTranslationY = null;

	public static readonly BindableProperty KeyboardAdjustResizeProperty =
		BindableProperty.Create(
			propertyName: "KeyboardAdjustResize",
			returnType: typeof(bool),
			declaringType: typeof(GenEntry),
			defaultValue: default(bool),
			defaultBindingMode: BindingMode.OneWay);

	public static BindableProperty AutoCapitalizeProperty =
		BindableProperty.Create(
			propertyName: "AutoCapitalize",
			returnType: typeof(bool),
			declaringType: typeof(GenEntry),
			defaultValue: false,
			defaultBindingMode: BindingMode.OneWay);

	public GenEntry()
	{
		BackgroundColor = Colors.Transparent;

		// An unset HeightRequest is negative, so only in that case does the entry default to 48.
		if (HeightRequest < 0)
			HeightRequest = TEXT_HEIGHT;

		_displayInfoService = InstanceResolver.Resolve<IDeviceDisplayInfoService>();
		_deviceInfoService = InstanceResolver.Resolve<IDeviceInfoService>();
	}

	public void UpdateParentTranslationY(bool isKeyboardShown)
	{
		Device.BeginInvokeOnMainThread(() =>
		{
			if (isKeyboardShown)
			{
				var displayInfoService = InstanceResolver.Resolve<IDeviceDisplayInfoService>();
				if (displayInfoService.CurrentDisplayInfo.Orientation == DisplayOrientation.Portrait)
				{
					// A second show while a shift is remembered does nothing, so the element is
					// never lifted twice.
					if (_parentWithTranslationY == null)
					{
						var parentWithTraslationY = GetParentWithTranslationY(this);
						if (parentWithTraslationY != null)
						{
							_parentTranslationY = parentWithTraslationY.TranslationY;
							_parentWithTranslationY = parentWithTraslationY;
							parentWithTraslationY.TranslationY -= DELTA_TRANSLATION_Y;

							var parentScrollView = GetParentScrollView(this);
							if (parentScrollView != null)
							{
								parentScrollView.VerticalScrollBarVisibility = ScrollBarVisibility.Never;
								parentScrollView.HeightRequest += DELTA_TRANSLATION_Y;
							}
						}
					}
				}
			}
			else
			{
				var bIgnoreResetDataBecauseOfRotation = false;
				ScrollView? parentScrollView = null;
				if (_parentWithTranslationY != null)
				{
					parentScrollView = GetParentScrollView(this);
					// Restore only if the element still sits where the show left it, within half a
					// unit. If something else moved it, or a density change altered the recomputed
					// shift, the remembered state is just dropped and nothing is restored.
					bIgnoreResetDataBecauseOfRotation = Math.Abs(_parentWithTranslationY.TranslationY - (_parentTranslationY - DELTA_TRANSLATION_Y)) < 0.5;
				}

				if (bIgnoreResetDataBecauseOfRotation)
				{
					_parentWithTranslationY!.TranslationY = _parentTranslationY;
					_parentTranslationY = 0;
					if (parentScrollView != null)
					{
						parentScrollView.VerticalScrollBarVisibility = ScrollBarVisibility.Default;
						parentScrollView.HeightRequest -= DELTA_TRANSLATION_Y;
					}
				}
				_parentWithTranslationY = null;
			}
		});
	}

	private View? GetParentWithTranslationY(View? view)
	{
		if (view == null)
			return null;

		// The search starts at this entry itself and returns the first element whose TranslationY
		// is non-zero. Ancestors at zero are skipped, and the walk ends with null at a parent that
		// is not a View.
		if (view.TranslationY != 0)
			return view;

		return GetParentWithTranslationY(view.Parent as View);
	}

	private ScrollView? GetParentScrollView(View? view)
	{
		if (view == null)
			return null;

		var scrollView = view as ScrollView;
		if (scrollView != null)
		{
			return scrollView;
		}

		return GetParentScrollView(view.Parent as View);
	}
}
