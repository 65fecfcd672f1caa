/*
 * Sizes a CollectionView to fit its items by setting HeightRequest to RowSize times the item
 * count. The view's PropertyChanged is watched for ItemsSource replacement, which moves a
 * CollectionChanged handler onto the new source when it supports change notification, so later
 * adds and removes also resize the view. Only one source is observed at a time, and it is released
 * on detach.
 */
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Mobile.UI.Behaviors;

public sealed class CollectionViewAutoSizeBehavior : BehaviorBase<CollectionView>
{
    /// <summary>
    /// Height given to each item; for example 4 items at the default 50 yield a HeightRequest of
    /// 200.
    /// </summary>
    public int RowSize { get; set; } = 50;

    private INotifyCollectionChanged? _observedSource;

    protected override void OnAttachedTo(CollectionView bindable)
    {
        base.OnAttachedTo(bindable);

        bindable.PropertyChanged += OnListViewPropertyChanged;
    }

    protected override void OnDetachingFrom(CollectionView bindable)
    {
        bindable.PropertyChanged -= OnListViewPropertyChanged;
        if (_observedSource != null)
        {
            _observedSource.CollectionChanged -= OnItemsSourceCollectionChanged;
            _observedSource = null;
        }

        base.OnDetachingFrom(bindable);
    }

    private void OnListViewPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName?.Equals(nameof(CollectionView.ItemsSource)) ?? false)
        {
            if (_observedSource != null)
            {
                _observedSource.CollectionChanged -= OnItemsSourceCollectionChanged;
            }

            _observedSource = AssociatedObject.ItemsSource as INotifyCollectionChanged;
            if (_observedSource != null)
            {
                _observedSource.CollectionChanged += OnItemsSourceCollectionChanged;
            }
        }
        // Sources that are not IList, such as a plain IEnumerable, leave the height untouched
        // because no count is available, even though a notifying source is still observed.
        if ((e.PropertyName?.Equals(nameof(CollectionView.ItemsSource)) ?? false) &&
            AssociatedObject.ItemsSource is IList itemsSource)
        {
            AssociatedObject.HeightRequest = RowSize * itemsSource.Count;
        }
    }

    private void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        if (AssociatedObject?.ItemsSource is IList itemsSource)
        {
            AssociatedObject.HeightRequest = RowSize * itemsSource.Count;
        }
    }
}
