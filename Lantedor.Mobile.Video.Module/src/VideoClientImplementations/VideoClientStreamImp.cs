/*
 * Turns data from the current video client into IVideoData and raises it through DataReceived.
 * MJPEG frames are wrapped as they arrive, and raw H.264 data is wrapped together with the SPS and
 * PPS positions from its frame info when present. Both overrides chain to the base class, so these
 * handlers follow its client swaps and teardown.
 */
using System;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.UI.Video;
using Lantedor.Mobile.UI.Video.H264;
using Lantedor.Mobile.UI.Video.MJPEG;
using Lantedor.Mobile.Video.Interfaces;
using Lantedor.Media.Gateway.Client.Args;
using Lantedor.Media.Gateway.Client.Common;
using Lantedor.Media.Gateway.Client.Interfaces;

namespace Lantedor.Mobile.Video.VideoClientImplementations
{
    internal class VideoClientStreamImp : VideoClientImpBase, IVideoClientStreamImp
    {
        public event EventHandler<IVideoData> DataReceived;

        public VideoClientStreamImp(IEventAggregator eventAggregator) : base(eventAggregator) { }

        protected override void SubscribeToVideoClient(IVideoClient videoClient)
        {
            // The base call runs first, so the mode-change hook fires before the frame handlers
            // are attached.
            base.SubscribeToVideoClient(videoClient);
            videoClient.FrameReceived += OnPlayerFrameReceived;
            videoClient.RawH264Received += OnPlayerRawH264Received;
        }

        protected override void UnsubscribeFromVideoClient(IVideoClient videoClient)
        {
            base.UnsubscribeFromVideoClient(videoClient);
            videoClient.FrameReceived -= OnPlayerFrameReceived;
            videoClient.RawH264Received -= OnPlayerRawH264Received;
        }

        private void OnPlayerFrameReceived(object sender, FrameEventArgs e)
        {
            DataReceived?.Invoke(this, new MJPEGVideoData(e.Data));
        }
        
        private void OnPlayerRawH264Received(object sender, ReceiveRawH264Args e)
        {
            H264VideoData videoData = new H264VideoData(e.Data);
            // Positions are copied only when the frame info carries them; otherwise the data keeps
            // whatever positions H264VideoData starts with.
            if (e.FrameInfo?.Sps != null)
                videoData.SPSPosition = new NALPosition { Offset = e.FrameInfo.Sps.Offset, Size = e.FrameInfo.Sps.Size };
            if (e.FrameInfo?.Pps != null)
                videoData.PPSPosition = new NALPosition { Offset = e.FrameInfo.Pps.Offset, Size = e.FrameInfo.Pps.Size };

            DataReceived?.Invoke(this, videoData);
        }
    }
}
