/*
 * Base for controls that turn each item of a bound sequence into a view built from ItemTemplate
 * and place those views in a layout supplied by the subclass through CreateLayout. Setting
 * ItemsSource unsubscribes from the old collection, rebuilds all views and subscribes to the new
 * one if it raises change events. Later events are turned into removals and insertions by index.
 * The list _itemViews pairs each item with its view, in the same order as the layout children.
 * ItemViewsChanged fires after inserts or resets that leave any views.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Input;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.UI.Components;

namespace Lantedor.Mobile.Windows.Controls.Controls;

public abstract class ItemsControlViewBase : ExtendedContentView, IDestructible
{
	public static readonly BindableProperty ItemTappedProperty = BindableProperty.Create(nameof(ItemTapped),
		typeof(ICommand), typeof(ItemsControlViewBase), null, BindingMode.TwoWay, propertyChanged: OnPropertyItemTappedChanged);

	public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate),
		typeof(DataTemplate), typeof(ItemsControlViewBase), null, BindingMode.TwoWay, propertyChanged: OnPropertyItemTemplateChanged);

	public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource),
		typeof(IEnumerable), typeof(ItemsControlViewBase), null, BindingMode.TwoWay, propertyChanged: OnPropertyItemsSourceChanged);

	/// <summary>
	/// Holds the source that was subscribed, so that same instance is unsubscribed even after
	/// ItemsSource has changed.
	/// </summary>
	private INotifyCollectionChanged _observableItemsSource;

	public IEnumerable ItemsSource
	{
		get => (IEnumerable)GetValue(ItemsSourceProperty);
		set => SetValue(ItemsSourceProperty, value);
	}

	public ICommand ItemTapped
	{
		get => (ICommand)GetValue(ItemTappedProperty);
		set => SetValue(ItemTappedProperty, value);
	}

	public DataTemplate ItemTemplate
	{
		get => (DataTemplate)GetValue(ItemTemplateProperty);
		set => SetValue(ItemTemplateProperty, value);
	}

	/// <summary>
	/// Null until Content is a compatibility Layout, which ResetList or RearrangeLayout sets up.
	/// </summary>
	public IList<View> Items => (Content as Microsoft.Maui.Controls.Compatibility.Layout<View>)?.Children;

	protected LayoutOptions ItemsHorizontalOptions { get; set; }

	protected LayoutOptions ItemsVerticalOptions { get; set; }

	public bool IsDestroyed { get; private set; }

	/// <summary>
	/// While true, ResetList leaves the current views untouched, whether the source, the template
	/// or a Reset event triggered it.
	/// </summary>
	public bool PreventRefresh { get; set; }

	/// <summary>
	/// Forces the next ResetList to build a fresh layout; ResetList clears the flag after one use.
	/// </summary>
	public bool RecreateLayout { get; set; }

	/// <summary>
	/// Position i here matches child i of the layout. It matches source index i only while every
	/// item has produced a view, and removal and insertion by index rely on that.
	/// </summary>
	protected readonly List<KeyValuePair<object, View>> _itemViews = [];


	public event EventHandler ItemViewsChanged;

	#region life cycle

	protected ItemsControlViewBase()
	{
		ItemsHorizontalOptions = LayoutOptions.FillAndExpand;
		ItemsVerticalOptions = LayoutOptions.FillAndExpand;
	}

	#endregion

	#region view methods

	protected abstract Microsoft.Maui.Controls.Compatibility.Layout<View> CreateLayout();

	/// <summary>
	/// A DataTemplateSelector picks a template per item, with no container passed. Content may be a
	/// View or a ViewCell, whose View is used; anything else throws. Returns null when no template
	/// is available, and callers then skip the item.
	/// </summary>
	protected virtual View ConstructView(object viewModel)
	{
		DataTemplate selectedTemplate = ItemTemplate;
		if (ItemTemplate is DataTemplateSelector selector)
		{
			selectedTemplate = selector.SelectTemplate(viewModel, null);
		}

		if (selectedTemplate != null)
		{
			object content;
			try
			{
				content = selectedTemplate.CreateContent();
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
				throw;
			}

			if (content is not View && content is not ViewCell)
			{
				throw new Exception("Invalid visual object content");
			}

			View view = content is View ? content as View : ((ViewCell)content).View;
			view.BindingContext = viewModel;
			view.HorizontalOptions = ItemsHorizontalOptions;
			view.VerticalOptions = ItemsVerticalOptions;
			// The tap command receives the item itself as its parameter.
			if (ItemTapped is ICommand command)
			{
				view.GestureRecognizers.Add(new TapGestureRecognizer
				{
					Command = command,
					CommandParameter = viewModel
				});
			}
			return view;
		}

		return null;
	}

	protected virtual void InsertItems(IList items, int index)
	{
		if (Content is Microsoft.Maui.Controls.Compatibility.Layout<View> layout)
		{
			foreach (object item in items)
			{
				View view = ConstructView(item);

				if (view != null)
				{
					// Each view goes in after the previous one, so a batch keeps the source order.
					layout.Children.Insert(index, view);
					_itemViews.Insert(index, new(item, view));
					index++;
				}
			}

			// Fires whenever the list is non-empty afterwards, even if this batch produced no
			// views.
			if (_itemViews.Any())
				ItemViewsChanged?.Invoke(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// Builds a new layout and moves the current views into it in list order, without recreating
	/// them or reapplying item options; used when the orientation changes.
	/// </summary>
	protected virtual void RearrangeLayout()
	{
		Microsoft.Maui.Controls.Compatibility.Layout<View> layout = CreateLayout();
		layout.MinimumHeightRequest = MinimumHeightRequest;
		layout.MinimumWidthRequest = MinimumWidthRequest;

		foreach (View view in _itemViews.Select(x => x.Value))
		{
			layout.Children.Add(view);
		}

		Content = layout;
	}

	protected virtual void RemoveItems(IList items, int index)
	{
		if (Content is Microsoft.Maui.Controls.Compatibility.Layout<View> layout)
		{
			foreach (object obj in items)
			{
				View view;
				// Every item of the batch is removed at the same index, because each removal
				// shifts the next view down: removing three items at index 1 takes position 1
				// three times. An index past the end of the list is skipped.
				if (_itemViews.Count > index && (view = _itemViews[index].Value) != null)
				{
					view.BindingContext = null;
					layout.Children.Remove(view);
					_itemViews.RemoveAt(index);
				}
			}
		}
	}

	protected virtual void ResetList()
	{
		// Returns early, leaving the existing views untouched, when there is nothing to build from
		// or refreshing is suppressed.
		if (ItemsSource == null || ItemTemplate == null || PreventRefresh)
		{
			return;
		}

		bool contentHasBeenMade = false;
		Microsoft.Maui.Controls.Compatibility.Layout<View> layout = Content as Microsoft.Maui.Controls.Compatibility.Layout<View>;

		foreach (View view in _itemViews.Select(x => x.Value))
		{
			view.BindingContext = null;
		}

		// The existing layout is emptied and reused unless none exists or RecreateLayout is set.
		layout?.Children?.Clear();
		_itemViews.Clear();

		if (layout == null || RecreateLayout)
		{
			layout = CreateLayout();
			layout.MinimumHeightRequest = MinimumHeightRequest;
			layout.MinimumWidthRequest = MinimumWidthRequest;
			RecreateLayout = false;
			contentHasBeenMade = true;
		}

		// Copies the source first, so the loop walks a snapshot and not the live collection.
		List<object> items = new(ItemsSource.OfType<object>());
		foreach (object item in items)
		{
			View view = ConstructView(item);

			if (view != null)
			{
				layout.Children.Add(view);
				_itemViews.Add(new(item, view));
			}
		}

		if (_itemViews.Any())
			ItemViewsChanged?.Invoke(this, EventArgs.Empty);

		// Content is assigned only after a new layout has been filled; a reused layout is already
		// the content.
		if (contentHasBeenMade)
		{
			Content = layout;
		}
	}

	#endregion

	#region observable collection subscription

	private void SubscribeObservableItemsSource()
	{
		if (_observableItemsSource != null)
		{
			_observableItemsSource.CollectionChanged += OnItemsSourceCollectionChanged;
		}
	}

	private void UnsubscribeObservableItemsSource()
	{
		if (_observableItemsSource != null)
		{
			_observableItemsSource.CollectionChanged -= OnItemsSourceCollectionChanged;
		}
	}

	#endregion

	#region change properties handling

	private static void OnPropertyItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
	{
		if (bindable is ItemsControlViewBase control)
		{
			control.OnItemsSourceChanged();
		}
	}

	private void OnItemsSourceChanged()
	{
		// The stored old source is unsubscribed before it is replaced. Subscribing comes after the
		// reset, so events start arriving only once the views match the new source.
		UnsubscribeObservableItemsSource();
		_observableItemsSource = ItemsSource as INotifyCollectionChanged;
		ResetList();
		SubscribeObservableItemsSource();
	}

	private static void OnPropertyItemTappedChanged(BindableObject bindable, object oldvalue, object newvalue)
	{
		if (bindable is not ItemsControlViewBase control)
			return;
		// Existing item views get the tap recognizer here; views created later get it when
		// constructed, and an already matching recognizer is not added twice.
		if (newvalue is ICommand command && control.Items != null)
		{
			foreach (View c in control.Items)
			{
				IGestureRecognizer recognizer =
					c.GestureRecognizers.FirstOrDefault(i => i is TapGestureRecognizer r && r.Command == command);
				if (recognizer == null)
				{
					c.GestureRecognizers.Add(new TapGestureRecognizer
					{
						Command = command,
						CommandParameter = c.BindingContext
					});
				}
			}
		}
	}

	private static void OnPropertyItemTemplateChanged(BindableObject bindable, object oldValue, object newValue)
	{
		if (bindable is ItemsControlViewBase control)
		{
			control.ResetList();
		}
	}

	protected static void OnPropertyLayoutChanged(BindableObject bindable, object oldValue, object newValue)
	{
		if (bindable is ItemsControlViewBase control)
		{
			control.OnLayoutChanged();
		}
	}

	#endregion

	#region items source changed handlers

	private void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
	{
		switch (e.Action)
		{
			// Add, Remove, Replace and Move all become a removal at OldStartingIndex followed by
			// an insertion at NewStartingIndex. Example: moving one item from 0 to 2 discards its
			// view at 0 and builds a new one at 2.
			case NotifyCollectionChangedAction.Add:
			case NotifyCollectionChangedAction.Remove:
			case NotifyCollectionChangedAction.Replace:
			case NotifyCollectionChangedAction.Move:
				if (e.OldItems?.Count > 0) RemoveItems(e.OldItems, e.OldStartingIndex);
				if (e.NewItems?.Count > 0) InsertItems(e.NewItems, e.NewStartingIndex);
				break;

			case NotifyCollectionChangedAction.Reset:
				// Reset rebuilds every view from the current source.
				ResetList();
				break;
		}
	}

	protected void OnLayoutChanged()
	{
		RearrangeLayout();
	}

	#endregion

	#region IDisposable

	~ItemsControlViewBase()
	{
		Destroy();
	}

	/// <summary>
	/// Repeat calls do no harm: after the first call the stored source is null and the list is
	/// empty. IsDestroyed is set even if unsubscribing throws.
	/// </summary>
	public void Destroy()
	{
		try
		{
			UnsubscribeObservableItemsSource();
			_observableItemsSource = null;
			_itemViews?.Clear();
		}
		finally
		{
			IsDestroyed = true;
		}
	}

	#endregion
}
