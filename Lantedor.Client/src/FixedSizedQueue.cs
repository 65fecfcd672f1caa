using System.Collections.Concurrent;

namespace Lantedor.Client;

/// <summary>
/// Queue with a maximum allocatable capacity 
/// </summary>
/// <typeparam name="T">Type of the queued items.</typeparam>
public class FixedSizedQueue<T> : ConcurrentQueue<T>
{
    /// <summary>
    /// Maximum size of the fixed size queue.
    /// </summary>
    public int Size { get; private set;}
    /// <summary>
    /// Guards only the trimming loop; the base Enqueue call runs outside it, so between adding and
    /// trimming the count can briefly exceed Size.
    /// </summary>
    private readonly object _syncObject = new();

    /// <summary>
    /// Instantiate a new queue of a fixed maximum size.
    /// </summary>
    /// <param name="size">The maximum number of items kept in the queue.</param>
    public FixedSizedQueue(int size)
    {
        Size = size;
    }

    /// <inheritdoc/>
    public new void Enqueue(T obj)
    {
        base.Enqueue(obj);
        lock (_syncObject)
        {
            // Drops the oldest items until at most Size remain, so a Size of 0 or less leaves the
            // queue empty after every Enqueue.
            while (Count > Size)
            { 
                T outObj; 
                TryDequeue(out outObj); 
            }
        }
    }
}
