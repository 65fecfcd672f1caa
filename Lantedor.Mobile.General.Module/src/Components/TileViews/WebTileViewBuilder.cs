/*
 * Declines every tile: IsSupported returns false for any content, and CreateViewModelAsync returns
 * an already-completed task holding null without reading its arguments. Callers therefore never
 * get a view model from it.
 */
using System;
using System.Threading.Tasks;
using Lantedor.Workspace.Components.Tiles;

namespace Lantedor.Mobile.General.Components.TileViews
{
    public sealed class WebTileViewBuilder : ITileViewBuilder
    {
        private static readonly Guid ComponentId = new Guid("{2B29A32F-A63F-4E6C-9A2B-84B6162325F0}");

        public int Priority => 0;

        public Guid UniqueId => ComponentId;

        public Task<ITileViewModel> CreateViewModelAsync(object content, ITileBuildOptions buildOptions)
        {
            return Task.FromResult<ITileViewModel>(null);
        }
        public bool IsSupported(object content)
        {
            return false;
        }

        /// <summary>
        /// Holds no resources, so disposing has nothing to release.
        /// </summary>
        public void Dispose()
        {

        }
    }
}
