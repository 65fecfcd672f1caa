#nullable enable
namespace Lantedor.Mobile.Video.Components.Widgets;

using System.Collections.Generic;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Video.Components.Widgets.ViewModels;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Mobile.Windows.Controls.Widgets;

using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.Components.Widgets;
using Lantedor.Workspace.SecurityCenterClient;

/// <summary>
/// Drawer context for a Sequence widget.
/// </summary>
public sealed class SequenceDrawerContext : DrawerContextBase
{
    private readonly ICameraExtractorService _cameraExtractorService;

    /// <summary>
    /// Initializes a new instance of the <see cref="SequenceDrawerContext"/> class.
    /// </summary>
    /// <param name="workspace">The workspace instance.</param>
    /// <param name="workspaceSecurityCenterClient">The workspace security center client instance.</param>
    /// <param name="context">The widget view context.</param>
    /// <param name="cameraExtractorService">The camera extractor service instance.</param>
    /// <param name="resourcesProviderService">The resources providerservice instance.</param>
    /// <param name="threadService">The thread service instance.</param>
    public SequenceDrawerContext(IWorkspace workspace, IWorkspaceSecurityCenterClient workspaceSecurityCenterClient, IWidgetViewContext context, ICameraExtractorService cameraExtractorService, IResourcesProviderService resourcesProviderService, IThreadService threadService)
        : base(workspace, workspaceSecurityCenterClient, context, resourcesProviderService, threadService)
        => this._cameraExtractorService = cameraExtractorService;

    /// <summary>
    /// Gets the main entities for this sequence widget.
    /// </summary>
    /// <param name="items">The list of items to get main entities from.</param>
    /// <returns>The main entities list task.</returns>
    public override async Task<IList<object>?> GetMainEntitiesAsync(IList<object> items)
    {
        // Null or empty input gives null rather than an empty list.
        if (items?.Any() != true)
        {
            return null;
        }

        List<object> result = new();

        foreach (var item in items)
        {
            ISequenceEntity? sequence = null;

            switch (item)
            {
                case ISequenceEntity entity:
                    {
                        // The sequence is fetched again from the cache by id, so the cached
                        // instance is used rather than the one passed in.
                        sequence = await this.EntityCache.GetEntityAsync<ISequenceEntity>(entity.Id);
                        break;
                    }

                case IEntityMapObject mapObject:
                    {
                        sequence = await this.EntityCache.GetEntityAsync<ISequenceEntity>(mapObject.EntityId);
                        break;
                    }
            }

            // Each sequence is expanded separately, so a camera shared by several sequences
            // appears once per sequence.
            var sequenceEntities = await this._cameraExtractorService.ExtractCamerasAsync(new List<ISequenceEntity> { sequence! });
            result.AddRange(sequenceEntities);
            sequence = null;
        }

        return result;
    }

    /// <summary>
    /// Gets the main entities privileges for this sequence widget.
    /// </summary>
    /// <param name="items">The list of entities to get the privileges from.</param>
    /// <returns>The main entities privileges list task.</returns>
    public override IEntitiesPrivileges GetMainEntitiesPrivileges(IList<object> items)
    {
        EntitiesPrivileges result = new();

        foreach (object? entity in items)
        {
            // Only cameras produce privilege requests. Other items are ignored, so a list without
            // cameras gives an empty request set.
            if (entity is ICameraEntity camera)
            {
                result.AddRequest(camera, PrivilegeHelper.CameraPrivileges);
            }
        }

        return result;
    }

    /// <summary>
    /// Gets content when there are no associated cameras.
    /// </summary>
    /// <param name="canNavigateBack">Can navigate back.</param>
    /// <returns>The content.</returns>
    protected override IWidgetViewModel GetNoMainEntitiesContent(bool canNavigateBack)
        => this.CreateMessageWidget("STE_TITLE_ERROR_CAMERA_ERROR", "STE_MESSAGE_ERROR_NO_ASSOCIATED_CAMERAS_FOUND_FOR_CAMERA_SEQUENCE", canNavigateBack);
}

/// <summary>
/// Widget builder for sequence widget.
/// </summary>
public sealed class SequenceWidgetBuilder : WidgetBuilderBase
{
    /// <inheritdoc/>
    public override Guid UniqueId { get; } = new("{F8E09F0B-49BF-4E47-80E3-0081A695F9B0}");

    /// <summary>
    /// Initializes a new instance of the <see cref="SequenceWidgetBuilder"/> class.
    /// </summary>
    /// <param name="container">The container instance.</param>
    public SequenceWidgetBuilder(IContainerProvider container)
        : base(container, 0)
    {
    }

    /// <inheritdoc/>
    public override async Task<IDrawerContext> CreateDrawerContextAsync(IWidgetViewContext context, IEntityCacheTask? entityCache = null)
    {
        // The camera extractor is resolved from the container each time a drawer context is
        // created.
        SequenceDrawerContext drawerContext = new(this.Workspace, this.WorkspaceSecurityCenterClient, context, this.Container.Resolve<ICameraExtractorService>(), this.ResourcesProviderService, this.ThreadService);
        await drawerContext.InitializeAsync(this.Workspace, context, entityCache);
        return drawerContext;
    }

    /// <inheritdoc/>
    public override async Task<bool> IsSupported(IWidgetViewContext context)
    {
        var entities = context.ManagedItems;
        if (entities.Count > 0)
        {
            // Only the first managed item decides support, so a mixed list is judged by its first
            // element.
            switch (entities.First())
            {
                case ISequenceEntity:
                    {
                        return true;
                    }

                case IEntityMapObject mapObject:
                    {
                        // Map objects are accepted only if the base check finds they refer to a
                        // "Sequences" entity.
                        return await base.IsMapObjectOfTypeAsync(context, mapObject, "Sequences");
                    }
            }
        }

        return false;
    }

    /// <inheritdoc/>
    public override Task<IList<Type>?> GetSupportedTypes(IWidgetViewContext context) => Task.FromResult<IList<Type>?>(new List<Type> { typeof(ISequenceEntity) });

    /// <inheritdoc/>
    public override IWidgetViewModel CreateViewModel(IWidgetViewContext context) => this.InstanciateViewModel<VideoWidgetViewModel>(context);
}
