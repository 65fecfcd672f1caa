/*
 * Builds map views for intrusion areas, input devices and output devices, each set up at
 * construction from the entity's current state. The shared IIntrusionEntityMapObjectViewUpdater
 * that Factory holds does this setup. Factory.CreateViewFor picks the view class from the entity's
 * interface and, for areas, from the map object's shape. Input device views also carry halo and
 * bypass flags that raise an update event when they change.
 */
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Mobile.IntrusionDetection.Interfaces.Services;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.Components.Maps.Views;
using Lantedor.Workspace.RestWrappers.Enumerations;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.IntrusionDetection.Maps;

/// <summary>
/// Declares no members and serves as the shared type of the nested views, which are private to it
/// and so are only created through the nested Factory.
/// </summary>
internal interface IIntrusionEntityMapObjectView
{
    /// <summary>
    /// View of intrusion area map object, needs to be able to update the color of background polygon.
    /// </summary>
    private class IntrusionPolygonMapObjectView : PolygonMapObjectView, IIntrusionEntityMapObjectView
    {
        public IntrusionPolygonMapObjectView(IMapService mapService, IPolygonMapObject mapObject, IIntrusionAreaEntity area
                                             , IIntrusionEntityMapObjectViewUpdater viewUpdater)
            : base(mapService, mapObject)
        {
            // States are compared as strings against the name of AlarmStateId.Normal, so the alarm
            // state takes priority: any other alarm value sets the tint, and only a normal alarm
            // lets the arming state decide the color.
            if (area.AlarmState != AlarmStateId.Normal.ToString())
            {
                viewUpdater.SetTintColorFromStateId<AlarmStateId>(this, area.AlarmState);
            }
            else
            {
                viewUpdater.SetTintColorFromStateId<ArmingStateId>(this, area.ArmingState);
            }
        }        
    }

    /// <summary>
    /// View of intrusion input device map object, needs the ability to change the bypass and tint state as this changes.
    /// </summary>
    private class IntrusionInputDeviceEntityMapObjectView : EntityMapObjectViewBase<IEntityMapObject>, IIntrusionEntityMapObjectView, IHaloMapObjectView, IBypassableMapObjectView
    {
        private bool _haloVisible;
        private bool _isBypassed;

        public bool HaloVisible
        {
            get => _haloVisible;
            set
            {
                // Raising only on a real change means assigning the current value again fires no
                // update event; IsBypassed follows the same rule.
                if (_haloVisible != value)
                {
                    _haloVisible = value;
                    RaiseUpdatedEvent();
                }
            }
        }

        public bool IsBypassed
        {
            get => _isBypassed;
            set
            {
                if (_isBypassed != value)
                {
                    _isBypassed = value;
                    RaiseUpdatedEvent();
                }
            }
        }

        public IntrusionInputDeviceEntityMapObjectView(IMapService mapService, IEntityMapObject entityMapObject
                                                       , IIntrusionInputDeviceEntity inputDevice, IIntrusionEntityMapObjectViewUpdater viewUpdater)
            : base(mapService, entityMapObject)
        {
            // Icon comes from the input type, tint from the input state, then the halo from the
            // alarm state and the bypass flag from the bypassed state, each applied through the
            // shared updater.
            viewUpdater.SetFontIconFromInputType(this, inputDevice.InputType);
            viewUpdater.SetTintColorFromStateId<InputStateId>(this, inputDevice.InputState);
            viewUpdater.SetAlarmHaloFromAlarmState(this, inputDevice.AlarmState);
            viewUpdater.SetBypassFromBypassState(this, inputDevice.BypassedState);
        }
    }

    /// <summary>
    /// Output map object view needs the ability to change the tint color as state changes.
    /// </summary>
    private class IntrusionOutputDeviceEntityMapObjectView : EntityMapObjectViewBase<IEntityMapObject>, IIntrusionEntityMapObjectView
    {
        /// <summary>
        /// Unlike the input view, the output icon is fixed and only the tint follows the device's
        /// OutputState.
        /// </summary>
        public IntrusionOutputDeviceEntityMapObjectView(IMapService mapService, IEntityMapObject entityMapObject
                                                        , IOutputDeviceEntity outputDevice, IIntrusionEntityMapObjectViewUpdater viewUpdater)
            : base(mapService, entityMapObject)
        {
            // Setup fixed icon of device.
            viewUpdater.SetFontIcon(this, Lantedor.Client.Enums.Icons.OutputDevice);

            // Color based on state.
            viewUpdater.SetTintColorFromStateId<OutputStateId>(this, outputDevice.OutputState);
        }
    }

    /// <summary>
    /// Intrusion Area map object view.
    /// </summary>
    private class IntrusionAreaEntityMapObjectView : EntityMapObjectViewBase<IEntityMapObject>, IIntrusionEntityMapObjectView
    {
        public IntrusionAreaEntityMapObjectView(IMapService mapService, IEntityMapObject entityMapObject
                                                , IIntrusionAreaEntity area, IIntrusionEntityMapObjectViewUpdater viewUpdater)
            : base(mapService, entityMapObject)
        {
            // Same alarm-over-arming rule as the polygon view, used when the area's map object is
            // not a polygon.
            if (area.AlarmState != AlarmStateId.Normal.ToString())
            {
                viewUpdater.SetTintColorFromStateId<AlarmStateId>(this, area.AlarmState);
            }
            else
            {
                viewUpdater.SetTintColorFromStateId<ArmingStateId>(this, area.ArmingState);
            }
        }
    }

    public class Factory
    {
        /// <summary>
        /// One updater instance is shared by every view this factory creates.
        /// </summary>
        private readonly IIntrusionEntityMapObjectViewUpdater _viewUpdater;

        public Factory(IIntrusionEntityMapObjectViewUpdater viewUpdater)
        {
            _viewUpdater = viewUpdater;
        }

        /// <summary>
        /// Tests the entity as area, then output device, then input device, so the first matching
        /// interface wins; an entity matching none throws InvalidOperationException naming the map
        /// object's Type.
        /// </summary>
        public IMapObjectView CreateViewFor(IMapService mapService, IEntityMapObject entityMapObject, IEntity entity)
        {
            if (entity is IIntrusionAreaEntity area)
            {
                // A polygon map object gets the polygon view so the area's background polygon can
                // be tinted; any other shape gets the plain area view.
                if (entityMapObject is IPolygonMapObject polygonMapObject)
                {
                    return new IntrusionPolygonMapObjectView(mapService, polygonMapObject, area, _viewUpdater);
                }
                else
                {
                    return new IntrusionAreaEntityMapObjectView(mapService, entityMapObject, area, _viewUpdater);
                }
            }

            // Because output devices are tested before input devices, an entity implementing both
            // interfaces receives the output view.
            if (entity is IOutputDeviceEntity outputDevice)
            {
                return new IntrusionOutputDeviceEntityMapObjectView(mapService, entityMapObject, outputDevice, _viewUpdater);
            }

            if (entity is IIntrusionInputDeviceEntity inputDevice)
            {
                return new IntrusionInputDeviceEntityMapObjectView(mapService, entityMapObject, inputDevice, _viewUpdater);
            }

            // Entity is not recognized.
            throw new System.InvalidOperationException($"Unable to create a view for entity type: {entityMapObject.Type}");
        }
    }
}
