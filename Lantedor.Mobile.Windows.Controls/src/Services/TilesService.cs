using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Workspace.Components.Tiles;
using Microsoft.Extensions.Logging;
using Lantedor.Workspace;

namespace Lantedor.Mobile.Windows.Controls.Services
{
    /// <summary>
    /// Provides API call to build a list of <see cref="ITileViewModel"/> from tile view data and build options.
    /// </summary>
    public sealed class TilesService : ITilesService
    {
        private readonly IWorkspace _workspace;
        private readonly ILogger _logger;

        public TilesService(IWorkspace workspace, ILogger<TilesService> logger)
        {
            _workspace = workspace;
            _logger = logger;
        }

        /// <summary>
        /// Asynchronously builds <see cref="ITileViewModel"/> list from <paramref name="tileViewsData"/>.
        /// </summary>
        /// <param name="tileViewsData">The list of <see cref="ITileViewModel"/> to use when creating the view models.</param>
        /// <param name="buildOptions">Options which may change the build behavior.</param>
        /// <returns>
        /// A collection of tile view models.
        /// </returns>
        public async Task<IEnumerable<ITileViewModel>> BuildTilesAsync(IEnumerable<object> tileViewsData, ITileBuildOptions buildOptions = null)
        {
            // All builds start before any is awaited, so they run concurrently.
            var tasks = new List<Task<ITileViewModel>>();

            foreach (var tileViewData in tileViewsData)
            {
                tasks.Add(BuildTileAsync(tileViewData, buildOptions));
            }
            
            // Builders' exceptions are caught inside BuildTileAsync, so this wait only fails on
            // errors outside a builder.
            await Task.WhenAll(tasks);
            
            var tileViewModels = new List<ITileViewModel>();
            // Keeps the input order and drops inputs no builder could turn into a tile.
            foreach (var task in tasks)
            {
                var tileViewModel = await task;
                if (tileViewModel != null)
                {
                    tileViewModels.Add(tileViewModel);
                }
            }
            
            return tileViewModels;
        }

        /// <summary>
        /// Asynchronously builds a <see cref="ITileViewModel"/> from the data in <paramref name="tileViewData"/>.
        /// </summary>
        /// <param name="tileViewData">The <see cref="ITileViewModel"/> to use when creating the view model.</param>
        /// <param name="buildOptions">Options which may change the build behavior.</param>
        /// <returns>
        /// The tile view model.
        /// </returns>
        public async Task<ITileViewModel> BuildTileAsync(object tileViewData, ITileBuildOptions buildOptions = null)
        {
            // Builders are tried in the order the workspace returns them; the first non-null view
            // model wins.
            var builders = _workspace.Components.Get<ITileViewBuilder>();

            foreach (var builder in builders)
            {
                try
                {
                    if (builder.IsSupported(tileViewData))
                    {
                        var tileViewModel = await builder.CreateViewModelAsync(tileViewData, buildOptions);

                        if (tileViewModel != null)
                        {
                            return tileViewModel;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failing builder is logged and skipped so the next builder can still try.
                    _logger.LogError(ex, $"Error happened while building tile with builder {builder.GetType()}");
                }
            }

            // Null when no builder supports the data or every supporting builder returned null or
            // threw.
            return null;
        }
    }
}
