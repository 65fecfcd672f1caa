/*
 * Returns the initialized preset service for the map with the given Guid.
 */
namespace Lantedor.Mobile.Maps.Interfaces;

public interface IMapPresetsService
{
    IInitializedMapPresetsService ForMap(Guid map);
}
