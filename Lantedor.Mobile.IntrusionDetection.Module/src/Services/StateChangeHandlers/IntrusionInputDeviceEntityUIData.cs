/*
 * Applies an intrusion input device's state to its map views through three independent checks. A
 * change to InputState sets the tint through InputStateId, a change to BypassedState sets the
 * bypass flag, and a change to AlarmState sets the halo. On the initial state, all three are
 * applied.
 */
using Lantedor.Mobile.IntrusionDetection.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.RestWrappers.Enumerations;
using System.Collections.Generic;

namespace Lantedor.Mobile.IntrusionDetection.Services.StateChangeHandlers
{
    public class IntrusionInputDeviceEntityUIData : IntrusionEntityStateUiData
    {
        private IIntrusionInputDeviceEntity _inputDevice
          => _entity as IIntrusionInputDeviceEntity;

        public IntrusionInputDeviceEntityUIData(
            IIntrusionEntityMapObjectViewUpdater viewUpdater,
            IEntity entity,
            ISet<string> propertyChanges) : base(viewUpdater, entity, propertyChanges)
        {
        }

        protected override void ApplyToAffectedView(IMapObjectView view)
        {
            // nameof gives the bare property name, for example "InputState", which is the string
            // looked up in the change set.
            if (PropertyDidChange(nameof(_inputDevice.InputState)))
            {
                _viewUpdater.SetTintColorFromStateId<InputStateId>(view, _inputDevice.InputState);
            }
            if (PropertyDidChange(nameof(_inputDevice.BypassedState)))
            {
                _viewUpdater.SetBypassFromBypassState(view, _inputDevice.BypassedState);
            }
            if (PropertyDidChange(nameof(_inputDevice.AlarmState)))
            {
                _viewUpdater.SetAlarmHaloFromAlarmState(view, _inputDevice.AlarmState);
            }
        }
    }
}
