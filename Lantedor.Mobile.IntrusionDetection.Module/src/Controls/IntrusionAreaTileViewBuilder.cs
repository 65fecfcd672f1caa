using Lantedor.Mobile.Core.Container;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components;
using Lantedor.Workspace.Components.Tiles;

namespace Lantedor.Mobile.IntrusionDetection.Controls;

/// <summary>
/// Implements the <see cref="ITileViewBuilder"/> interface to build a tile view for intrusion area.
/// </summary>
/// <remarks>Initializes a new instance of the <see cref="IntrusionAreaTileViewBuilder"/> class.</remarks>
/// <param name="provider">The container provider used to resolve dependencies.</param>
public sealed class IntrusionAreaTileViewBuilder(IContainerProvider provider) : ITileViewBuilder
{
    /// <summary>
    /// Fixed id, so this builder keeps the same UniqueId across runs.
    /// </summary>
    private static readonly Guid _componentId = new("527E9FCC-4BDE-4365-8C1F-A4CED9DC07F4");
    private readonly IContainerProvider _container = provider;

    /// <inheritdoc/>
    public int Priority => 0;

    /// <inheritdoc/>
    public Guid UniqueId => _componentId;

    /// <inheritdoc/>
    public Task<ITileViewModel> CreateViewModelAsync(object content, ITileBuildOptions buildOptions = null)
    {
        // The factory is resolved on each call, so every tile gets a view model built from the
        // container at that moment.
        var factory = _container.Resolve<Func<IIntrusionAreaEntity, ITileBuildOptions, IntrusionAreaTileViewModel>>();

        // Content that is not an area reaches the factory as null; callers are expected to check
        // IsSupported first.
        var viewModel = factory(content as IIntrusionAreaEntity, buildOptions);

        // Building is synchronous; the task is already completed when returned.
        return Task.FromResult<ITileViewModel>(viewModel);
    }

    /// <inheritdoc/>
    public bool IsSupported(object content)
    {
        return content is IIntrusionAreaEntity;
    }

    /// <inheritdoc/>
    public void Dispose()
    {
        // Nothing to do
    }
}
