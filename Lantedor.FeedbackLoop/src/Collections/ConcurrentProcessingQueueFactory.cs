/*
 * Creates ConcurrentProcessingQueue instances behind IConcurrentProcessingQueue. Each Create
 * overload forwards to the constructor taking the same handler type, so every call returns a new,
 * independent queue.
 */
namespace Lantedor.FeedbackLoop.Collections
{
    using System;
    using System.Threading.Tasks;

    internal class ConcurrentProcessingQueueFactory : IConcurrentProcessingQueueFactory
    {
        public IConcurrentProcessingQueue<T> Create<T>(Action<T> processingLogic, bool parallelProcessing)
            => new ConcurrentProcessingQueue<T>(processingLogic, parallelProcessing);

        public IConcurrentProcessingQueue<T> Create<T>(Func<T, Task> processingLogic, bool parallelProcessing)
            => new ConcurrentProcessingQueue<T>(processingLogic, parallelProcessing);
    }
}
