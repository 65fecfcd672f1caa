/*
 * Declares the stored video preferences on top of the shared settings contract: filters and
 * offline-entity toggles for the camera events report and for adding cameras to multi-video, plus
 * the live stream's aspect ratio, resolution and frame rate.
 */
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Services;

namespace Lantedor.Mobile.Video.PersistentSettings;

public interface IVideoPersistentSettings : IPersistentSettings
{
    bool CameraEventsReportShowOfflineEntities { get; set; }

    ISet<string> CameraEventsReportEntityTypesFilter { get; set; }

    AspectRatio LiveStreamAspectRatio { get; set; }

    int LiveStreamResolutionWidth { get; set; }

    int LiveStreamResolutionHeight { get; set; }

    ISet<string> MultiVideoAddCameraEntityTypesFilter { get; set; }

    bool MultiVideoAddCameraShowOfflineEntities { get; set; }

    int LiveStreamFrameRate { get; set; }
}
