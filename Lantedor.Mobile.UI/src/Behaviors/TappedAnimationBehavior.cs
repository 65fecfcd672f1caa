/*
 * Plays a short scale-up then scale-down on a view when its tap recognizer fires, with a brief
 * vibration on iOS, and ignores taps while an animation is running. On detach it unsubscribes its
 * handler from the first tap recognizer on the held view.
 */
using System.Linq;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;

namespace Lantedor.Mobile.UI.Behaviors;

public class TappedAnimationBehavior : BehaviorBase<View>
{
    private const double ScaleRate = .2;

    private readonly IDeviceInfoService _deviceInfoService = InstanceResolver.Resolve<IDeviceInfoService>();
    /// <summary>
    /// Set for the length of both animations so rapid taps don't stack scale changes, which would
    /// leave the view at a different scale.
    /// </summary>
    private bool _isBusy;
    private View _view;

    protected override void OnDetachingFrom(View bindable)
    {
        base.OnDetachingFrom(bindable);

        if (_view != null)
        {
            var gesture = _view.GestureRecognizers.FirstOrDefault(GetGestureRecognizer);
            if (gesture is TapGestureRecognizer tapTip)
            {
                tapTip.Tapped -= TapGestureRecognizerOnTapped;
            }
        }
    }

    private async void TapGestureRecognizerOnTapped(object sender, System.EventArgs e)
    {
        if (_isBusy)
            return;
        _isBusy = true;

        if (_deviceInfoService.DeviceOS == DeviceOS.iOS)
            Vibration.Vibrate(5);
        // Example: at scale 1 the view grows to 1.2 over 100 ms, then returns to 1.0 over another
        // 100 ms, since the second step reads the already updated Scale.
        await _view.ScaleTo(_view.Scale + ScaleRate, 100);
        await _view.ScaleTo(_view.Scale - ScaleRate, 100);
        _isBusy = false;
    }

    private static bool GetGestureRecognizer(IGestureRecognizer arg)
    {
        return arg is TapGestureRecognizer;
    }
}
