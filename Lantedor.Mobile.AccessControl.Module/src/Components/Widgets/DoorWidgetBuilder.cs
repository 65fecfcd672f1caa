/*
 * Sets up the door widget: it lists the door fields the entity cache must load, decides whether a
 * selection is a single door, and creates the drawer context and view model. IsSupported accepts
 * exactly one managed item, which must be a door or a map object of type "Doors".
 * CreateDrawerContextAsync builds a DoorDrawerContext with a camera extractor resolved from the
 * container. It then awaits the context's initialization before returning it.
 */
using Lantedor.Mobile.AccessControl.Components.Widgets.ViewModels;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Mobile.Windows.Controls.Widgets;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.Components.Widgets;

namespace Lantedor.Mobile.AccessControl.Components.Widgets;

/// <summary>
/// Builder for the door controls.
/// </summary>
public sealed class DoorWidgetBuilder : WidgetBuilderBase
{
    /// <inheritdoc />
    public override Guid UniqueId => new ("{a8de2df0-df19-4288-8a20-73d83376c4ca}");

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="container">Dependency container to inject into built object.</param>
    public DoorWidgetBuilder(IContainerProvider container)
        : base(container)
    {
    }

    /// <inheritdoc />
    public override Dictionary<string, FieldList> EntityCacheFields
    {
        get
        {
            // A new dictionary is built on every get. The "Doors" key names the entity type, and
            // the three fields are the door state loaded into the cache: maintenance mode, lock
            // state and opened state.
            return new Dictionary<string, FieldList>
            {
                //Types of fields to be obtained when using cache.
                {
                    "Doors", new FieldList(
                        nameof(IDoorEntity.MaintenanceModeActive),
                        nameof(IDoorEntity.IsLocked),
                        nameof(IDoorEntity.DoorOpened))
                },
            };
        }
    }

    /// <inheritdoc />
    public override async Task<IDrawerContext> CreateDrawerContextAsync(
        IWidgetViewContext context,
        IEntityCacheTask entityCache = null)
    {
        var drawerContext = new DoorDrawerContext(
            Workspace,
            WorkspaceSecurityCenterClient,
            Container.Resolve<ICameraExtractorService>(),
            context, ResourcesProviderService, ThreadService);
        // Initialization is awaited before the context is handed out, since its door lookups
        // depend on it; entityCache may be null here.
        await drawerContext.InitializeAsync(Workspace, context, entityCache);

        return drawerContext;
    }

    /// <inheritdoc />
    public override IWidgetViewModel CreateViewModel(IWidgetViewContext context)
        => InstanciateViewModel<DoorWidgetViewModel>(context);

    /// <inheritdoc />
    public override async Task<bool> IsSupported(IWidgetViewContext context)
    {
        var entities = context.ManagedItems;
        // Any other count, including an empty selection or several items, is not supported.
        if (entities.Count == 1)
        {
            var entity = entities.First();
            if (entity is IDoorEntity)
            {
                return true;
            }

            // Check if the entity is a map object.
            if (entity is IEntityMapObject mapObject)
            {
                // A map object holds only an id, so the base helper checks asynchronously whether
                // its entity is of type "Doors".
                return await IsMapObjectOfTypeAsync(context, mapObject, "Doors");
            }

            return false;
        }

        return false;
    }

    /// <inheritdoc />
    public override Task<IList<Type>> GetSupportedTypes(IWidgetViewContext context)
    {
        // Only IDoorEntity is reported as supported, matching the direct door check in
        // IsSupported.
        var warnings = new List<Type>
        {
            typeof(IDoorEntity),
        };

        return Task.FromResult<IList<Type>>(warnings);
    }
}
