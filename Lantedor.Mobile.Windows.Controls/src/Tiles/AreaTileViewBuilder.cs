using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Windows.Controls.Tiles.ViewModels;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Tiles;
using System;
using System.Threading.Tasks;

namespace Lantedor.Mobile.Windows.Controls.Tiles
{
    /// <summary>
    /// Area TileViewBuilder is used by the Workspace generic page to access the model-view of the page.
    /// </summary>
    public sealed class AreaTileViewBuilder : ITileViewBuilder
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AreaTileViewBuilder"/> class.
        /// </summary>
        /// <param name="container">The container that provide us with all the components initialize.</param>
        public AreaTileViewBuilder(IContainerProvider container)
        {
            _container = container;
        }

        /// <inheritdoc/>
        public int Priority => 0;

        /// <inheritdoc/>
        public Guid UniqueId => ComponentId;

        /// <inheritdoc/>
        public Task<ITileViewModel> CreateViewModelAsync(object content, ITileBuildOptions buildOptions)
        {
            // A factory is resolved on every call so each tile gets its own view model built with
            // current container dependencies.
            var factory = _container.Resolve<Func<IAreaEntity, AreaTileViewModel>>();
            // Content that is not an IAreaEntity becomes null here; callers are expected to check
            // IsSupported first.
            var tileVM = factory(content as IAreaEntity);
            return Task.FromResult<ITileViewModel>(tileVM);
        }

        /// <inheritdoc/>
        public bool IsSupported(object content)
        {
            return content is IAreaEntity;
        }

        /// <inheritdoc/>
        public void Dispose()
        {
        }

        #region Fields

        /// <summary>
        /// Fixed identifier returned by UniqueId; changing it changes how this builder is
        /// recognised.
        /// </summary>
        private static readonly Guid ComponentId = new Guid("{1847BF20-3AF4-47FC-8087-408371CE137F}");

        private readonly IContainerProvider _container;

        #endregion Fields
    }
}
