/*
 * Disposable contract for starting and stopping the tracking of map objects, either one at a time,
 * as a batch, or all at once.
 */
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Interfaces.Services;
public interface IIntrusionDetectionMapObjectViewSynchronizer : IDisposable
{
    Task KeepTrackOfAsync(IEnumerable<IMapObject> mapObjects);

    Task KeepTrackOfAsync(IMapObject mapObject);

    Task StopKeepingTrackOfAsync(IMapObject mapObject);

    Task StopKeepingTrackOfAllAsync();
}
