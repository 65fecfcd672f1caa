/*
 * Returns the available map engine implementations as a read-only collection.
 */
using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Mobile.Maps.Services;

public interface IMapEngineService
{
    IReadOnlyCollection<IMapEngineImplementation> GetMapEngines();
}
