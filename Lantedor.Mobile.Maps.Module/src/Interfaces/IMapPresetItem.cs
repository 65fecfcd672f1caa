/*
 * A map preset list item with its geographic bounds and flags for default view and favorite.
 */
using Lantedor.Client;
using Lantedor.Mobile.Interfaces.Data;

namespace Lantedor.Mobile.Maps.Interfaces;

public interface IMapPresetItem : IListBaseItem
{
    IBounds GeoBounds { get; }
    bool IsDefaultView { get; set; }
    bool IsFavorite { get; set; }
}
