/*
 * Receives a state change for a single entity, turns it into UI data through the factory and
 * publishes that data keyed by the entity id. A null change set is ignored. An empty change set is
 * ignored unless it is the AllPropertiesChanged instance, which marks an initial state.
 */
using Lantedor.Mobile.IntrusionDetection.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.EntitySynchronization.StateChange;
using Lantedor.Workspace.Events;
using System.Collections.Generic;

namespace Lantedor.Mobile.IntrusionDetection.Services.StateChangeHandlers
{
    public class IntrusionEntityStateChangeHandler : IEntityStateChangeHandler
    {
        private readonly IIntrusionEventPublisher _eventPublisher;
        private readonly IntrusionEntityStateUiData.Factory _stateUiDataFactory;

        public IntrusionEntityStateChangeHandler(
            IIntrusionEventPublisher eventPublisher,
            IntrusionEntityStateUiData.Factory stateUiDataFactory)
        {
            _eventPublisher = eventPublisher;
            _stateUiDataFactory = stateUiDataFactory;
        }

        public void OnEntityStateChange(IEntity entity, ISet<string> propertyChanges)
        {
            if (AreValidPropertyChanges(propertyChanges))
            {
                // The factory throws InvalidOperationException for an entity that is not an output
                // device, input device or area, and that exception propagates out of this method.
                IntrusionEntityStateUiData intrusionEntityStateUiData = _stateUiDataFactory.Create(
                    entity,
                    propertyChanges);

                _eventPublisher.PublishEntityUiUpdateEvent(
                    entity.Id,
                    intrusionEntityStateUiData);
            }
        }

        private bool AreValidPropertyChanges(ISet<string> propertyChanges)
        {
            if (propertyChanges == null)
            {
                return false;
            }

            // This is a reference comparison. The shared empty sentinel passes even though its
            // Count is 0, while any other empty set is rejected.
            return propertyChanges == IntrusionEntityStateUiData.AllPropertiesChanged || propertyChanges.Count != 0;
        }
    }
}
