/*
 * Contract for creating processing queues from either a synchronous or a task-returning handler,
 * together with a parallel-processing flag.
 */
namespace Lantedor.FeedbackLoop.Collections
{
    using System;
    using System.Threading.Tasks;

    internal interface IConcurrentProcessingQueueFactory
    {
        IConcurrentProcessingQueue<T> Create<T>(Action<T> processingLogic, bool parallelProcessing);
        IConcurrentProcessingQueue<T> Create<T>(Func<T, Task> processingLogic, bool parallelProcessing);
    }
}
