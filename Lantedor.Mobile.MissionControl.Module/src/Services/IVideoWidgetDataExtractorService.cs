/*
 * Builds video widget data from arbitrary items, using the given seek time.
 */
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Core.Services;

namespace Lantedor.Mobile.MissionControl.Services;

public interface IVideoWidgetDataExtractorService
{
    Task<IList<VideoWidgetData>> ExtractVideosAsync(IList<object> items, DateTime seekTime);
}
