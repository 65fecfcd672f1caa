/*
 * Shows each item of a bound collection as a view built from ItemTemplate, side by side in a stack
 * inside a scroll view. Setting ItemsSource rebuilds the stack. When the source raises change
 * events, the control subscribes to them: additions append views, removals rebuild the stack and
 * resets clear it. Whenever the stack grows wider than the control, it scrolls to the far end on
 * the main thread. Destroy detaches both the size handler and the collection handler.
 */
using System.Collections;
using System.Collections.Specialized;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.UI.Components;
using Lantedor.Sdk.Rest.Client.Helpers;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Windows.Controls.Controls;

public class ItemStacker : ExtendedContentView, IDestructible
{
	/// <summary>
	/// Only this property has a change callback, so every full rebuild starts from a new
	/// ItemsSource value or from a collection event.
	/// </summary>
	public static readonly BindableProperty ItemsSourceProperty = BindableProperty
		.Create(nameof(ItemsSource),
			typeof(ICollection),
			typeof(ItemStacker),
			null,
			BindingMode.TwoWay,
			null,
			OnItemsSourcePropertyChanged);

	/// <summary>
	/// A new template has no callback, so it applies only to views built by the next rebuild or
	/// addition.
	/// </summary>
	public static readonly BindableProperty ItemTemplateProperty = BindableProperty
		.Create(nameof(ItemTemplate),
			typeof(DataTemplate),
			typeof(ItemStacker),
			null,
			BindingMode.TwoWay);

	public static readonly BindableProperty OrientationProperty = BindableProperty
		.Create(nameof(Orientation),
			typeof(StackOrientation),
			typeof(ItemStacker),
			StackOrientation.Horizontal,
			BindingMode.TwoWay);

	private readonly HorizontalStackLayout _stackLayout;
	private readonly ScrollView _scroll;

	private readonly Microsoft.Extensions.Logging.ILogger _logger;
	private readonly IThreadService _threadService;

	public bool IsDestroyed { get; private set; }

	public ItemStacker()
	{
		_logger = InstanceResolver.Resolve<ILogger<ItemStacker>>();
		_threadService = InstanceResolver.Resolve<IThreadService>();

		_stackLayout = new HorizontalStackLayout
		{
			Spacing = 0
		};

		_stackLayout.SizeChanged += OnStackLayoutSizeChanged;

		_scroll = new ScrollView
		{
			Content = _stackLayout,
			Orientation = Orientation == StackOrientation.Horizontal ? ScrollOrientation.Horizontal : ScrollOrientation.Vertical,
			HorizontalScrollBarVisibility = ScrollBarVisibility.Never
		};

		Content = _scroll;
	}

	public ICollection ItemsSource
	{
		get => (ICollection)GetValue(ItemsSourceProperty);
		set => SetValue(ItemsSourceProperty, value);
	}

	public DataTemplate ItemTemplate
	{
		get => (DataTemplate)GetValue(ItemTemplateProperty);
		set => SetValue(ItemTemplateProperty, value);
	}

	public StackOrientation Orientation
	{
		get => (StackOrientation)GetValue(OrientationProperty);
		set => SetValue(OrientationProperty, value);
	}

	#region items source changed handlers

	private static void OnItemsSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
	{
		(bindable as ItemStacker)?.OnItemsSourceChanged(oldValue);
	}

	private void OnItemsSourceChanged(object oldValue)
	{
		// The old collection is unhooked first, so it no longer drives this control once it has
		// been replaced.
		if (oldValue is INotifyCollectionChanged observableCollection)
		{
			observableCollection.CollectionChanged -= OnItemsSourceCollectionChanged;
		}

		// A source that does not raise change events is drawn once and not updated afterwards.
		if (ItemsSource is INotifyCollectionChanged observableArray)
		{
			observableArray.CollectionChanged += OnItemsSourceCollectionChanged;
		}

		// A null source leaves an empty stack, with the old views' bindings detached.
		if (ItemsSource != null)
		{
			Recreate();
		}
		else
		{
			ClearChildren();
		}
	}

	private void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs collectionChangedEventArgs)
	{
		switch (collectionChangedEventArgs.Action)
		{
			case NotifyCollectionChangedAction.Add:
				if (collectionChangedEventArgs.NewItems == null)
					return;
				foreach (object obj in collectionChangedEventArgs.NewItems)
				{
					// Each new item gets its own view appended after the existing children. The
					// event's starting index is not read.
					if (ItemTemplate.CreateContent() is not View view)
					{
						continue;
					}

					_stackLayout.Children.Add(view);
					view.BindingContext = obj;
				}

				break;

			case NotifyCollectionChangedAction.Remove:
				// A removal rebuilds every view from the current source instead of finding the
				// removed one.
				Recreate();
				break;

			case NotifyCollectionChangedAction.Reset:
				// Reset drops all views without re-reading the source, so after a Reset only items
				// added later appear.
				ClearChildren();
				break;
		}
	}

	/// <summary>
	/// Example: a stack 600 wide in a control 400 wide scrolls, with animation, to x 600, bringing
	/// the last items into view. Zero widths before the first layout pass skip the scroll. The task
	/// is not awaited, so scrolling errors are logged instead of thrown.
	/// </summary>
	private void OnStackLayoutSizeChanged(object sender, EventArgs e)
	{
		_threadService.InvokeOnMainThreadAsync(async () =>
		{
			try
			{
				if (_stackLayout.Width > 0 &&
				    Width > 0 &&
				    _stackLayout.Width > Width)
				{
					await _scroll.ScrollToAsync(_stackLayout.Width, 0, true);
				}
			}
			catch (Exception ex)
			{
				_logger.LogError(ex, "An error has occurred while scrolling the ItemStacker");
			}
		}).FireAndForget();
	}

	private void Recreate()
	{
		ClearChildren();

		foreach (object obj in ItemsSource)
		{
			if (ItemTemplate.CreateContent() is not View view)
			{
				continue;
			}

			_stackLayout.Children.Add(view);
			view.BindingContext = obj;
		}
	}

	/// <summary>
	/// Bindings are set to null before clearing, so removed views no longer hold or react to their
	/// items.
	/// </summary>
	private void ClearChildren()
	{
		foreach (IView child in _stackLayout.Children)
		{
			if (child is View view)
			{
				view.BindingContext = null;
			}
		}

		_stackLayout.Children.Clear();
	}

	#endregion

	#region IDisposable

	public void Destroy()
	{
		// The IsDestroyed guard makes repeated calls a no-op.
		if (IsDestroyed)
		{
			return;
		}

		IsDestroyed = true;
		// Unhooks the size and collection handlers only once.
		_stackLayout.SizeChanged -= OnStackLayoutSizeChanged;

		if (ItemsSource is INotifyCollectionChanged observableCollection)
		{
			observableCollection.CollectionChanged -= OnItemsSourceCollectionChanged;
		}
	}

	#endregion
}
