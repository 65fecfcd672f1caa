namespace Lantedor.Mobile.Video.Components;

using System;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Video.Controls.ViewModels;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Tiles;

/// <summary>
/// Defines a <see cref="CameraTileViewBuilder"/>.
/// </summary>
public sealed class CameraTileViewBuilder : ITileViewBuilder
{
    /// <summary>
    /// Fixed id exposed through UniqueId, so this builder is identified by the same value in every
    /// instance and run.
    /// </summary>
    private static readonly Guid ComponentId = new("{CD57F161-2C7F-4DE5-B021-ABF60E8F089C}");
    private readonly IContainerProvider _container;

    /// <summary>
    /// Initializes a new instance of the <see cref="CameraTileViewBuilder"/> class.
    /// </summary>
    /// <param name="container">The container instance.</param>
    public CameraTileViewBuilder(IContainerProvider container) => this._container = container;

    /// <summary>
    /// Gets this builder's priority.
    /// </summary>
    public int Priority { get; } = 0;

    /// <summary>
    /// Gets this builder's unique id.
    /// </summary>
    public Guid UniqueId { get; } = ComponentId;

    /// <summary>
    /// Asynchronously creates the view model.
    /// </summary>
    /// <param name="content">The content.</param>
    /// <param name="buildOptions">The build options.</param>
    /// <returns>The view model.</returns>
    public Task<ITileViewModel> CreateViewModelAsync(object content, ITileBuildOptions buildOptions)
    {
        // The `as` cast passes null to the factory when content is not an ICameraEntity, so
        // callers are expected to check IsSupported first. The factory is resolved from the
        // container on every call, not cached.
        CameraTileViewModel cameraTileViewModel = this._container.Resolve<Func<ICameraEntity, ITileBuildOptions, CameraTileViewModel>>().Invoke(content as ICameraEntity, buildOptions);
        return Task.FromResult<ITileViewModel>(cameraTileViewModel);
    }

    /// <summary>
    /// Check if the item is supported by the view model builder.
    /// </summary>
    /// <param name="content">The content.</param>
    /// <returns>True if the item is supported.</returns>
    public bool IsSupported(object content) => content is ICameraEntity;

    /// <summary>
    /// Disposes resources
    /// </summary>
    public void Dispose()
    {
    }
}
