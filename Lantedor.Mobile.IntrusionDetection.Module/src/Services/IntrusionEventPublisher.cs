/*
 * Wraps the entity id and its state UI data in an EntityStateUiPayload and publishes it on the
 * aggregator's StateUiUpdateEvent. Because of the null-conditional calls, nothing is published
 * when the aggregator or the event is null.
 */
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.IntrusionDetection.Interfaces.Services;
using Lantedor.Workspace.Events;
using System;

namespace Lantedor.Mobile.IntrusionDetection.Services
{
    internal class IntrusionEventPublisher : IIntrusionEventPublisher
    {
        private readonly IEventAggregator _eventAggregator;

        public IntrusionEventPublisher(
            IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        public void PublishEntityUiUpdateEvent(Guid entityId, IStateUiData data)
        {
            _eventAggregator?.GetEvent<StateUiUpdateEvent>()?.Publish(
                new EntityStateUiPayload(entityId, data), false);
        }
    }
}
