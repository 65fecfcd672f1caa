/*
 * A unit of work run with an execution context that may produce an event or null.
 */
namespace Lantedor.FeedbackLoop
{
    using System.Threading.Tasks;

    public interface IFeedback
    {
        FeedbackFlags Flags { get; }

        Task<IEvent?> ExecuteAsync(ExecutionContext executionContext);
    }
}
