/*
 * Persisted map settings: selected entity types, whether offline users show (read by the mobiles
 * provider for stopped apps), and favorite presets keyed by two Guids.
 */
using Lantedor.Mobile.Core.Services;

namespace Lantedor.Mobile.Maps.PersistentSettings;

public interface IMapsPersistentSettings : IPersistentSettings
{
    ISet<string>? MapFilterSelectedEntityTypes { get; set; }
    bool MapFilterShowOfflineUsers { get; set; }

    Dictionary<Guid, Dictionary<Guid, List<string>>> FavoriteMapPresets { get;set; }
}
