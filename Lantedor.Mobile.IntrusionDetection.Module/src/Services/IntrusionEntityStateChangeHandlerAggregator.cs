/*
 * Routes state changes for intrusion areas, input devices and output devices to one shared
 * handler. The constructor builds the UI data factory from the view updater and registers the same
 * handler instance under each of the three entity filters. This way, the base class reaches it for
 * any of these kinds. The explicit interface method only forwards to the base OnStateChange.
 */
using Lantedor.Mobile.IntrusionDetection.Interfaces.Services;
using Lantedor.Mobile.IntrusionDetection.Services.StateChangeHandlers;
using Lantedor.Workspace.EntitySynchronization.Criteria;
using Lantedor.Workspace.EntitySynchronization.StateChange;

namespace Lantedor.Mobile.IntrusionDetection.Services
{
    internal class IntrusionEntityStateChangeHandlerAggregator : EntityStateChangeHandlerAggregator, IIntrusionEntityStateChangeHandlerAggregator
    {
        private readonly IIntrusionEntityMapObjectViewUpdater _viewUpdater;
        private readonly IntrusionEntityStateUiData.Factory _stateUiDataFactory;

        public IntrusionEntityStateChangeHandlerAggregator(
            IIntrusionEventPublisher eventPublisher, 
            IIntrusionEntityFilter intrusionEntityFilter,
            IIntrusionEntityMapObjectViewUpdater viewUpdater) 
        {
            _viewUpdater = viewUpdater;
            _stateUiDataFactory = new IntrusionEntityStateUiData.Factory(viewUpdater);

            // A single handler serves all three kinds; the differences between kinds are resolved
            // later by the factory's type checks.
            var intrusionSynchandler = new IntrusionEntityStateChangeHandler(eventPublisher, _stateUiDataFactory);
            Register(intrusionEntityFilter.IntrusionAreaEntityFilter, intrusionSynchandler);
            Register(intrusionEntityFilter.IntrusionOutputDeviceEntityFilter, intrusionSynchandler);
            Register(intrusionEntityFilter.IntrusionInputDeviceEntityFilter, intrusionSynchandler);
        }

        /// <summary>
        /// The explicit implementation exposes the base dispatch through the module's interface.
        /// </summary>
        void IIntrusionEntityStateChangeHandlerAggregator.OnStateChange(object sender, MeaningfulEntityStateChangeEventArgs eventArgs)
            => base.OnStateChange(sender, eventArgs);
    }
}
