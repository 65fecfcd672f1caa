/*
 * Lists the four states a video jitter buffer can be in.
 */
namespace Lantedor.Mobile.Client.Video
{
	public enum JitterBufferState
	{
		Buffering,
		Running,
		Passthrough,
		Disabled
	}
}
