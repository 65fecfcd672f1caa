/*
 * Picks the camera tile build options for a tile from its builder context. Tiles built for the
 * favorites list get options with a deferred getter. When awaited, that getter fetches the
 * favorites, sorts them with the context's tile comparer if one is set, and keeps the ids of the
 * camera entries. Any other context gets options with only the monitoring context and name display
 * set. The factory owns the favorites provider and disposes it with itself, after which the getter
 * yields an empty set.
 */
using Lantedor.Mobile.Video.Components;
using Lantedor.Mobile.Video.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Tiles;
using Lantedor.Workspace.Services;

namespace Lantedor.Mobile.Video.Services;

internal sealed class CameraBuildOptionsFactory : ICameraBuildOptionsFactory
{
    private ICameraFavoritesProvider _cameraFavoritesProvider;

    private bool _isDisposed;
    
    public CameraBuildOptionsFactory(ICameraFavoritesProvider cameraFavoritesProvider)
    {
        _cameraFavoritesProvider = cameraFavoritesProvider;
    }

	public CameraTileBuildOptions CreateFrom(ITileViewModelBuilderContext tileViewModelBuilderContext)
	{
		// A null context makes the switch subject null, which falls through to the default
		// options.
		return tileViewModelBuilderContext?.TileViewModelContext switch
		{
			TileViewModelContext.FavoritesList =>
				CreateFavoritesCameraTileBuildOptions(tileViewModelBuilderContext),
			_ => CreateDefaultCameraTileBuildOptions()
		};
	}
	
	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
	
	private void Dispose(bool disposing)
	{
		// Repeat calls return here, so the provider is disposed at most once.
		if (_isDisposed)
		{
			return;
		}
		
		if (disposing)
		{
			_cameraFavoritesProvider?.Dispose();
			_cameraFavoritesProvider = null;
		}

		_isDisposed = true;
	}

	private CameraTileBuildOptions CreateFavoritesCameraTileBuildOptions(ITileViewModelBuilderContext tileViewModelBuilderContext)
	{
	    return new CameraTileBuildOptions
	    {
	        VideoMonitoringContext = VideoMonitoringContext.Tile,
	        ShowCameraName = true,
	        RelatedCameraIdsGetterAsync = async () =>
	        {
	            // The field is read when the getter runs, not when the options are built, so a
	            // getter invoked after Dispose returns an empty set.
	            if (_cameraFavoritesProvider != null)
	            {
	                var favorites = await _cameraFavoritesProvider.GetFavoritesAsync();

	                if (tileViewModelBuilderContext.TileComparer != null)
	                {
	                    favorites = favorites.OrderBy(favorite => favorite, tileViewModelBuilderContext.TileComparer);
	                }

	                var relatedCameras = favorites
	                    .Where(favorite => favorite is ICameraEntity)
	                    .Cast<ICameraEntity>()
	                    .Select(cameraEntity => cameraEntity.Id).ToHashSet();

	                return relatedCameras;
	            }

	            return new HashSet<Guid>();
	        } 
	    };
	}

    private CameraTileBuildOptions CreateDefaultCameraTileBuildOptions()
    {
        return new CameraTileBuildOptions
        {
            VideoMonitoringContext = VideoMonitoringContext.Tile,
            ShowCameraName = true
        };
    }
}
