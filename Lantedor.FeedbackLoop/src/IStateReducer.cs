/*
 * Computes the state that follows from a current state and a published event.
 */
namespace Lantedor.FeedbackLoop
{
    public interface IStateReducer
    {
        IState Reduce(IState currentState, IEvent publishedEvent);
    }
}
