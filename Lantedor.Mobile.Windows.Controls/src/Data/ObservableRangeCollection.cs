using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Lantedor.Mobile.Windows.Controls.Data;

/// <summary>
/// Observable collection that can add, remove or replace many items with a single change
/// notification instead of one per item.
/// </summary>
public class ObservableRangeCollection<T> : ObservableCollection<T>
{
    public ObservableRangeCollection()
    {
    }

    public ObservableRangeCollection(IEnumerable<T> collection)
        : base(collection)
    {
    }

    /// <summary>
    /// Adds the items at the end. With <see cref="NotifyCollectionChangedAction.Add"/> listeners get
    /// one Add notification carrying the added items; with Reset they are told to read it all again.
    /// </summary>
    public void AddRange(IEnumerable<T> collection, NotifyCollectionChangedAction notificationMode = NotifyCollectionChangedAction.Add)
    {
        if (notificationMode != NotifyCollectionChangedAction.Add && notificationMode != NotifyCollectionChangedAction.Reset)
        {
            throw new ArgumentException("Mode must be either Add or Reset for AddRange.", nameof(notificationMode));
        }

        ArgumentNullException.ThrowIfNull(collection);
        CheckReentrancy();

        var startIndex = Count;
        var itemsAdded = new List<T>();
        foreach (var item in collection)
        {
            Items.Add(item);
            itemsAdded.Add(item);
        }

        if (itemsAdded.Count == 0)
        {
            return;
        }

        if (notificationMode == NotifyCollectionChangedAction.Reset)
        {
            RaiseReset();
            return;
        }

        OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
        OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
        OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, itemsAdded, startIndex));
    }

    /// <summary>
    /// Inserts the items at <paramref name="index"/>, in their order. With
    /// <see cref="NotifyCollectionChangedAction.Add"/> listeners get one Add notification carrying
    /// the inserted items at that index; with Reset they are told to read it all again.
    /// </summary>
    public void InsertRange(int index, IEnumerable<T> collection, NotifyCollectionChangedAction notificationMode = NotifyCollectionChangedAction.Add)
    {
        if (notificationMode != NotifyCollectionChangedAction.Add && notificationMode != NotifyCollectionChangedAction.Reset)
        {
            throw new ArgumentException("Mode must be either Add or Reset for InsertRange.", nameof(notificationMode));
        }

        ArgumentNullException.ThrowIfNull(collection);
        CheckReentrancy();

        var itemsInserted = collection.ToList();
        if (itemsInserted.Count == 0)
        {
            return;
        }

        for (var i = 0; i < itemsInserted.Count; i++)
        {
            Items.Insert(index + i, itemsInserted[i]);
        }

        if (notificationMode == NotifyCollectionChangedAction.Reset)
        {
            RaiseReset();
            return;
        }

        OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
        OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
        OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, itemsInserted, index));
    }

    /// <summary>
    /// Removes the first occurrence of each item. Listeners are told with a single Reset, or with
    /// one Remove notification when <see cref="NotifyCollectionChangedAction.Remove"/> is asked for.
    /// </summary>
    public void RemoveRange(IEnumerable<T> collection, NotifyCollectionChangedAction notificationMode = NotifyCollectionChangedAction.Reset)
    {
        if (notificationMode != NotifyCollectionChangedAction.Remove && notificationMode != NotifyCollectionChangedAction.Reset)
        {
            throw new ArgumentException("Mode must be either Remove or Reset for RemoveRange.", nameof(notificationMode));
        }

        ArgumentNullException.ThrowIfNull(collection);
        CheckReentrancy();

        var itemsRemoved = new List<T>();
        foreach (var item in collection.ToList())
        {
            if (Items.Remove(item))
            {
                itemsRemoved.Add(item);
            }
        }

        if (itemsRemoved.Count == 0)
        {
            return;
        }

        if (notificationMode == NotifyCollectionChangedAction.Reset)
        {
            RaiseReset();
            return;
        }

        OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
        OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
        OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, itemsRemoved));
    }

    /// <summary>
    /// Clears the collection and adds the one item.
    /// </summary>
    public void Replace(T item) => ReplaceRange(new[] { item });

    /// <summary>
    /// Clears the collection and adds the items, telling listeners once with a Reset.
    /// </summary>
    public void ReplaceRange(IEnumerable<T> collection)
    {
        ArgumentNullException.ThrowIfNull(collection);
        CheckReentrancy();

        // The source may be a query over this very collection, so it is read before clearing.
        var newItems = collection.ToList();
        Items.Clear();
        foreach (var item in newItems)
        {
            Items.Add(item);
        }

        RaiseReset();
    }

    private void RaiseReset()
    {
        OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
        OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
        OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }
}
