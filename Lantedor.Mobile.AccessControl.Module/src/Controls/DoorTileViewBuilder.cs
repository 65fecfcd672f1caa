using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Services.Commands;

using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Tiles;

using System;
using System.Threading.Tasks;

namespace Lantedor.Mobile.AccessControl.Controls;

/// <summary>
/// Builder of DoorTileViewModel behavior.
/// </summary>
public sealed class DoorTileViewBuilder : ITileViewBuilder
{
    /// <summary>
    /// Unique id of this component.
    /// </summary>
    private static readonly Guid _componentId = new ("89A94285-58DE-400A-9F5A-EE7C0CB02077");

    /// <summary>
    /// Resolved from per call, so each view model gets its dependencies from this container.
    /// </summary>
    private readonly IContainerProvider _container;

    /// <summary>
    /// Constructor to inject dependency into sub-components
    /// </summary>
    /// <param name="provider">Dependency container to inject into built object</param>
    public DoorTileViewBuilder(IContainerProvider provider)
    {
        _container = provider;
    }

    /// <inheritdoc />
    public int Priority => 0;

    /// <inheritdoc />
    public Guid UniqueId => _componentId;

    /// <inheritdoc />
    public bool IsEnabled { get; set; } = true;

    /// <inheritdoc />
    public Task<ITileViewModel> CreateViewModelAsync(
        object content,
        ITileBuildOptions? buildOptions = null)
    {
        // The factory takes the entity and options; anything that is not an IDoorEntity reaches it
        // as null.
        var func = _container.Resolve<Func<IDoorEntity, ITileBuildOptions?, DoorTileViewModel>>();
        var viewModel = func(content as IDoorEntity, buildOptions);

        // Creation is synchronous; the Task only meets the interface.
        return Task.FromResult<ITileViewModel>(viewModel);
    }

    /// <inheritdoc />
    public bool IsSupported(object content) => content is IDoorEntity;

    /// <inheritdoc />
    public void Dispose()
    {
    }
}
