namespace Lantedor.FeedbackLoop
{
    /// <summary>
    /// Marks a state of a feedback loop. States are reduced from events and select the feedbacks
    /// that run when they are entered.
    /// </summary>
    public interface IState
    {
    }
}
