/*
 * Decides whether the intrusion area widget applies to the current selection, and creates its view
 * model and drawer context. IsSupported accepts only a single managed item that is either an
 * intrusion area entity or a map object whose type is checked asynchronously against
 * "IntrusionAreas". EntityCacheFields pairs that entity type with four fields for the entity
 * cache. CreateDrawerContextAsync builds the context from services held by the base builder and
 * awaits its initialization before handing it back.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Helpers;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.IntrusionDetection.Components.Widgets.ViewModel;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Mobile.Windows.Controls.Widgets.Views;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace;
using Lantedor.Workspace.Components.Widgets;

namespace Lantedor.Mobile.IntrusionDetection.Components.Widgets;

public sealed class IntrusionAreaWidgetBuilder(IContainerProvider container)
    : WidgetBuilderBase(container)
{
    /// <summary>
    /// The same fixed value is produced on every read, so the builder's identity stays stable
    /// across calls.
    /// </summary>
    public override System.Guid UniqueId => new System.Guid("7EFBFBFE-17B2-4A30-BC4A-EF127170B7F7");
    public override Dictionary<string, FieldList> EntityCacheFields
    {
        get
        {
            // A new dictionary is built on each read, so changes a caller makes to it do not carry
            // into later reads.
            Dictionary<string, FieldList> dictionary = new Dictionary<string, FieldList>();
            dictionary.Add("IntrusionAreas", new FieldList(new string[4] { "AlarmState", "ArmingState", "IsArmed", "Capabilities" }));
            return dictionary;
        }
    }

    public override async Task<IDrawerContext> CreateDrawerContextAsync(IWidgetViewContext context,
        IEntityCacheTask? entityCache = null)
    {
        var drawerContext = new IntrusionAreaDrawerContext(
            Workspace,
            WorkspaceSecurityCenterClient,
            Container.Resolve<Windows.Controls.Services.ICameraExtractorService>(),
            context,
            ResourcesProviderService,
            ThreadService);

        // The context is returned only after this completes; entityCache may be null, as the
        // parameter default allows.
        await drawerContext.InitializeAsync(Workspace, context, entityCache);

        return drawerContext;
    }

    public override IWidgetViewModel CreateViewModel(IWidgetViewContext context)
    {
        return InstanciateViewModel<IntrusionAreaWidgetViewModel>(context);
    }

    public override Task<bool> IsSupported(IWidgetViewContext context)
    {
        var items = context.ManagedItems;

        // An empty or multi-item selection is rejected at once, so the widget only ever serves one
        // selected item.
        if (items.Count != 1)
            return Task.FromResult(false);

        // An intrusion area entity is accepted synchronously, a map object needs the async type
        // check, and any other item, such as a camera entity, yields false.
        return items.First() switch
        {
            IIntrusionAreaEntity => Task.FromResult(true),
            Workspace.Components.Maps.IEntityMapObject entityWorkspaceMapObject => IsMapObjectOfTypeAsync(context,
                entityWorkspaceMapObject, "IntrusionAreas"),
            _ => Task.FromResult(false),
        };
    }

    public override Task<IList<System.Type>> GetSupportedTypes(IWidgetViewContext context)
    {
        // Only the intrusion area entity type is reported, even though IsSupported also accepts
        // map objects.
        List<System.Type> list =
        [
            typeof(IIntrusionAreaEntity),
        ];

        return Task.FromResult<IList<System.Type>>(list);
    }
}
