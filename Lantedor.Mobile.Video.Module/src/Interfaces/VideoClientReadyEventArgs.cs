/*
 * Carries the player id and video client for an event raised when a video client becomes ready;
 * both values are fixed at construction.
 */
using Lantedor.Media.Gateway.Client.Interfaces;
using Lantedor.Mobile.Video.Data;

namespace Lantedor.Mobile.Video.Interfaces
{
    internal class VideoClientReadyEventArgs : EventArgs
    {
        public PlayerId PlayerId { get; }
        public IVideoClient VideoClient { get; }

        public VideoClientReadyEventArgs(PlayerId id, IVideoClient videoClient)
        {
            PlayerId = id;
            VideoClient = videoClient;
        }
    }
}
