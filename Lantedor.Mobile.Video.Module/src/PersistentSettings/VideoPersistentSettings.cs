/*
 * Stores video-related user settings through the base class's ReadSetting and WriteSetting, each
 * under a fixed key and with a default returned when nothing is stored. The two entity type
 * filters are saved as one '|'-joined string and split back into a set on read. The camera events
 * report filter also passes through the allowed entity type service on read, while the multi-video
 * filter is returned as stored. Live stream settings fall back to 320x240 at 8 frames per second
 * and the default aspect ratio.
 */
using System.Collections.Generic;
using System.Linq;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.PersistentSettings;

namespace Lantedor.Mobile.Video.PersistentSettings;

internal sealed class VideoPersistentSettings : PersistentSettingsBase, IVideoPersistentSettings
{
    private const AspectRatio DefaultLiveStreamAspectRatio = default;
    private const int DefaultLiveStreamFrameRate = 8;
    private static readonly int DefaultLiveStreamResolutionWidth = 320;
    private static readonly int DefaultLiveStreamResolutionHeight = 240;

    /// <summary>
    /// Storage keys. Changing one makes values saved under the old key unreachable.
    /// </summary>
    private const string CameraEventsReportShowOfflineEntitiesKey = "{d9f91d8c-4d5c-4990-a27c-432d9b7c781d}";
    private const string CameraEventsReportEntityTypesFilterKey = "{d9eb3b19-0a93-48ef-b251-33c03f76441d}";
    private const string LiveStreamAspectRatioKey = "{E4A6C3E8-B64B-48A7-BE94-AAD3D0199ED5}";
    private const string LiveStreamResolutionWidthKey = "{9834BD0D-6897-48CE-A50C-4A843870E93C}";
    private const string LiveStreamResolutionHeightKey = "{35921B39-021B-47D1-9DF6-A9290C1541B6}";
    private const string MultiVideoAddCameraEntityTypesFilterKey = "{bc506da9-b167-4acb-8065-fd14d8c5a983}";
    private const string MultiVideoAddCameraShowOfflineEntitiesKey = "{d9e556ef-9ed7-4404-ac41-bff6253b00b1}";
    private const string LiveStreamFrameRateKey = "{4FA60F9F-BCF4-4E7A-89B2-914CFCAE8FC6}";
    private readonly IAllowedEntityTypeService _allowedEntityTypeService;

    public bool CameraEventsReportShowOfflineEntities
    {
        get => ReadSetting(CameraEventsReportShowOfflineEntitiesKey, false);
        set => WriteSetting(CameraEventsReportShowOfflineEntitiesKey, value);
    }

    public ISet<string> CameraEventsReportEntityTypesFilter
    {
        get
        {
            // Example: a stored "a|b" gives the list a, b; null or empty gives an empty list. The
            // list goes to RetrieveFrom by reference, and the sequence it returns is turned into a
            // set.
            var rawValue = ReadSetting<string?>(CameraEventsReportEntityTypesFilterKey, null);
            ICollection<string> entityTypeIds = string.IsNullOrEmpty(rawValue)
                ? new System.Collections.Generic.List<string>()
                : rawValue.Split('|').ToList();

            return _allowedEntityTypeService.RetrieveFrom(ref entityTypeIds).ToHashSet();
        }
        // A null set writes null. An empty set writes an empty string, which reads back as an
        // empty set. Entries must not contain the '|' separator.
        set => WriteSetting(CameraEventsReportEntityTypesFilterKey, value != null ? string.Join("|", value) : null);
    }

    public bool MultiVideoAddCameraShowOfflineEntities
    {
        get => ReadSetting(MultiVideoAddCameraShowOfflineEntitiesKey, false);
        set => WriteSetting(MultiVideoAddCameraShowOfflineEntitiesKey, value);
    }

    public ISet<string> MultiVideoAddCameraEntityTypesFilter
    {
        get
        {
            var rawValue = ReadSetting<string?>(MultiVideoAddCameraEntityTypesFilterKey, null);
            // Unlike the report filter, no allowed-type filtering is applied; duplicate entries
            // collapse in the set.
            return string.IsNullOrEmpty(rawValue)
                ? new System.Collections.Generic.HashSet<string>()
                : rawValue.Split('|').ToHashSet();
        }
        // The same storage format and '|' rule apply as for the report filter.
        set => WriteSetting(MultiVideoAddCameraEntityTypesFilterKey, value != null ? string.Join("|", value) : null);
    }

    public AspectRatio LiveStreamAspectRatio
    {
        get => ReadSetting(LiveStreamAspectRatioKey, DefaultLiveStreamAspectRatio);
        set => WriteSetting(LiveStreamAspectRatioKey, value);
    }

    public int LiveStreamResolutionWidth
    {
        get => ReadSetting(LiveStreamResolutionWidthKey, DefaultLiveStreamResolutionWidth);
        set => WriteSetting(LiveStreamResolutionWidthKey, value);
    }

    public int LiveStreamResolutionHeight
    {
        get => ReadSetting(LiveStreamResolutionHeightKey, DefaultLiveStreamResolutionHeight);
        set => WriteSetting(LiveStreamResolutionHeightKey, value);
    }

    public int LiveStreamFrameRate
    {
        get => ReadSetting(LiveStreamFrameRateKey, DefaultLiveStreamFrameRate);
        set => WriteSetting(LiveStreamFrameRateKey, value);
    }
  
    /// <summary>
    /// The storage service goes to the base class; only the report filter's getter uses the allowed
    /// entity type service.
    /// </summary>
    public VideoPersistentSettings(IPersistentStorageService persistentStorageService, IAllowedEntityTypeService allowedEntityTypeService)
        : base(persistentStorageService)
    {
        _allowedEntityTypeService = allowedEntityTypeService;
    }
}
