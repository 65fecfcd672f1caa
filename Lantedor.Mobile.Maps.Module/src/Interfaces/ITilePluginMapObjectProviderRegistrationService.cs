/*
 * Exposes an event carrying tile plugin map object providers when they are initialized or added.
 */
using Lantedor.Workspace.Services;

namespace Lantedor.Mobile.Maps.Interfaces;

public interface ITilePluginMapObjectProviderRegistrationService
{
    event EventHandler<IEnumerable<ITilePluginMapObjectProvider>>? TilePluginMapObjectProvidersInitOrAdded;
}
