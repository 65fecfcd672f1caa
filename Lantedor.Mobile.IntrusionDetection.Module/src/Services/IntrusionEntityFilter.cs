/*
 * Declares three entity criteria for intrusion detection: intrusion areas, alarm panel input
 * devices and alarm panel output devices. It registers each criterion with the EntityFilter base
 * and exposes the base filtering and grouping through the intrusion filter interface.
 */
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.EntitySynchronization.Criteria;
using IIntrusionEntityFilter = Lantedor.Mobile.IntrusionDetection.Interfaces.Services.IIntrusionEntityFilter;

namespace Lantedor.Mobile.IntrusionDetection.Services;

internal class IntrusionEntityFilter : EntityFilter, IIntrusionEntityFilter
{
    public EntityCriteria IntrusionAreaEntityFilter { get; }
    public EntityCriteria IntrusionInputDeviceEntityFilter { get; }
    public EntityCriteria IntrusionOutputDeviceEntityFilter { get; }

    public IntrusionEntityFilter()
    {
        IntrusionAreaEntityFilter = new EntityCriteriaBuilder().WithPropertyValue("EntityType", "IntrusionAreas").Build();
        // Each criterion is registered right after it is built, so the base filter knows all three
        // before any filtering call.
        CanMatch(IntrusionAreaEntityFilter);

        // The input and output criteria share the EntityType value Devices and differ only in
        // their DeviceType value.
        IntrusionInputDeviceEntityFilter = new EntityCriteriaBuilder().WithPropertyValue("EntityType", "Devices").WithPropertyValue("DeviceType", "AlarmPanelInput").Build();
        CanMatch(IntrusionInputDeviceEntityFilter);

        IntrusionOutputDeviceEntityFilter = new EntityCriteriaBuilder().WithPropertyValue("EntityType", "Devices").WithPropertyValue("DeviceType", "AlarmPanelOutput").Build();
        CanMatch(IntrusionOutputDeviceEntityFilter);
    }

    /// <summary>
    /// Explicit interface implementations that forward unchanged to the base FilterAndGroup and
    /// Filter.
    /// </summary>
    IDictionary<EntityCriteria, IList<IEntity>> IIntrusionEntityFilter.FilterAndGroup(IEnumerable<IEntity> entities) => base.FilterAndGroup(entities);
    IEnumerable<IEntity> IIntrusionEntityFilter.Filter(IEnumerable<IEntity> entities) => base.Filter(entities);
}
