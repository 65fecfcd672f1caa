/*
 * Moves focus to a chosen view whenever the page it is attached to appears. Attaching subscribes
 * to the page's Appearing event, and detaching unsubscribes. The handler checks IsEnabled, waits
 * on Android, then focuses Target.
 */
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;

namespace Lantedor.Mobile.UI.Behaviors;
public class AutoFocusBehavior : BehaviorBase<Page>
{
	private readonly IDeviceInfoService _deviceInfoService = InstanceResolver.Resolve<IDeviceInfoService>();

	public static BindableProperty IsEnabledProperty =
		BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(AutoFocusBehavior), true);

	public static BindableProperty TargetProperty =
		BindableProperty.Create(nameof(Target), typeof(View), typeof(AutoFocusBehavior));

	public bool IsEnabled
	{
		get => (bool)GetValue(IsEnabledProperty);
		set => SetValue(IsEnabledProperty, value);
	}

	public View Target
	{
		get => (View)GetValue(TargetProperty);
		set => SetValue(TargetProperty, value);
	}

	protected override void OnAttachedTo(Page bindable)
	{
		base.OnAttachedTo(bindable);
		bindable.Appearing += OnPageAppearing;
	}

	/// <summary>
	/// Runs as async void from the event, so failures are caught and traced here instead of
	/// escaping. On Android, focus comes 600 ms after Appearing, and a null Target is skipped.
	/// </summary>
	private async void OnPageAppearing(object sender, EventArgs e)
	{
		if (!IsEnabled) return;

		try
		{
			if (_deviceInfoService.DeviceOS == DeviceOS.Android)
			{
				await Task.Delay(600);
			}
			Target?.Focus();
		}
		catch (Exception ex)
		{
			Application.Current.Trace("An error has occurred while focusing view", ex, this, nameof(OnPageAppearing));
		}
	}

	protected override void OnDetachingFrom(Page bindable)
	{
		bindable.Appearing -= OnPageAppearing;
		base.OnDetachingFrom(bindable);
	}
}
