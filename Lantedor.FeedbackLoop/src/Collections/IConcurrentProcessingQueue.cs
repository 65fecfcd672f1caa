/*
 * Contract for handing items to a queue that processes them; only adding items is exposed.
 */
namespace Lantedor.FeedbackLoop.Collections
{
    internal interface IConcurrentProcessingQueue<T>
    {
        void Enqueue(T item);
    }
}
