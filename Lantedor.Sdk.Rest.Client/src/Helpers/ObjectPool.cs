/*
 * Keeps a thread-safe bag of reusable T instances; items return to it only through PutObject, and
 * Count reports how many are waiting in the bag.
 */
using System;
using System.Collections.Concurrent;

namespace Lantedor.Sdk.Rest.Client.Helpers;

public class ObjectPool<T>: IObjectPool
{
    private ConcurrentBag<T> _objects;
    private Func<T> _objectGenerator;

    public ObjectPool(Func<T> objectGenerator)
    {
        if (objectGenerator == null) throw new ArgumentNullException(nameof(objectGenerator));
        _objects = new ConcurrentBag<T>();
        _objectGenerator = objectGenerator;
    }

    public virtual T GetObject()
    {
        // When the bag is empty, a fresh item comes from the generator.
        if (_objects.TryTake(out T item)) return item;
        return _objectGenerator();
    }

    public virtual void PutObject(T item)
    {
        _objects.Add(item);
    }

    public int Count
    {
        get
        {
            return _objects.Count;
        }
    }
}
