/*
 * Converts raw entities into intrusion wrapper types. The entities are first grouped by filter,
 * and each group gets its own wrapper type. An entity that is already of that wrapper type is
 * passed through unchanged, so wrapping twice does not nest. The result lists areas first, then
 * input devices, then output devices, whatever the input order was, and entities in no group are
 * left out.
 */
using Lantedor.Mobile.IntrusionDetection.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Model;
using Lantedor.Workspace.RestWrappers.Entities;
using Lantedor.Workspace.RestWrappers.Enumerations;

namespace Lantedor.Mobile.IntrusionDetection.Services
{
    class IntrusionEntityWrapper : IIntrusionEntityWrapper
    {
        private readonly IIntrusionEntityFilter _intrusionEntityFilter;

        public IntrusionEntityWrapper(IIntrusionEntityFilter intrusionEntityFilter)
        {
            _intrusionEntityFilter = intrusionEntityFilter;
        }

        public IEnumerable<IEntity> Wrap(IEnumerable<IEntity> entities)
        {
            var groups = _intrusionEntityFilter.FilterAndGroup(entities);
            var derivedEntities = new List<IEntity>();
            foreach (var entity in groups[_intrusionEntityFilter.IntrusionAreaEntityFilter])
            {
                // Areas are cast with as and have no construction fallback, unlike the two device
                // branches below.
                var derivedEntity = entity as IntrusionAreaEntityWrapper ?? new IntrusionAreaEntityWrapper(entity as IIntrusionAreaEntity);
                derivedEntities.Add(derivedEntity);
            }

            foreach (var entity in groups[_intrusionEntityFilter.IntrusionInputDeviceEntityFilter])
            {
                // An entity that does not already implement the input device interface is first
                // built into an IntrusionInputDeviceEntity and then wrapped.
                var derivedEntity = entity as IntrusionInputDeviceEntityWrapper ??
                    new IntrusionInputDeviceEntityWrapper(entity as IIntrusionInputDeviceEntity ?? new IntrusionInputDeviceEntity(entity));

                derivedEntities.Add(derivedEntity);
            }

            foreach (var entity in groups[_intrusionEntityFilter.IntrusionOutputDeviceEntityFilter])
            {
                var derivedEntity = entity as IntrusionOutputDeviceEntityWrapper ??
                   new IntrusionOutputDeviceEntityWrapper(entity as IOutputDeviceEntity ?? new OutputDeviceEntity(entity));
                derivedEntities.Add(derivedEntity);
            }

            return derivedEntities;
        }

        /// <summary>
        /// Returns null when no group claims the entity, because the list it takes the first item
        /// from is then empty.
        /// </summary>
        public IEntity Wrap(IEntity entity)
        {
            return Wrap(new[] { entity }).FirstOrDefault();
        }
    }
}
