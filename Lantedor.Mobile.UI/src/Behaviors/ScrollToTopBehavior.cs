/*
 * Scrolls a CollectionView back to its first item whenever a bound refreshable object raises its
 * scroll-to-top event. The Refreshable property's change callback moves the event subscription
 * from the old object to the new one, while attach and detach set and clear the held view
 * reference. The scroll runs after a short delay, longer on Android, and any exception it throws
 * is written to the console instead of escaping.
 */
using System;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.UI.Behaviors;

public class ScrollToTopBehavior : BehaviorBase<CollectionView>
{
    /// <summary>
    /// Changing this property rewires the event subscription; setting it to null only unsubscribes
    /// the previous object.
    /// </summary>
    public static BindableProperty RefreshableProperty = BindableProperty.Create(nameof(Refreshable),
        typeof(IRefreshable),
        typeof(ScrollToTopBehavior),
        default(IRefreshable),
        propertyChanged: OnRefreshablePropertyChanged);

    private CollectionView _collectionView;
    private readonly IDeviceInfoService _deviceInfoService = InstanceResolver.Resolve<IDeviceInfoService>();

    public IRefreshable Refreshable
    {
        get => (IRefreshable)GetValue(RefreshableProperty);
        set => SetValue(RefreshableProperty, value);
    }

    private static void OnRefreshablePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        (bindable as ScrollToTopBehavior)?.OnRefreshableChanged(oldvalue);
    }

    private void OnRefreshableChanged(object oldvalue)
    {
        // Unsubscribing the old object first keeps a replaced object from still triggering scrolls
        // on this view.
        if (oldvalue is IRefreshable oldRefreshable)
        {
            oldRefreshable.ScrollToTopRequested -= OnBreadcrumbNavigationRequested;
        }

        if (Refreshable is {} newRefreshable)
        {
            newRefreshable.ScrollToTopRequested += OnBreadcrumbNavigationRequested;
        }
    }

    private void OnBreadcrumbNavigationRequested(object sender, EventArgs e)
    {
        ScrollToTop();
    }

    protected override void OnAttachedTo(CollectionView bindable)
    {
        _collectionView = bindable;

        base.OnAttachedTo(bindable);
    }

    protected override void OnDetachingFrom(CollectionView bindable)
    {
        _collectionView = null;

        base.OnDetachingFrom(bindable);
    }

    /// <summary>
    /// The handler cannot await this method, so the try block catches exceptions here rather than
    /// letting them escape the async void.
    /// </summary>
    private async void ScrollToTop()
    {
        try
        {
            if (_collectionView != null)
            {
                // Important, Android needs delay
                await System.Threading.Tasks.Task.Delay(_deviceInfoService.DeviceOS == DeviceOS.Android ? 300 : 100);

                // The null check is repeated because the behavior may be detached during the
                // delay, which clears the field; index 0 with group index -1 targets the first
                // item of an ungrouped list, animated.
                _collectionView?.ScrollTo(0, -1, ScrollToPosition.MakeVisible, true);
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
        }
    }
}
