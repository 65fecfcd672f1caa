/*
 * Keeps a CollectionView scrolled to its last item as its bound collection changes. Attaching and
 * collection events call Trigger on a debouncer, whose callback queues ScrollToLast on the main
 * thread; that scroll runs only while _isActive holds. Scroll events recompute _isActive, so
 * auto-scroll stops once the user moves away from the end. With
 * ScrollToEndWhenCollectionInitalized set, item additions scroll immediately instead.
 */
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Helpers;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using System.Collections;
using System.Collections.Specialized;

namespace Lantedor.Mobile.UI.Behaviors;
public class CollectionViewAutoScrollBehavior : BehaviorBase<CollectionView>
{
	private readonly IThreadService _threadService = InstanceResolver.Resolve<IThreadService>();
	public static BindableProperty ItemsSourceProperty =
		BindableProperty.Create(nameof(ItemsSource), typeof(ICollection), typeof(CollectionViewAutoScrollBehavior), null, propertyChanged: OnItemsSourcePropertyChanged);

	public static BindableProperty SmartAutoScrollProperty =
		BindableProperty.Create(nameof(SmartAutoScroll), typeof(bool), typeof(CollectionViewAutoScrollBehavior), true);

	public static BindableProperty ScrollToEndWhenCollectionInitalizedProperty =
		BindableProperty.Create(nameof(ScrollToEndWhenCollectionInitalized), typeof(bool), typeof(CollectionViewAutoScrollBehavior), false);

	private CollectionView _collectionView;
	/// <summary>
	/// Starts true so the first debounced scroll after attaching can run before any Scrolled event
	/// arrives.
	/// </summary>
	private bool _isActive = true;
	private Debouncer _debouncer;
	public ICollection ItemsSource
	{
		get => (ICollection)GetValue(ItemsSourceProperty);
		set => SetValue(ItemsSourceProperty, value);
	}

	public bool SmartAutoScroll
	{
		get => (bool)GetValue(SmartAutoScrollProperty);
		set => SetValue(SmartAutoScrollProperty, value);
	}

	public bool ScrollToEndWhenCollectionInitalized
	{
		get => (bool)GetValue(ScrollToEndWhenCollectionInitalizedProperty);
		set => SetValue(ScrollToEndWhenCollectionInitalizedProperty, value);
	}

	private static void OnItemsSourcePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
	{
		if (bindable is CollectionViewAutoScrollBehavior behavior)
		{
			behavior.OnItemsSourceChanged(oldvalue);
		}
	}

	protected override void OnAttachedTo(CollectionView bindable)
	{
		_collectionView = bindable;
		base.OnAttachedTo(bindable);
		_collectionView.Scrolled += OnScrolled;
		_debouncer = new Debouncer(false, OnScrollToLastTrigger, 15, 1000);
		_debouncer.Trigger();
	}

	private void OnScrolled(object sender, ItemsViewScrolledEventArgs args)
	{
		// Active only near the end: with 10 items it holds while the last visible index is 8 or 9.
		// With SmartAutoScroll off, any scroll sets it false.
		_isActive = SmartAutoScroll && args.LastVisibleItemIndex >= ((ItemsSource?.Count ?? 0) - 2);
	}

	private void OnItemsSourceChanged(object oldvalue)
	{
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
		// Events with no old items and at least one new item, such as an Add, take the immediate
		// animated path, which skips the _isActive check. A Reset has no new items and goes
		// through the debouncer.
		if (ScrollToEndWhenCollectionInitalized && (e.OldItems is  null || e.OldItems.Count == 0) && e.NewItems?.Count > 0)
		{
			_threadService.QueueOnMainThread(() => _collectionView.ScrollTo(ItemsSource.Count - 1, -1, animate: true));
		}
		else
		{
			_debouncer?.Trigger();
		}
	}

	private void OnScrollToLastTrigger()
	{
		_threadService.QueueOnMainThread(ScrollToLast);
	}

	private void ScrollToLast()
	{
		if (!_isActive || _collectionView is null || ItemsSource is null || ItemsSource.Count == 0) return;
		// Scrolls by index, with a group index of -1 for an ungrouped list, and without animation.
		_collectionView.ScrollTo(ItemsSource.Count - 1, -1, animate: false);
	}

	protected override void OnDetachingFrom(BindableObject bindable)
	{
		base.OnDetachingFrom(bindable);
		if (_collectionView is not null)
		{
			_collectionView.Scrolled -= OnScrolled;
		}
		// The collection stays subscribed after detaching, but nulling the debouncer turns its
		// debounced triggers into no-ops.
		_debouncer?.Cancel();
		_debouncer?.Dispose();
		_debouncer = null;
	}
}
