namespace Lantedor.FeedbackLoop
{
    /// <summary>
    /// Marks an event published to a feedback loop, by a caller or returned by a feedback.
    /// </summary>
    public interface IEvent
    {
    }
}
