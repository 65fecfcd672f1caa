using Lantedor.Mobile.Video.Components;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Tiles;
using Microsoft.Maui.ApplicationModel;

namespace Lantedor.Mobile.Video.Services;

/// <summary>
/// Builds tiles only for camera entities and returns a null tile for any other data, so callers
/// must treat null as "not handled".
/// </summary>
public sealed class CameraTileViewModelBuilder : TileViewModelBuilderBase
{
	private readonly ITilesService _tilesService;
	private ICameraBuildOptionsFactory _cameraBuildOptionsFactory;

	public CameraTileViewModelBuilder(ITilesService tilesService, ICameraBuildOptionsFactory cameraBuildOptionsFactory)
	{
		_tilesService = tilesService;
		_cameraBuildOptionsFactory = cameraBuildOptionsFactory;
	}
	
	public override Task<ITileViewModel> BuildFromAsync(object tileViewData, ITileViewModelBuilderContext tileViewModelBuilderContext = null)
	{
		// Check if this build request is for a camera in any form
		if(tileViewData is ICameraEntity)
		{
			// Create a tile build option
			var options = _cameraBuildOptionsFactory?.CreateFrom(tileViewModelBuilderContext);
			
			// Ask our tile service to build the tile as such
			return _tilesService.BuildTileAsync(tileViewData, options);
		}
		
		// Discard all others
		return Task.FromResult<ITileViewModel>(null);
	}

	/// <summary>
	/// Disposes the options factory, after which build requests pass null options to the tiles
	/// service.
	/// </summary>
	protected override void Cleanup()
	{
		// Dispose of the build options factory
		_cameraBuildOptionsFactory?.Dispose();
		_cameraBuildOptionsFactory = null;
	}
}
