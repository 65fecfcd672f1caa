using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    /// <summary>
    /// Determines how to handle video when the alarm is triggered.
    /// </summary>
    public class AlarmVideoMode
    {
        /// <summary>
        /// Live shows only the live stream. The combined modes below open two camera tiles at once.
        /// </summary>
        public const string Live = "Live";

        /// <summary>
        /// Playback shows recorded video only. LiveAndPlayback pairs it with a live tile.
        /// </summary>
        public const string Playback = "Playback";

        /// <summary>
        /// Will play two camera tiles simultaneously. One in live and one in playback.
        /// </summary>
        public const string LiveAndPlayback = "LiveAndPlayback";

        /// <summary>
        /// Will play two camera tiles simultaneously. One in live and one from a number of images before the alarm (configurable).
        /// </summary>
        public const string LiveAndStillFrames = "LiveAndStillFrames";

        /// <summary>
        /// Will play from a number of images before the alarm (configurable).
        /// </summary>
        public const string StillFrames = "StillFrames";

        /// <summary>
        /// Holds all five video modes. The two StillFrames modes rely on a configurable number of
        /// images taken before the alarm.
        /// </summary>
        public static List<string> Values { get; private set; } = new List<string> { Live, Playback, LiveAndPlayback, LiveAndStillFrames, StillFrames };
    }
}
