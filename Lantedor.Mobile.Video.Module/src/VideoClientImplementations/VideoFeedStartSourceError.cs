/*
 * Possible outcomes of starting a video feed source; NONE is zero, so it is the default value.
 */
namespace Lantedor.Mobile.Video.VideoClientImplementations;

public enum VideoFeedStartSourceError
{
    NONE = 0,
    FORBIDDEN = 1,
    NOT_FOUND = 2,
    SERVER_ERROR = 3,
    UNKNOWN = 4
}
