/*
 * Broadcast event whose bool payload reports the outcome of processing a snapshot.
 */
namespace Lantedor.Mobile.Video.BroadcastEvents;

public class VideoSnapshotProcessedEvent : Core.Events.BroadcastEvent<bool>
{
}
