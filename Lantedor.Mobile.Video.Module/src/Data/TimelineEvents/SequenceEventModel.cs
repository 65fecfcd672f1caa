/*
 * Timeline model for a sequence event, keeping the base's white color and time range at display
 * priority 1.
 */
using Lantedor.Media.Gateway.Client.Interfaces;

namespace Lantedor.Mobile.Video.Data.TimelineEvents
{
    public class SequenceEventModel : TimelineEventModelBase
    {
        public override int DisplayPriority => 1;

        public SequenceEventModel(ISequenceEvent sequenceEvent)
            : base(sequenceEvent)
        {
        }
    }
}
