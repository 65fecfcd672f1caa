/*
 * Internal contract exposing one entity criteria each for areas, input devices and output devices.
 * Filter yields a flat sequence, while FilterAndGroup puts entities into lists keyed by criteria.
 */
using System.Collections.Generic;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.EntitySynchronization.Criteria;

namespace Lantedor.Mobile.IntrusionDetection.Interfaces.Services
{
    internal interface IIntrusionEntityFilter
    {
        EntityCriteria IntrusionAreaEntityFilter { get; }

        EntityCriteria IntrusionInputDeviceEntityFilter { get; }

        EntityCriteria IntrusionOutputDeviceEntityFilter { get; }

        IDictionary<EntityCriteria, IList<IEntity>> FilterAndGroup(IEnumerable<IEntity> entities);

        IEnumerable<IEntity> Filter(IEnumerable<IEntity> entities);
    }
}
