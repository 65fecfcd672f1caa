/*
 * Turns a mixed list of alarms, alarm instances and other entities into video widget entries for a
 * given seek time. Alarms and alarm instances go through the alarm service, and only the
 * VideoWidgetData items among their relevant entities are kept. Other entities go through the
 * camera extractor, and each camera found becomes a widget at the seek time.
 */
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.MissionControl.Services;

internal class VideoWidgetDataExtractorService : IVideoWidgetDataExtractorService
{
    private readonly IAlarmService _alarmService;
    private readonly ICameraExtractorService _cameraExtractorService;

    public VideoWidgetDataExtractorService(IAlarmService alarmService, ICameraExtractorService cameraExtractorService)
    {
        _alarmService = alarmService;
        _cameraExtractorService = cameraExtractorService;
    }

    public async Task<IList<VideoWidgetData>> ExtractVideosAsync(IList<object> items, DateTime seekTime)
    {
        var videos = new List<VideoWidgetData>();
        foreach (object i in items)
        {
            if (i is IAlarmEntity alarmEntity)
            {
                // The first active instance is preferred; with none, the alarm entity itself is
                // used to find relevant entities.
                var instance = _alarmService.GetEntityActiveAlarms(alarmEntity)?.FirstOrDefault();
                var datas = instance is null ?
                    await _alarmService.GetRelevantEntities(alarmEntity, seekTime) :
                    await _alarmService.GetRelevantEntities(instance, seekTime);

                videos.AddRange(datas.OfType<VideoWidgetData>());
            }
            else if (i is Lantedor.Mobile.Interfaces.Services.IAlarmInstance instance)
            {
                videos.AddRange((await _alarmService.GetRelevantEntities(instance, seekTime)).OfType<VideoWidgetData>());
            }
            else if (i is IEntity entity)
            {
                // Each entity is passed alone in a one-item list, and every camera returned gets a
                // widget positioned at seekTime.
                IEnumerable<ICameraEntity> cameraEntities = await _cameraExtractorService.ExtractCamerasAsync(new List<IEntity> { entity });

                foreach (var camera in cameraEntities.OfType<ICameraEntity>())
                {
                    videos.Add(new VideoWidgetData(camera, seekTime));
                }
            }
        }

        return videos;
    }
}
