/*
 * Keeps a ListView scrolled to its last item as its bound collection changes. Attaching and
 * collection events call Trigger on a debouncer, whose callback marshals ScrollToLast onto the
 * main thread. When SmartAutoScroll is on, the last row's visibility toggles IsEnabled.
 * Auto-scroll therefore pauses while that row is out of view and resumes once it is back.
 */
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Helpers;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using System.Collections;
using System.Collections.Specialized;

namespace Lantedor.Mobile.UI.Behaviors;
public class AutoScrollBehavior : BehaviorBase<ListView>
{
	/// <summary>
	/// ScrollToLast reads this collection, while the visibility handlers count
	/// _listView.ItemsSource. Only INotifyCollectionChanged sources are watched for changes.
	/// </summary>
	public static BindableProperty ItemsSourceProperty =
		BindableProperty.Create(nameof(ItemsSource), typeof(ICollection), typeof(AutoScrollBehavior), null, propertyChanged: OnItemsSourcePropertyChanged);

	public static BindableProperty IsEnabledProperty =
		BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(AutoScrollBehavior), true);

	private static BindableProperty SmartAutoScrollProperty =
		BindableProperty.Create(nameof(SmartAutoScroll), typeof(bool), typeof(AutoScrollBehavior), true);

	private ListView _listView;
	private readonly IDeviceService _deviceService;
	private Debouncer _debouncer;

	public ICollection ItemsSource
	{
		get => (ICollection)GetValue(ItemsSourceProperty);
		set => SetValue(ItemsSourceProperty, value);
	}

	public bool IsEnabled
	{
		get => (bool)GetValue(IsEnabledProperty);
		set => SetValue(IsEnabledProperty, value);
	}

	public bool SmartAutoScroll
	{
		get => (bool)GetValue(SmartAutoScrollProperty);
		set => SetValue(SmartAutoScrollProperty, value);
	}

	public AutoScrollBehavior()
	{
		_deviceService = InstanceResolver.Resolve<IDeviceService>();
	}

	private static void OnItemsSourcePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
	{
		if (bindable is AutoScrollBehavior behavior)
		{
			behavior.OnItemsSourceChanged(oldvalue);
		}
	}

	protected override void OnAttachedTo(ListView bindable)
	{
		_listView = bindable;
		base.OnAttachedTo(bindable);
		_listView.ItemAppearing += OnItemAppearing;
		_listView.ItemDisappearing += OnItemDisappearing;
		_debouncer = new Debouncer(false, OnScrollToLastTrigger, 15, 1000);
		_debouncer.Trigger();
	}

	private void OnItemAppearing(object sender, ItemVisibilityEventArgs e)
	{
		// Example: with 5 items, index 4 appearing sets IsEnabled back to true.
		if (SmartAutoScroll && e.ItemIndex == ((IList)_listView.ItemsSource).Count - 1)
		{
			IsEnabled = true;
		}
	}

	private void OnItemDisappearing(object sender, ItemVisibilityEventArgs e)
	{
		// The last row leaving the view turns IsEnabled off, so debounced scrolls return early
		// until it reappears.
		if (SmartAutoScroll && e.ItemIndex == ((IList)_listView.ItemsSource).Count - 1)
		{
			IsEnabled = false;
		}
	}

	private void OnItemsSourceChanged(object oldvalue)
	{
		// Unhooks the old collection first, so a replaced collection no longer triggers scrolls. A
		// new observable collection schedules one scroll at once.
		if (oldvalue is INotifyCollectionChanged changed)
		{
			changed.CollectionChanged -= OnItemsSourceCollectionChanged;
			_debouncer?.Cancel();
		}

		if (ItemsSource is INotifyCollectionChanged newChanged)
		{
			newChanged.CollectionChanged += OnItemsSourceCollectionChanged;
			_debouncer?.Trigger();
		}
	}

	private void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
	{
		_debouncer?.Trigger();
	}

	private void OnScrollToLastTrigger()
	{
		_deviceService.BeginInvokeOnMainThread(ScrollToLast);
	}

	private void ScrollToLast()
	{
		// Returns when disabled, detached or empty. The IList cast then picks the last element to
		// scroll to its end.
		if (!IsEnabled || _listView is null || ItemsSource is null || ItemsSource.Count == 0) return;
		var items = (IList)ItemsSource;
		_listView.ScrollTo(items[items.Count - 1], ScrollToPosition.End, true);
	}

	protected override void OnDetachingFrom(BindableObject bindable)
	{
		base.OnDetachingFrom(bindable);
		if (_listView is not null)
		{
			_listView.ItemAppearing -= OnItemAppearing;
			_listView.ItemDisappearing -= OnItemDisappearing;
		}
		// Nulling the debouncer makes the null-conditional Trigger calls from a still-subscribed
		// collection do nothing after detaching.
		_debouncer?.Cancel();
		_debouncer?.Dispose();
		_debouncer = null;
	}
}
