/*
 * Watches intrusion entities for meaningful state changes and passes wrapped entities to
 * listeners. The constructor gives the base class criteria that list the state properties whose
 * changes count. It also registers field masks on the entity cache for the device and area entity
 * types. ListenToAsync splits the entities into groups by filter and subscribes each group with
 * its own flag mask. NotifyListeners wraps both the new and the old state through
 * IIntrusionEntityWrapper before the base dispatch runs.
 */
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.IntrusionDetection.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace.EntitySynchronization.Criteria;
using Lantedor.Workspace.EntitySynchronization.StateChange;

namespace Lantedor.Mobile.IntrusionDetection.Services
{
    internal class IntrusionEntityStateChangeNotifier : EntityStateChangeNotifier, IIntrusionEntityStateChangeNotifier
    {
        private readonly IIntrusionEntityWrapper _intrusionEntityWrapper;
        private readonly IIntrusionEntityFilter _intrusionEntityFilter;

        /// <summary>
        /// Bit masks passed to the base ListenToAsync along with each entity group. Input devices
        /// set two bits, while areas and output devices set the same single bit.
        /// </summary>
        internal const uint IntrusionInputDeviceValidFlags =
            (1 << 10) |
            (1 << 23);

        internal const uint IntrusionOutputDeviceValidFlags = 
            (1 << 10);

        internal const uint IntrusionAreaValidFlags =
            (1 << 10);

        public IntrusionEntityStateChangeNotifier(
            IWorkspaceSecurityCenterClient scClient,
            IIntrusionEntityWrapper intrusionEntityWrapper,
            IIntrusionEntityFilter intrusionEntityFilter) : 
            base(scClient, CreateMeaningfulChangeCriteria())
        {
            _intrusionEntityWrapper = intrusionEntityWrapper;
            _intrusionEntityFilter = intrusionEntityFilter;

            // Registers, under each entity type key, the field names the cache keeps for that
            // type. Areas list only alarm and arming state.
            _entityCache.AddEntityTypeMask("Devices", new FieldList(
                "DeviceType",
                "AlarmState",
                "BypassedState",
                "InputType",
                "InputState",
                "OutputState"
                ));

            _entityCache.AddEntityTypeMask("IntrusionAreas", new FieldList(
                "AlarmState",
                "ArmingState"
                ));
        }

        /// <summary>
        /// Both states are wrapped so listeners get the same kind of object for old and new. If an
        /// entity falls into none of the three groups, Wrap returns null.
        /// </summary>
        protected override async Task NotifyListeners(IEntity newState, IEntity oldState)
        {
            var wrappedNewState = _intrusionEntityWrapper.Wrap(newState);
            var wrappedOldState = _intrusionEntityWrapper.Wrap(oldState);
            await base.NotifyListeners(wrappedNewState, wrappedOldState);
        }

        /// <summary>
        /// Lists the properties whose changes count as meaningful state changes for the base
        /// notifier.
        /// </summary>
        private static EntityStateChangeCriteria CreateMeaningfulChangeCriteria()
        {
            var criteria = new EntityCriteriaBuilder()
                .WithProperty("AlarmState")
                .WithProperty("ArmingState")
                .WithProperty("AlarmState")
                .WithProperty("BypassedState")
                .WithProperty("InputState")
                .WithProperty("OutputState")
                .Build();

            return new EntityStateChangeCriteria(criteria);
        }
        public async Task ListenToAsync(IEnumerable<IEntity> entities)
        {
            // The groups are subscribed one after another, in this order: areas, input devices,
            // output devices.
            var groups = _intrusionEntityFilter.FilterAndGroup(entities);

            var intrusionAreaEntities = groups[_intrusionEntityFilter.IntrusionAreaEntityFilter];
            await ListenToAsync(intrusionAreaEntities, IntrusionAreaValidFlags);

            var intrusionInputEntities = groups[_intrusionEntityFilter.IntrusionInputDeviceEntityFilter];
            await ListenToAsync(intrusionInputEntities, IntrusionInputDeviceValidFlags);

            var intrusionOutputEntities = groups[_intrusionEntityFilter.IntrusionOutputDeviceEntityFilter];
            await ListenToAsync(intrusionOutputEntities, IntrusionOutputDeviceValidFlags);
        }
    }
}
