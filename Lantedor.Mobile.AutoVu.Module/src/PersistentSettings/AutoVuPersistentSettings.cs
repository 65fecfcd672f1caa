/*
 * Persists AutoVu preferences through the base ReadSetting and WriteSetting calls, each under a
 * fixed GUID key. Entity-type sets are stored as a single string joined with '|' and split back on
 * read. The plate report set is also passed through the allowed entity type service given to the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Mobile.AutoVu;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Services;

namespace Lantedor.Mobile.AutoVu.PersistentSettings;

/// <summary>
/// AutoVu module persistent settings implementation.
/// </summary>
internal sealed class AutoVuPersistentSettings : PersistentSettingsBase, IAutoVuPersistentSettings
{
    private const string PlateReportShowOfflineEntitiesKey = "{2dfeaab1-fb93-4231-a89c-478cae71470d}";
    private const string PlateReportEntityTypesFilterKey = "{bb948ce3-d964-443c-8267-76bbbed6128f}";
    private const string HitRulesEntityTypesFilterKey = "{77a65d21-47e6-4e89-9927-23a896d3b861}";
    private readonly IAllowedEntityTypeService _allowedEntityTypeService;

    /// <inheritdoc/>
    public bool PlateReportShowOfflineEntities
    {
        // Returns false until a value has been written.
        get => ReadSetting(PlateReportShowOfflineEntitiesKey, false);
        set => WriteSetting(PlateReportShowOfflineEntitiesKey, value);
    }

    /// <inheritdoc/>
    public ISet<string> PlateReportEntityTypesFilter
    {
        get
        {
            var result = ReadSetting<string>(PlateReportEntityTypesFilterKey);
            // A null or empty stored string yields an empty list. For example, "Hotlists|Permits"
            // becomes two entries before RetrieveFrom, which takes the list by reference.
            ICollection<string> setting = result != null && result.Any() ? result.Split('|').ToList() : new List<string>();
            return _allowedEntityTypeService.RetrieveFrom(ref setting).ToHashSet();
        }
        // Writing null stores null, while an empty set stores an empty string; both read back as
        // an empty set.
        set => base.WriteSetting(PlateReportEntityTypesFilterKey, value != null ? string.Join("|", value) : null);
    }

    /// <inheritdoc/>
    public ISet<string> HitRulesEntityTypesFilter
    {
        get
        {
            var result = ReadSetting<string>(HitRulesEntityTypesFilterKey);
            // Unlike the plate report filter, this set is returned without going through the
            // allowed entity type service, and repeated names collapse into one entry.
            return result != null && result.Any() ? result.Split('|').ToHashSet() : new HashSet<string>();
        }
        set => base.WriteSetting(HitRulesEntityTypesFilterKey, value != null ? string.Join("|", value) : null);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AutoVuPersistentSettings"/> class.
    /// </summary>
    public AutoVuPersistentSettings(IPersistentStorageService persistentStorageService, IAllowedEntityTypeService allowedEntityTypeService)
        : base(persistentStorageService)
    {
        _allowedEntityTypeService = allowedEntityTypeService;
    }
}
