/*
 * Builds tile view models for intrusion area entities only. Options come from the injected
 * factory, the tile itself comes from the tiles service, and the caller's tap callback is copied
 * onto the result.
 */
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Tiles;

namespace Lantedor.Mobile.IntrusionDetection.Services;

internal sealed class IntrusionAreaTileViewModelBuilder : TileViewModelBuilderBase
{
    private readonly ITilesService _tilesService;
    private readonly IIntrusionAreaBuildOptionsFactory _intrusionAreaBuildOptionsFactory;

    public IntrusionAreaTileViewModelBuilder(ITilesService tilesService, IIntrusionAreaBuildOptionsFactory intrusionAreaBuildOptionsFactory)
    {
        _tilesService = tilesService;
        _intrusionAreaBuildOptionsFactory = intrusionAreaBuildOptionsFactory;
    }

    public override async Task<ITileViewModel> BuildFromAsync(object tileViewData, ITileViewModelBuilderContext? tileViewModelBuilderContext = null)
    {
        // Any other kind of data yields null without calling the tiles service.
        if (tileViewData is IIntrusionAreaEntity)
        {
            var intrusionAreaTileBuildOptions = _intrusionAreaBuildOptionsFactory?.CreateFrom(tileViewModelBuilderContext);
            ITileViewModel? viewModel = await _tilesService.BuildTileAsync(tileViewData, intrusionAreaTileBuildOptions);

            if (viewModel != null)
            {
                // A missing context leaves the callback null, and a null view model from the tiles
                // service is returned as is.
                viewModel.OnTappedCallback = tileViewModelBuilderContext?.OnTappedCallback;
            }

            return viewModel;
        }

        return null;
    }
}
