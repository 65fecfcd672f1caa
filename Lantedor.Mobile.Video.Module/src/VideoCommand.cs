/*
 * Playback commands for playing, pausing, going live, jumping back and moving between segments.
 */
namespace Lantedor.Mobile.Video;
public enum VideoCommand
{
    Play,
    Pause,
    GoLive,
    JumpBack,
    NextSegment,
    PreviousSegment,
}
