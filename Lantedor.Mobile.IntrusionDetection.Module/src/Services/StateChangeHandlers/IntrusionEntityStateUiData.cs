/*
 * Base class for UI data for one entity kind, which records which properties changed and applies
 * them to map views. Subclasses implement ApplyToAffectedView and call PropertyDidChange to skip
 * properties that did not change. Passing the AllPropertiesChanged instance as the change set
 * marks an initial state, in which every property counts as changed. The nested Factory picks the
 * subclass from the entity's interfaces.
 */
using Lantedor.Mobile.IntrusionDetection.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.Events;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Mobile.IntrusionDetection.Services.StateChangeHandlers
{
    public abstract class IntrusionEntityStateUiData : IStateUiData
    {
        /// <summary>
        /// A sentinel recognized by reference, not by contents. It is an empty set, so adding to it
        /// would change every check that counts its items.
        /// </summary>
        public static ISet<string> AllPropertiesChanged { get; private set; }
            = new HashSet<string>();

        protected readonly IIntrusionEntityMapObjectViewUpdater _viewUpdater;
        protected readonly IEntity _entity;
        readonly ISet<string> _propertyChanges;

        protected abstract void ApplyToAffectedView(IMapObjectView view);

        /// <summary>
        /// Only this exact instance counts; a different empty set is not treated as the initial
        /// state.
        /// </summary>
        protected bool IsInitialState() =>
            _propertyChanges == AllPropertiesChanged;

        public IntrusionEntityStateUiData(
           IIntrusionEntityMapObjectViewUpdater viewUpdater,
           IEntity entity,
           ISet<string> propertyChanges)
        {
            _viewUpdater = viewUpdater;
            _entity = entity;
            _propertyChanges = propertyChanges;
        }

        /// <summary>
        /// Each view gets the same per-view logic. The views come from the caller and are not
        /// filtered here.
        /// </summary>
        public void ApplyToAffectedViews(IEnumerable<IMapObjectView> views)
        {
            foreach (var view in views)
            {
                ApplyToAffectedView(view);
            }
        }

        /// <summary>
        /// For example, with changes {"InputState"}, "InputState" gives true and "AlarmState" gives
        /// false; with the sentinel, both give true.
        /// </summary>
        protected bool PropertyDidChange(string property)
        {
            return IsInitialState() || _propertyChanges.Contains(property);
        }

        public class Factory
        {
            private readonly IIntrusionEntityMapObjectViewUpdater _viewUpdater;

            public Factory(IIntrusionEntityMapObjectViewUpdater viewUpdater)
            {
                _viewUpdater = viewUpdater;
            }

            public IntrusionEntityStateUiData Create(IEntity entity, ISet<string> propertyChanges)
            {
                // The order matters when an entity implements several interfaces: output device
                // wins over input device, and input device wins over area.
                if (entity is IOutputDeviceEntity) return new IntrusionOutputDeviceEntityUIData(_viewUpdater, entity, propertyChanges);
                if (entity is IIntrusionInputDeviceEntity) return new IntrusionInputDeviceEntityUIData(_viewUpdater, entity, propertyChanges);
                if (entity is IIntrusionAreaEntity) return new IntrusionAreaEntityUIData(_viewUpdater, entity, propertyChanges);

                throw new InvalidOperationException(
                    $"Unable to create entity state ui data for entity of type {entity.GetType()}");
            }
        }
    }
}
