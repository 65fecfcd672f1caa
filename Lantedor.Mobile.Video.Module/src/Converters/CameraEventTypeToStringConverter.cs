/*
 * Maps each CameraEventTypeFilter value to its localized resource text and maps that text back to
 * the filter value. Both directions use the same five resource keys.
 */
using Lantedor.Mobile.Core.Converter;
using Lantedor.Resources;

namespace Lantedor.Mobile.Video.Converters
{
    public class CameraEventTypeToStringConverter : ValueConverter<CameraEventTypeFilter, string>
    {
        /// <summary>
        /// The text is compared with == against each current resource string, which is an ordinal,
        /// case-sensitive match, and the first key that matches wins.
        /// </summary>
        public override CameraEventTypeFilter ConvertBack(string cameraEventType)
        {
            if (cameraEventType == ResourcesProvider.GetString("STR_ANALYTICS"))
            {
                return CameraEventTypeFilter.Analytics;
            }
            else if (cameraEventType == ResourcesProvider.GetString("STR_BOOKMARKS"))
            {
                return CameraEventTypeFilter.Bookmarks;
            }
            else if (cameraEventType == ResourcesProvider.GetString("STE_EVENT_CAMERA_ARCHIVEFILEDELETED"))
            {
                return CameraEventTypeFilter.FileDeleted;
            }
            else if (cameraEventType == ResourcesProvider.GetString("STE_EVENT_CAMERA_MOTION"))
            {
                return CameraEventTypeFilter.Motion;
            }
            else if (cameraEventType == ResourcesProvider.GetString("STR_RECORDING"))
            {
                return CameraEventTypeFilter.Recording;
            }
            // Text that matches none of the five strings, including null, falls back to Bookmarks.
            return CameraEventTypeFilter.Bookmarks;
        }

        public override string Convert(CameraEventTypeFilter cameraEventType)
        {
            // A filter value not covered by the switch yields this empty string.
            string eventTypeText = "";

            switch(cameraEventType)
            {
                case CameraEventTypeFilter.Analytics:
                    eventTypeText = ResourcesProvider.GetString("STR_ANALYTICS");
                    break;
                case CameraEventTypeFilter.Bookmarks:
                    eventTypeText = ResourcesProvider.GetString("STR_BOOKMARKS");
                    break;
                case CameraEventTypeFilter.FileDeleted:
                    eventTypeText = ResourcesProvider.GetString("STE_EVENT_CAMERA_ARCHIVEFILEDELETED");
                    break;
                case CameraEventTypeFilter.Motion:
                    eventTypeText = ResourcesProvider.GetString("STE_EVENT_CAMERA_MOTION");
                    break;
                case CameraEventTypeFilter.Recording:
                    eventTypeText = ResourcesProvider.GetString("STR_RECORDING");
                    break;
            }

            return eventTypeText;
        }
    }
}
