/*
 * Reapplies an output device's map tint when a state-change notification reports that its
 * OutputState changed; the base class supplies the updater, the entity and the set of changed
 * property names.
 */
using Lantedor.Mobile.IntrusionDetection.Interfaces.Services;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.RestWrappers.Enumerations;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using System.Collections.Generic;

namespace Lantedor.Mobile.IntrusionDetection.Services.StateChangeHandlers;

/// <summary>
/// Handles updates to the visual representation of an <see cref="IOutputDeviceEntity"/> on the map.
/// </summary>
public class IntrusionOutputDeviceEntityUIData : IntrusionEntityStateUiData
{
    /// <summary>
    /// Null when the entity is not an IOutputDeviceEntity.
    /// </summary>
    private IOutputDeviceEntity _outputDevice => _entity as IOutputDeviceEntity;

    public IntrusionOutputDeviceEntityUIData(IIntrusionEntityMapObjectViewUpdater viewUpdater, IEntity entity
                                             , ISet<string> propertyChanges)
        : base(viewUpdater, entity, propertyChanges)
    {
    }

    protected override void ApplyToAffectedView(IMapObjectView view)
    {
        // Other changed properties leave the view untouched.
        if (PropertyDidChange(nameof(IOutputDeviceEntity.OutputState)))
        {
            // Update output device state
            _viewUpdater.SetTintColorFromStateId<OutputStateId>(view, _outputDevice.OutputState);
        }
    }
}
