using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Workspace.Components.Widgets;

/// <summary>
/// Base of the widget builders: gives them the services they build with and the checks on map
/// objects they share.
/// </summary>
public abstract class WidgetBuilderBase : IWidgetBuilder
{
    private IWorkspace _workspace;
    private IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;
    private IResourcesProviderService _resourcesProviderService;
    private IThreadService _threadService;
    private IRoleFeatureService _roleFeatureService;

    /// <summary>
    /// Initializes a new instance of the <see cref="WidgetBuilderBase"/> class.
    /// </summary>
    /// <param name="container">The container the services and view models are resolved from.</param>
    /// <param name="priority">The order of the builder; lower is tried first.</param>
    protected WidgetBuilderBase(IContainerProvider container, int priority = 0)
    {
        Container = container;
        Priority = priority;
    }

    /// <inheritdoc />
    public abstract Guid UniqueId { get; }

    /// <inheritdoc />
    public int Priority { get; }

    /// <inheritdoc />
    public virtual Dictionary<string, FieldList> EntityCacheFields => new();

    /// <summary>
    /// Gets the container the services and view models are resolved from.
    /// </summary>
    protected IContainerProvider Container { get; }

    /// <summary>
    /// Gets the workspace.
    /// </summary>
    protected IWorkspace Workspace => _workspace ??= Container.Resolve<IWorkspace>();

    /// <summary>
    /// Gets the Security Center client.
    /// </summary>
    protected IWorkspaceSecurityCenterClient WorkspaceSecurityCenterClient =>
        _workspaceSecurityCenterClient ??= Container.Resolve<IWorkspaceSecurityCenterClient>();

    /// <summary>
    /// Gets the string resources.
    /// </summary>
    protected IResourcesProviderService ResourcesProviderService =>
        _resourcesProviderService ??= Container.Resolve<IResourcesProviderService>();

    /// <summary>
    /// Gets the thread service.
    /// </summary>
    protected IThreadService ThreadService => _threadService ??= Container.Resolve<IThreadService>();

    /// <summary>
    /// Gets the features of the role.
    /// </summary>
    protected IRoleFeatureService RoleFeatureService => _roleFeatureService ??= Container.Resolve<IRoleFeatureService>();

    /// <inheritdoc />
    public abstract Task<IDrawerContext> CreateDrawerContextAsync(IWidgetViewContext context, IEntityCacheTask entityCache = null);

    /// <inheritdoc />
    public abstract IWidgetViewModel CreateViewModel(IWidgetViewContext context);

    /// <inheritdoc />
    public abstract Task<IList<Type>> GetSupportedTypes(IWidgetViewContext context);

    /// <inheritdoc />
    public abstract Task<bool> IsSupported(IWidgetViewContext context);

    /// <inheritdoc />
    public virtual void Dispose()
    {
    }

    /// <summary>
    /// Resolves a widget view model and gives it the context it is built for.
    /// </summary>
    protected T InstanciateViewModel<T>(IWidgetViewContext context) where T : IWidgetViewModel
    {
        var viewModel = Container.Resolve<T>();
        viewModel.Context = context;
        return viewModel;
    }

    /// <summary>
    /// Gets an entity through the cache of the context.
    /// </summary>
    protected Task<T> GetEntityFromContext<T>(IWidgetViewContext context, Guid entityId) where T : class, IEntity
    {
        return context.EntityCache.GetEntityAsync<T>(entityId, true);
    }

    /// <summary>
    /// Gets the entity type ("Doors", "Cameras"...) of the entity a map object stands for, or null
    /// when the entity can't be found. The entity found is kept on the map object.
    /// </summary>
    protected async Task<string> GetMapObjectTypeAsync(IWidgetViewContext context, IEntityMapObject mapObject)
    {
        if (mapObject == null)
        {
            return null;
        }

        var entity = mapObject.Entity;
        if (entity == null && context?.EntityCache != null)
        {
            entity = await context.EntityCache.GetEntityAsync<IEntity>(mapObject.EntityId, true);
            if (entity != null)
            {
                mapObject.SetEntity(entity);
            }
        }

        return entity?.EntityType;
    }

    /// <summary>
    /// Tells whether a map object stands for an entity of the given type.
    /// </summary>
    protected async Task<bool> IsMapObjectOfTypeAsync(IWidgetViewContext context, IEntityMapObject mapObject, string entityType)
    {
        var type = await GetMapObjectTypeAsync(context, mapObject);
        return string.Equals(type, entityType, StringComparison.Ordinal);
    }
}
