/*
 * Wraps a private Dictionary and reports each change after it is made: PropertyChanged for Count
 * and "Item[]", then CollectionChanged carrying the affected KeyValuePair. Every write path, the
 * indexer and both Add and Remove overloads, goes through the wrapped dictionary first, so
 * handlers see the new contents. A call that throws raises no event, and neither does a Remove or
 * Clear that finds nothing to act on.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Lantedor.Sdk.Rest.Client.Helpers
{
    /// <summary>
    /// A dictionary that tells observers about every change: an added pair raises Add, a removed
    /// pair Remove, a value replaced through the indexer Replace, and Clear raises Reset. The
    /// items carried by the notifications are the <see cref="KeyValuePair{TKey, TValue}"/> pairs.
    /// </summary>
    public class ObservableDictionary<TKey, TValue> : IDictionary<TKey, TValue>, IReadOnlyDictionary<TKey, TValue>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        private readonly Dictionary<TKey, TValue> _items = new Dictionary<TKey, TValue>();

        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        public TValue this[TKey key]
        {
            get => _items[key];
            set
            {
                // An existing key is replaced in place and Count is unchanged, so only "Item[]" is
                // raised before Replace with the new and old pairs, even when the value is equal;
                // a missing key goes through Add, e.g. d["a"] = 1 on an empty dictionary raises
                // Add.
                if (_items.TryGetValue(key, out TValue old))
                {
                    _items[key] = value;
                    OnPropertyChanged("Item[]");
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace,
                        new KeyValuePair<TKey, TValue>(key, value), new KeyValuePair<TKey, TValue>(key, old)));
                }
                else
                {
                    Add(key, value);
                }
            }
        }

        public ICollection<TKey> Keys => _items.Keys;
        public ICollection<TValue> Values => _items.Values;
        IEnumerable<TKey> IReadOnlyDictionary<TKey, TValue>.Keys => _items.Keys;
        IEnumerable<TValue> IReadOnlyDictionary<TKey, TValue>.Values => _items.Values;
        public int Count => _items.Count;
        public bool IsReadOnly => false;

        public void Add(TKey key, TValue value)
        {
            // Dictionary.Add throws on a duplicate or null key before any event is raised, so
            // observers never hear of a failed add.
            _items.Add(key, value);
            OnCountChanged();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new KeyValuePair<TKey, TValue>(key, value)));
        }

        public void Add(KeyValuePair<TKey, TValue> item) => Add(item.Key, item.Value);

        public bool Remove(TKey key)
        {
            // The old value is read first because the Remove notification must carry the pair that
            // left; a missing key returns false with no event.
            if (!_items.TryGetValue(key, out TValue old))
            {
                return false;
            }

            _items.Remove(key);
            OnCountChanged();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, new KeyValuePair<TKey, TValue>(key, old)));
            return true;
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            // Key and value must both match under Dictionary's pair Contains: with {a:1}, removing
            // (a,2) returns false and keeps the entry.
            return Contains(item) && Remove(item.Key);
        }

        public void Clear()
        {
            // An empty dictionary raises nothing; otherwise a single Reset is raised, which
            // carries no items, so observers must re-read the whole collection.
            if (_items.Count == 0)
            {
                return;
            }

            _items.Clear();
            OnCountChanged();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public bool ContainsKey(TKey key) => _items.ContainsKey(key);
        public bool TryGetValue(TKey key, out TValue value) => _items.TryGetValue(key, out value);
        public bool Contains(KeyValuePair<TKey, TValue> item) => ((ICollection<KeyValuePair<TKey, TValue>>)_items).Contains(item);
        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) => ((ICollection<KeyValuePair<TKey, TValue>>)_items).CopyTo(array, arrayIndex);
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();

        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            CollectionChanged?.Invoke(this, e);
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void OnCountChanged()
        {
            OnPropertyChanged(nameof(Count));
            // "Item[]" is the name bindings use for the indexer, so every add or remove also tells
            // them that indexed values may differ.
            OnPropertyChanged("Item[]");
        }
    }
}
