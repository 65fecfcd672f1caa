using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Collections.Specialized;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Container;

namespace Lantedor.Mobile.UI.Behaviors;

[UnconditionalSuppressMessage("AOT",
    "IL3051:'RequiresDynamicCodeAttribute' annotations must match across all interface implementations or overrides.",
    Justification = "This project is not AOT published")]
public class DisableZoomedSwipeOnAndroidBehavior : BehaviorBase<CarouselView>
{
    /// <summary>
    /// The swipe setting found at attach time; swiping is only ever re-enabled if it was on then,
    /// and it is restored on detach.
    /// </summary>
    private bool _isSwipeEnabledInitialValue;
    readonly IDeviceInfoService _deviceInfoService = InstanceResolver.Resolve<IDeviceInfoService>();

    protected override void OnAttachedTo(CarouselView carouselView)
    {
        // On other platforms the behavior does nothing, and base attach is skipped too, so
        // AssociatedObject stays unset there.
        if (_deviceInfoService.DeviceOS == DeviceOS.Android)
        {
            base.OnAttachedTo(carouselView);
            //Store the initial value of IsSwipeEnabled that the user set the attach to the behavior.
            _isSwipeEnabledInitialValue = carouselView.IsSwipeEnabled;
            //Subscribe to the change of the visible views (events OnViewAdded and OnViewRemoved in CarouselViewRenderer are private). 
            if (carouselView.VisibleViews != null) carouselView.VisibleViews.CollectionChanged += OnVisibleViewsChanged;
        }
    }
    
    /// <summary>
    /// Moves the Scale listener onto the views that become visible and off the ones that leave, so
    /// only shown pages can block swiping.
    /// </summary>
    private void OnVisibleViewsChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        if (e.OldItems != null)
        {
            foreach (var oldItem in e.OldItems)
            {
                ((View)oldItem).PropertyChanged -= OnViewPropertyChanged;
            }
        }

        if (e.NewItems != null)
        {
            foreach (var newItem in e.NewItems)
            {
                ((View)newItem).PropertyChanged += OnViewPropertyChanged;
            }
        }
    }

    private void OnViewPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        var view = sender as VisualElement;
        if (view != null && e.PropertyName == VisualElement.ScaleProperty.PropertyName)
        {
            //User scaled up the view, do not allow to swipe. Logic must be the same as in Android CarouselViewRenderer.OnTouch
            //If Scale == 1, user can swipe, only if IsSwipeEnabled (set by the user initially)
            AssociatedObject.IsSwipeEnabled = view.Scale == 1 && _isSwipeEnabledInitialValue;
        }
    }

    protected override void OnDetachingFrom(CarouselView carouselView)
    {
        // Must mirror the platform check in OnAttachedTo, as nothing was subscribed or stored
        // elsewhere.
        if (_deviceInfoService.DeviceOS == DeviceOS.Android)
        {
            if (carouselView.VisibleViews != null) carouselView.VisibleViews.CollectionChanged -= OnVisibleViewsChanged;
            //Reset the initial value of IsSwipeEnabled that the user set
            carouselView.IsSwipeEnabled = _isSwipeEnabledInitialValue;
            base.OnDetachingFrom(carouselView);
        }
    }
}
