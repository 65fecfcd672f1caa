using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Services;
using Lantedor.Workspace.Components.Tiles;

namespace Lantedor.Mobile.Windows.Controls.Services
{
    /// <summary>
    /// A factory that will take care of building a <see cref="ITileViewModel"/> from a <see cref="ITileViewModelBuilder"/>.
    /// </summary>
    public sealed class TileViewModelBuilderFactory : AggregatedService<ITileViewModelBuilder>, ITileViewModelBuilderFactory, IDisposable
    {
        public TileViewModelBuilderFactory(AggregatedServiceAddedEvent aggregatedServiceAddedEvent, IServiceLocator serviceLocator) : base(aggregatedServiceAddedEvent, serviceLocator)
        {
        }

        /// <summary>
        /// Takes care of building the <see cref="ITileViewModel"/> from an <paramref name="tileViewData"/> data object with the <paramref name="tileViewModelBuilderContext"/> .
        /// </summary>
        /// <param name="tileViewData">Instance on which the <see cref="ITileViewModel"/> should be build from.</param>
        /// <param name="tileViewModelBuilderContext">Provides the necessary services to build the tile view model.</param>
        /// <returns>A <see cref="ITileViewModel"/> build from the <paramref name="tileViewData"/>.</returns>
        public async Task<ITileViewModel> BuildFromAsync(object tileViewData, ITileViewModelBuilderContext tileViewModelBuilderContext = null)
        {
            // First non-null result wins; unlike TilesService an exception from a builder is not
            // caught and ends the search.
            foreach (var factory in AggregatedServiceItems)
            {
                var tileViewModel = await factory.BuildFromAsync(tileViewData, tileViewModelBuilderContext);
                if (tileViewModel != null)
                {
                    return tileViewModel;
                }
            }
            return null;
        }

        /// <summary>
        /// Asynchronously builds a <see cref="ITileViewModel"/> from the data in <paramref name="tileViewsData"/>.
        /// </summary>
        /// <param name="tileViewsData">The list of <see cref="ITileViewModel"/> to use when creating the view models.</param>
        /// <param name="tileViewModelBuilderContext">Options which may change the build behavior.</param>
        /// <returns>
        /// A collection of tile view models.
        /// </returns>
        public async Task<IEnumerable<ITileViewModel>> BuildFromAsync(IEnumerable<object> tileViewsData, ITileViewModelBuilderContext tileViewModelBuilderContext = null)
        {
            // Builds run concurrently; one failing build makes the whole call throw at WhenAll.
            var tasks = new List<Task<ITileViewModel>>();

            foreach (var tileViewData in tileViewsData)
            {
                tasks.Add(BuildFromAsync(tileViewData, tileViewModelBuilderContext));
            }

            await Task.WhenAll(tasks);

            // Results keep the input order and skip inputs that produced no view model.
            var tileViewModels = new List<ITileViewModel>();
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
    }
}
