/*
 * Handles links of the form camera/ followed by entity GUIDs separated by semicolons. The path is
 * split on slashes, and the GUID segment is parsed with bad values logged and dropped. The
 * matching entities are then fetched together and handed to the camera presenter. A link is
 * reported as handled once its shape matches, whether or not any camera is shown.
 */
using Lantedor.Mobile.Core.Services;
using Lantedor.Utils;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Microsoft.Extensions.Logging;
using Lantedor.Mobile.Interfaces.Services;

namespace Lantedor.Mobile.Video.Services
{
    /// <summary>
    /// Handle path starting with "camera"
    /// </summary>
    internal sealed class OpenCameraFromLinkHandler : ILinkHandler
    {
        private const string CAMERA_STRING = "camera";
        private const char ENTITY_GUID_SEPARATOR = ';';
        private readonly IEntityGetter _entityGetter;
        private readonly ILogger _logger;
        private readonly ICameraPresenterService _cameraPresenterService;
        
        public OpenCameraFromLinkHandler(
            IEntityGetter entityGetter, 
            ILogger<OpenCameraFromLinkHandler> logger,
            ICameraPresenterService cameraPresenterService)
        {
            _entityGetter = entityGetter;
            _logger = logger;
            _cameraPresenterService = cameraPresenterService;
        }

        public async Task<bool> TryHandleAsync(string path)
        {
	        var splitPath = path.Split('/');
	        
	        // Exactly two segments with a case-insensitive camera prefix are required, so Camera/x
	        // is accepted while camera/a/b or a bare camera is rejected.
	        if (splitPath.Length != 2 || !splitPath[0].EqualsIgnoreCase(CAMERA_STRING))
	        {
		        return false;
	        }
	        
	        var relatedEntityGuids = ExtractEntityGuids(splitPath[1]);
	        var relatedEntities = await GetRelatedEntitiesAsync(relatedEntityGuids);
	        await ProcessCameraEntitiesAsync(relatedEntities);

	        return true;
        }

        private IEnumerable<Guid> ExtractEntityGuids(string path)
        {
	        // Because this is an iterator, parsing and its warnings run only when the entity
	        // getter enumerates the sequence.
	        foreach (var value in path.Split(ENTITY_GUID_SEPARATOR))
	        {
		        if (Guid.TryParse(value, out var entityId))
		        {
			        yield return entityId;
		        }
		        else
		        {
			        _logger.LogWarning("Invalid entity in link: {cameraEntityId}", value);
		        }
	        }
        }

        private Task<List<IEntity>> GetRelatedEntitiesAsync(IEnumerable<Guid> entityIds)
        {
	        return _entityGetter.GetEntitiesAsync<IEntity>(entityIds);
        }
        
        private Task ProcessCameraEntitiesAsync(List<IEntity> entities)
        {
	        // An empty result, from no valid ids or no matching entities, only logs a warning and
	        // shows nothing.
	        if (entities.Count == 0)
	        {
		        _logger.LogWarning("No entities found");
		        return Task.CompletedTask;
	        }

	        return _cameraPresenterService.ShowCameraFromEntities(entities, cancellationToken: default);
        }
    }
}
