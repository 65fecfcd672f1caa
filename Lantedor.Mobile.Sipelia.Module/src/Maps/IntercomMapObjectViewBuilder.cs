/*
 * Builds pin views for intercom objects, using priority 0 and a fixed builder id. CreateViewsAsync
 * skips any input that is not an IntercomMapObject and creates one view for each remaining object,
 * all sharing the injected map service. The work runs synchronously and is returned as a completed
 * task; Dispose does nothing.
 */
using Lantedor.Workspace.Components.Maps;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Sipelia.Maps;

internal sealed class IntercomMapObjectViewBuilder : IMapObjectViewBuilder
{
    private IMapService _mapService;

    public Guid UniqueId => new("a03b5206-b5b1-4537-a3fc-b96d67daa063"); 

    public int Priority { get; } = 0;
    
    public IntercomMapObjectViewBuilder(
        IMapService mapService)
    {
        _mapService = mapService;
    }
    
    public Task<IList<IMapObjectView>> CreateViewsAsync(IEnumerable<IMapObject> mapObjects)
    {
        var result = 
            mapObjects
                .OfType<IntercomMapObject>()
                .Select(mo => new IntercomMapObjectView(_mapService, mo))
                .Cast<IMapObjectView>()
                .ToList();
        
        return Task.FromResult((IList<IMapObjectView>)result);
    }

    public void Dispose()
    {
    }
}
