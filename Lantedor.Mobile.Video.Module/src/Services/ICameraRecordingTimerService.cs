/*
 * Contract exposing a settable recording time limit, the read-only elapsed recording time, and an
 * event carrying elapsed time.
 */
namespace Lantedor.Mobile.Video.Services;

public interface ICameraRecordingTimerService
{
    TimeSpan MaxRecordingTime { get; set; }

    TimeSpan RecordingTimeElapsed { get; }

    event EventHandler<TimeSpan>? RecordingTimeElapsedChanged;
}
