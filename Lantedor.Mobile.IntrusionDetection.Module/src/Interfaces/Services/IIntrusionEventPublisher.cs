/*
 * Publishes a UI update event carrying state data for one entity id.
 */
using Lantedor.Workspace.Events;
using System;

namespace Lantedor.Mobile.IntrusionDetection.Interfaces.Services
{
    public interface IIntrusionEventPublisher
    {
        void PublishEntityUiUpdateEvent(Guid entityId, IStateUiData data);
    }
}
