/*
 * Stores mission control filter preferences through the base settings class, and keeps the
 * incident filter and the incident trigger filter apart under separate keys. Each filter has a
 * show-offline flag and a set of allowed entity type strings. A set is saved as one pipe-joined
 * string. On every read it is rebuilt by splitting that string and passing the pieces through the
 * allowed entity type service, and the service's result becomes a hash set.
 */
using System.ComponentModel.DataAnnotations;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Interfaces.Services;

namespace Lantedor.Mobile.MissionControl.PersistentSettings
{
    internal class MCPersistentSettings : PersistentSettingsBase, IMCPersistentSettings
    {
        private const string IncidentTriggerFilterShowOfflineEntitiesKey = "{ba1f5e86-7326-4164-922b-dae6ecf03907}";

        private const string IncidentTriggerFilterAllowedEntityTypesKey = "{22e40829-99e0-481c-867b-097ed0becc68}";

        private const string IncidentFilterShowOfflineEntitiesKey = "{9a3eb07e-8c70-4c52-ab0a-efb440e8257b}";

        private const string IncidentFilterAllowedEntityTypesKey = "{fba307f7-71ca-4173-8681-1743912f3155}";

        private readonly IAllowedEntityTypeService _allowedEntityTypeService;

        public bool IncidentTriggerFilterShowOfflineEntities
        {
            // false is the fallback value handed to ReadSetting for this key.
            get => ReadSetting(IncidentTriggerFilterShowOfflineEntitiesKey, false);
            set => WriteSetting(IncidentTriggerFilterShowOfflineEntitiesKey, value);
        }

        public bool IncidentFilterShowOfflineEntities
        {
            get => ReadSetting(IncidentFilterShowOfflineEntitiesKey, false);
            set => WriteSetting(IncidentFilterShowOfflineEntitiesKey, value);
        }

        public ISet<string> IncidentFilterAllowedEntityTypes
        {
            get
            {
                // The (string)null cast picks the string-typed read and makes null the fallback.
                string entityTypes = ReadSetting(IncidentFilterAllowedEntityTypesKey, (string)null);
                // Null, empty or whitespace text gives an empty list. An empty set is saved as "",
                // so it reads back empty rather than as one blank entry, which is what "".Split
                // would produce.
                ICollection<string> retrievedValues = string.IsNullOrWhiteSpace(entityTypes)
                    ? new List<string>()
                    : entityTypes.Split('|').ToList();
                // The list is passed by ref, so the service can replace the variable's collection,
                // but only its return value is used. ToHashSet then drops duplicates from whatever
                // the service returns.
                return _allowedEntityTypeService.RetrieveFrom(ref retrievedValues).ToHashSet();
            }
            // A null set stores null instead of text; the set {"A","B"} is stored as "A|B".
            set => WriteSetting(IncidentFilterAllowedEntityTypesKey, value != null ? string.Join("|", value) : null);
        }

        public ISet<string> IncidentTriggerFilterAllowedEntityTypes
        {
            get
            {
                string entityTypes = ReadSetting(IncidentTriggerFilterAllowedEntityTypesKey, (string)null);
                ICollection<string> retrievedValues = string.IsNullOrWhiteSpace(entityTypes)
                    ? new List<string>()
                    : entityTypes.Split('|').ToList();
                // Same read path as IncidentFilterAllowedEntityTypes, but under the trigger
                // filter's own key.
                return _allowedEntityTypeService.RetrieveFrom(ref retrievedValues).ToHashSet();
            }
            set => WriteSetting(IncidentTriggerFilterAllowedEntityTypesKey, value != null ? string.Join("|", value) : null);
        }

        public MCPersistentSettings(IPersistentStorageService persistentStorageService, IAllowedEntityTypeService allowedEntityTypeService) : base(persistentStorageService)
        {
            _allowedEntityTypeService = allowedEntityTypeService;
        }

    }
}
