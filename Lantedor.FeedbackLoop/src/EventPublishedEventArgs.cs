/*
 * Pairs a published event with the execution context it was published under.
 */
using System.Runtime.CompilerServices;

namespace Lantedor.FeedbackLoop
{
    internal record EventPublishedEventArgs(IEvent PublishedEvent, ExecutionContext ExecutionContext);
}
