/*
 * Contract to register a set of map objects and to unregister one synchronously.
 */
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Interfaces.Services;
public interface IIntrusionDetectionService
{
    Task RegisterMapObjects(IEnumerable<IMapObject> allMapObjects);

    void UnregisterMapObject(IMapObject mapObject);
}
