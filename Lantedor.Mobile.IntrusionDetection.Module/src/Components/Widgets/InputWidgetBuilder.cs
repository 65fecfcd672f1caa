/*
 * Supplies the widget for one selected intrusion input, either an input device entity or a map
 * object whose device is an alarm panel input. It tells the entity cache which device fields to
 * load and builds the view model and the drawer context. The drawer context is returned only after
 * its asynchronous initialization finishes.
 */
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.Components.Widgets;
using System.Linq;
using Lantedor.Mobile.IntrusionDetection.Components.Widgets.ViewModel;
using Lantedor.Mobile.Windows.Controls.Services;

namespace Lantedor.Mobile.IntrusionDetection.Components.Widgets;

public sealed class InputWidgetBuilder(IContainerProvider container) : WidgetBuilderBase(container, 0)
{
    /// <summary>
    /// Fixed identifier returned by UniqueId, so every instance reports the same value.
    /// </summary>
    private static readonly Guid BuilderUniqueId = new("{E3D0CE85-C71B-4AAD-8B43-0496C166DB35}");
    public override Guid UniqueId => BuilderUniqueId;

    /// <summary>
    /// A new dictionary is built on each read. DeviceType is one of the requested device fields and
    /// is the value IsSupported compares for map objects.
    /// </summary>
    public override Dictionary<string, Sdk.Rest.Client.Helpers.FieldList> EntityCacheFields => new()
    {
        { "Devices", new Sdk.Rest.Client.Helpers.FieldList(new[] { "DeviceType", "InputState", "AlarmState", "InputType" }) }
    };

    public override async Task<IDrawerContext> CreateDrawerContextAsync(IWidgetViewContext context, IEntityCacheTask entityCache = null)
    {
        var resolvedCameraExtractor = Container.Resolve<ICameraExtractorService>();
        var drawerContext = new InputDrawerContext(Workspace, WorkspaceSecurityCenterClient, resolvedCameraExtractor, context, ResourcesProviderService, ThreadService);
        // The caller gets the context only once initialization has completed. entityCache may be
        // null, its default.
        await drawerContext.InitializeAsync(Workspace, context, entityCache);
        return drawerContext;
    }

    public override IWidgetViewModel CreateViewModel(IWidgetViewContext context)
    {
        return InstanciateViewModel<InputWidgetViewModel>(context);
    }

    public override async Task<bool> IsSupported(IWidgetViewContext context)
    {
        var entities = context.ManagedItems;

        // Only a single-item selection qualifies. Zero or several items fall through to false.
        if (entities.Count == 1)
        {
            switch (entities.First())
            {
                case IInputDeviceEntity:
                    return true;
                // A map object matches only if the asynchronous type check confirms it is a
                // device. It is then accepted only when its DeviceType equals "AlarmPanelInput",
                // so other devices on the map return false.
                case IEntityMapObject mapObject when await IsMapObjectOfTypeAsync(context, mapObject, "Devices"):
                    return ((IDeviceEntity)mapObject.Entity).DeviceType == "AlarmPanelInput";
            }
        }

        return false;
    }

    public override Task<IList<Type>> GetSupportedTypes(IWidgetViewContext context)
    {
        // Only the input device interface is listed, although IsSupported also accepts map
        // objects.
        List<Type> types = [typeof(IInputDeviceEntity)];
        return Task.FromResult<IList<Type>>(types);
    }
}
