namespace Lantedor.Media.Gateway.Client.Common
{
    /// <summary>
    /// Available extensions to the API types
    /// </summary>
    public static class Extension
    {
        /// <summary>
        /// Indicates whether the given status prevents the stream from being played
        /// </summary>
        /// <param name="status">The target status</param>
        /// <returns>True if the stream cannot be played with this status</returns>
        public static bool IsImpossibleToPlay(this StreamingConnectionStatus status)
        {
            // Lists the statuses treated as terminal for playback; any status missing from this
            // list, including new ones, counts as playable.
            switch (status)
            {
                case StreamingConnectionStatus.CouldNotGetData:
                case StreamingConnectionStatus.CouldNotGetDataFromUnit:
                case StreamingConnectionStatus.VirtualCameraNoOutput:
                case StreamingConnectionStatus.NotEnoughBandwidth:
                case StreamingConnectionStatus.DatabaseUpgradeRequired:
                case StreamingConnectionStatus.StreamUnreachable:
                case StreamingConnectionStatus.Blocked: 
                case StreamingConnectionStatus.ConnectionNotSuccessful: 
                case StreamingConnectionStatus.UnauthorizedToken:
                    return true;
            }
            return false;
        }
    }
}
