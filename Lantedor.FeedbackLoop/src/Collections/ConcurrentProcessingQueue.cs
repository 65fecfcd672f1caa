/*
 * Runs a caller-supplied handler for each enqueued item on a TPL Dataflow ActionBlock, either one
 * item at a time or with unbounded parallelism. Enqueue only posts the item, and the handler runs
 * later on pool threads. Handler exceptions are caught and traced for each item.
 */
namespace Lantedor.FeedbackLoop.Collections
{
    using System;
    using System.Diagnostics;
    using System.Threading.Tasks;
    using System.Threading.Tasks.Dataflow;

    internal class ConcurrentProcessingQueue<T> : IConcurrentProcessingQueue<T>
    {
        private readonly ActionBlock<T> _actionBlock;

        public ConcurrentProcessingQueue(Func<T, Task> processingLogic, bool parallelProcessing)
        {
            var executionDataflowBlockOptions = new ExecutionDataflowBlockOptions
            {
                EnsureOrdered = !parallelProcessing,
                MaxDegreeOfParallelism = parallelProcessing ? DataflowBlockOptions.Unbounded : 1,
            };
            // Catching inside the delegate keeps one failing item from faulting the block, which
            // would otherwise stop the block from processing any later items.
            _actionBlock = new ActionBlock<T>(async queueItem =>
            {
                try
                {
                    await processingLogic(queueItem);
                }
                catch (Exception exception)
                {
                    Trace.TraceError("Processing of a queued item failed: {0}", exception);
                }
            }, executionDataflowBlockOptions);
        }

        /// <summary>
        /// Wraps a synchronous handler as an already completed task so both overloads share the
        /// same block setup.
        /// </summary>
        public ConcurrentProcessingQueue(Action<T> processingLogic, bool parallelProcessing)
            : this(queueItem =>
            {
                processingLogic(queueItem);
                return Task.CompletedTask;
            }, parallelProcessing)
        {

        }

        public void Enqueue(T item)
        {
            _actionBlock.Post(item);
        }
    }
}
