/*
 * Builds the output-device widget by telling the entity cache which device fields to load,
 * creating the drawer context and view model, and deciding whether a selection can be shown.
 * CreateDrawerContextAsync hands the base class's workspace, client, resource and thread services
 * to a new OutputDrawerContext. It awaits InitializeAsync before returning, so callers get a
 * context that is already initialized. IsSupported accepts one of two selections: a single output
 * device entity, or a single map object for a device whose DeviceType is "AlarmPanelOutput".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.Components.Widgets;
using Lantedor.Mobile.IntrusionDetection.Components.Widgets.ViewModel;

namespace Lantedor.Mobile.IntrusionDetection.Components.Widgets;

/// <summary>
/// Represents the builder for an output widget.
/// </summary>
public sealed class OutputWidgetBuilder : WidgetBuilderBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="OutputWidgetBuilder"/> class.
    /// </summary>
    /// <param name="container">The container used for dependency injection.</param>
    public OutputWidgetBuilder(IContainerProvider container) : base(container, 0)
    {
    }

    /// <inheritdoc />
    public override Guid UniqueId => new Guid("{4BBC015B-83EC-472A-8EE3-8BC7F1EDF70B}");

    /// <inheritdoc />
    public override Dictionary<string, FieldList> EntityCacheFields => new()
    {
        { "Devices", new(nameof(IOutputDeviceEntity.IsDisabled),
            nameof(IOutputDeviceEntity.Unit),
            nameof(IOutputDeviceEntity.OutputState),
            nameof(IOutputDeviceEntity.DeviceType))
        }
    };

    /// <inheritdoc />
    public override async Task<IDrawerContext> CreateDrawerContextAsync(IWidgetViewContext context, IEntityCacheTask entityCache = null)
    {
        var drawerContext = new OutputDrawerContext(Workspace, WorkspaceSecurityCenterClient, context, ResourcesProviderService, ThreadService);
        // The optional entity cache is passed through, so it may be null here.
        await drawerContext.InitializeAsync(Workspace, context, entityCache);

        return drawerContext;
    }

    /// <inheritdoc />
    public override IWidgetViewModel CreateViewModel(IWidgetViewContext context) => InstanciateViewModel<OutputWidgetViewModel>(context);

    /// <inheritdoc />
    public override async Task<bool> IsSupported(IWidgetViewContext context)
    {
        var entities = context.ManagedItems;
        // An empty selection or one with several items is never supported.
        if (entities.Count == 1)
        {
            var entity = entities.First();
            switch (entity)
            {
                case IOutputDeviceEntity:
                    return true;

                case IEntityMapObject mapObject:
                    // The && short-circuits, so the device cast and DeviceType check run only
                    // after the map object is confirmed to belong to the "Devices" type.
                    return await IsMapObjectOfTypeAsync(context, mapObject, "Devices") && ((IDeviceEntity)mapObject.Entity).DeviceType == "AlarmPanelOutput";

                default:
                    break;
            }
        }

        // Reached for a single item of any other type, or for a map object that failed the device
        // check.
        return false;
    }

    /// <inheritdoc />
    public override Task<IList<Type>> GetSupportedTypes(IWidgetViewContext context)
    {
        // Map objects are not listed here even though IsSupported can accept them.
        IList<Type> result = new List<Type>() { typeof(IOutputDeviceEntity) };
        return Task.FromResult(result);
    }
}
