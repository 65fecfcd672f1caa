using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Services;

namespace Lantedor.Mobile.Maps.PersistentSettings
{
    /// <summary>
    /// This object contains all the persisted settings for the Maps module.
    /// </summary>
    internal sealed class MapsPersistentSettings : PersistentSettingsBase, IMapsPersistentSettings
    {
        /// <summary>
        /// Key for the favorite map presets.
        /// </summary>
        private const string FavoriteMapPresetsKey = "{4E7531A9-B086-4718-89D1-2A9A543FDE39}";

        /// <summary>
        /// Key for the entity types selected to be filtered in the map browser.
        /// </summary>
        private const string MapFilterAllowedEntityTypesKey = "{F03BA992-CC0A-4F04-AEF0-3ED280EA4BB7}";

        /// <summary>
        /// Key for the option to show offline entities.
        /// </summary>
        private const string MapFilterShowOfflineUsersKey = "{976C4C02-4D07-42AF-BE29-B5A1C8BFAE75}";

        /// <summary>
        /// The service allowing to filter entity types.
        /// </summary>
        private readonly IAllowedEntityTypeService _allowedEntityTypeService;
        
        /// <summary>
        /// The serialization service.
        /// </summary>
        private readonly ISerializationService _serializationService;

        /// <inheritdoc/>
        public Dictionary<Guid, Dictionary<Guid, List<string>>> FavoriteMapPresets
        {
            get
            {
                // A missing setting reads as null and yields an empty dictionary rather than null.
                string? favoriteMapPresets = ReadSetting<string>(FavoriteMapPresetsKey, null);

                // Deserialization returning null also falls back to an empty dictionary, so
                // callers never see null.
                return favoriteMapPresets != null ? _serializationService.DeserializeObject<Dictionary<Guid, Dictionary<Guid, List<string>>>>(favoriteMapPresets) ?? new Dictionary<Guid, Dictionary<Guid, List<string>>>() : new Dictionary<Guid, Dictionary<Guid, List<string>>>();
            }

            // The whole dictionary is serialized and written at once; changing a returned
            // dictionary in place is not persisted until it is assigned back.
            set
            {
                string serializedFavoritesmapShelf = _serializationService.SerializeObject(value);
                WriteSetting(FavoriteMapPresetsKey, serializedFavoritesmapShelf, nameof(FavoriteMapPresets));
            }
        }

        public ISet<string> MapFilterSelectedEntityTypes
        {
            get
            {
                string? filteredMapEntityTypes = ReadSetting<string>(MapFilterAllowedEntityTypesKey, null);

                // Types are stored as one string joined by '|', for example "Cameras|Doors"; an
                // empty or missing value gives an empty list.
                ICollection<string> savedEntityTypes = filteredMapEntityTypes is { Length: > 0 } types ? types.Split('|').ToList() : new List<string>();
                // Saved types are passed through the allowed entity type service before being
                // returned as a set, so the result can differ from what was written.
                return _allowedEntityTypeService.RetrieveFrom(ref savedEntityTypes).ToHashSet();
            }

            // A null set is written as null and reads back as empty; type names containing '|'
            // would split into several on read.
            set => WriteSetting(MapFilterAllowedEntityTypesKey, value != null ? string.Join("|", value) : null, nameof(MapFilterSelectedEntityTypes));
        }

        public bool MapFilterShowOfflineUsers
        {
            // Defaults to false when never saved.
            get => ReadSetting(MapFilterShowOfflineUsersKey, false);
            set => WriteSetting(MapFilterShowOfflineUsersKey, value, nameof(MapFilterShowOfflineUsers));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MapsPersistentSettings"/> class.
        /// </summary>
        /// <param name="persistentStorageService">The service allowing to write to file.</param>
        /// <param name="allowedEntityTypeService">The service allowing to filter entity types.</param>
        /// <param name="serializationService">The serialization service.</param>
        public MapsPersistentSettings(IPersistentStorageService persistentStorageService, IAllowedEntityTypeService allowedEntityTypeService, ISerializationService serializationService)
            : base(persistentStorageService)
        {
            _allowedEntityTypeService = allowedEntityTypeService;
            _serializationService = serializationService;
        }
    }
}
