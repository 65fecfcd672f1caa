/*
 * Stream selection choices used by IVideoStreamSelector.SelectStreamBasedOn: the highest or the
 * lowest resolution stream matching the maximum frame rate.
 */
namespace Lantedor.Mobile.Video;

public enum VideoStreamSelectionStrategy
{
    Automatic,
    Lowest
}
