using Lantedor.Media.Gateway.Client.Interfaces;

namespace Lantedor.Media.Gateway.Client.Common
{
    /// <summary>
    /// Represents a timeline sequence event.
    /// </summary>
    public class SequenceEvent : TimelineEvent, ISequenceEvent
    {
        /// <summary>
        /// Initializes a new instance of the timeline sequence event.
        /// </summary>
        /// <param name="range">The timestamps of the start and end boundaries.</param>
        public SequenceEvent(IDateTimeRange range)
            : base(range, SignalREvent.TimelineEventKind.RecordingSequence)
        {
        }

        /// <summary>
        /// Merges a timeline event with this timeline event.
        /// </summary>
        /// <param name="source">The event to merge.</param>
        public void Merge(SequenceEvent source)
        {
            // Replaces the range with the source's range instead of joining the two, so the source
            // boundaries win.
            Range = source.Range;
        }

        /// <summary>
        /// Displays a string representation of this timeline event, mainly useful for debugging purposes.
        /// </summary>
        /// <returns>A string representation of this timeline event.</returns>
        public override string ToString()
        {
            // The two flags are passed straight to the range's own formatting.
            return "Sequence " + Range.ToString(true, false);
        }
        
        /// <inheritdoc/>
        public bool Equals(ISequenceEvent other)
        {
            // Sequence events have no data of their own, so base equality decides.
            return base.Equals(other);
        }
    }
}
