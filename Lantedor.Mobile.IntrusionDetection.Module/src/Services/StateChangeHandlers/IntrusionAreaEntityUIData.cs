/*
 * Applies an intrusion area's state to its map views. When the alarm state or the arming state
 * changed, or on the initial state, the tint comes from the alarm state unless that state is
 * Normal. When it is Normal, the tint comes from the arming state. For example, with AlarmState
 * "Normal" the color is looked up through ArmingStateId.
 */
using Lantedor.Mobile.IntrusionDetection.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.RestWrappers.Enumerations;

namespace Lantedor.Mobile.IntrusionDetection.Services.StateChangeHandlers
{
    public class IntrusionAreaEntityUIData : IntrusionEntityStateUiData
    {
        /// <summary>
        /// The cast is evaluated on each access and gives null if the entity is not an area.
        /// </summary>
        private IIntrusionAreaEntity _area 
            => _entity as IIntrusionAreaEntity;

        public IntrusionAreaEntityUIData(
            IIntrusionEntityMapObjectViewUpdater viewUpdater,
            IEntity entity,
            ISet<string> propertyChanges) : base(viewUpdater, entity, propertyChanges)
        {
        }

        protected override void ApplyToAffectedView(IMapObjectView view)
        {
            // A change to either property rechecks both, because the chosen color depends on both
            // of them.
            if (PropertyDidChange(nameof(_area.AlarmState)) || PropertyDidChange(nameof(_area.ArmingState)))
            {
                if (_area.AlarmState != AlarmStateId.Normal.ToString())
                {
                    _viewUpdater.SetTintColorFromStateId<AlarmStateId>(view, _area.AlarmState);
                }
                else
                {
                    _viewUpdater.SetTintColorFromStateId<ArmingStateId>(view, _area.ArmingState);
                }
            }
        }
    }
}
