/*
 * Keeps human-readable text for each stream property of the attached video client, keyed by
 * StreamInfoKey, and raises InfoChanged with the key that was touched. Subscribing hooks the
 * client's frame, raw H.264, speed, state and streaming status events. It then calls the same
 * handlers once to seed values from the client's current info. Each handler reads the base class's
 * VideoClient property rather than its event arguments, so the seed calls can pass null. Values
 * live in a concurrent dictionary, and readers get either one entry or a copied snapshot.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Lantedor.Media.Gateway.Client;
using Lantedor.Media.Gateway.Client.Args;
using Lantedor.Media.Gateway.Client.Common;
using Lantedor.Media.Gateway.Client.Interfaces;
using Lantedor.Mobile.Client.Video;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Timers;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Video.Helpers;
using Lantedor.Mobile.Video.Interfaces;
using Lantedor.Mobile.Video.Pages;
using Lantedor.Mobile.Windows.Controls.Helpers;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace;
using Lantedor.Workspace.SecurityCenterClient;
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Video.VideoClientImplementations
{
    internal class VideoClientVideoStreamInfoImp : VideoClientImpBase, IVideoClientStreamInfoImp
    {
        public event EventHandler<StreamInfoKey> InfoChanged;

        #region Private members
        /// <summary>
        /// Holds only the latest text for each key; a key stays absent until its source value is
        /// first non-null.
        /// </summary>
        private readonly ConcurrentDictionary<StreamInfoKey, string> _streamInformations = new ConcurrentDictionary<StreamInfoKey, string>();
        #endregion

        public VideoClientVideoStreamInfoImp(IEventAggregator eventAggregator)
            : base(eventAggregator)
        {

        }

        public string GetInfo(StreamInfoKey streamInfoKey)
        {
            // Returns null when the key has never been stored.
            _streamInformations.TryGetValue(streamInfoKey, out string value);
            return value;
        }

        public IDictionary<StreamInfoKey, string> GetAllInformations()
        {
            // Returns a copy, so the caller can neither change the stored values nor see later
            // updates.
            return new Dictionary<StreamInfoKey, string>(_streamInformations);
        }

        protected override void SubscribeToVideoClient(IVideoClient videoClient)
        {
            // The base call runs first; the seed calls below read VideoClient, not the videoClient
            // argument.
            base.SubscribeToVideoClient(videoClient);
            if (videoClient != null)
            {
                videoClient.FrameReceived += OnPlayerFrameReceived;
                videoClient.RawH264Received += OnPlayerRawH264Received;
                videoClient.SpeedChanged += OnPlayerSpeedChanged;
                videoClient.StateChanged += OnPlayerStateChanged;
                videoClient.StreamingStatusChanged += OnPlayerStreamingStatusChanged;
            }

            // Update all PlayerState properties that we are interested in
            OnPlayerStreamingStatusChanged(this, null);
            OnPlayerStateChanged(this, null);
            OnPlayerSpeedChanged(this, null);
            UpdateFrameInfo();
        }

        /// <summary>
        /// Removes exactly the handlers added in SubscribeToVideoClient and leaves the stored
        /// values in place for later reads.
        /// </summary>
        protected override void UnsubscribeFromVideoClient(IVideoClient videoClient)
        {
            base.UnsubscribeFromVideoClient(videoClient);
            if (videoClient != null)
            {
                videoClient.FrameReceived -= OnPlayerFrameReceived;
                videoClient.RawH264Received -= OnPlayerRawH264Received;
                videoClient.SpeedChanged -= OnPlayerSpeedChanged;
                videoClient.StateChanged -= OnPlayerStateChanged;
                videoClient.StreamingStatusChanged -= OnPlayerStreamingStatusChanged;
            }
        }

        private void OnPlayerStreamingStatusChanged(object sender, EventArgs e)
        {
            var streamingStatus = VideoClient?.Info?.StreamingStatus;
            if (streamingStatus != null)
            {
                var streamStatusValue = VideoHelper.GetStreamingStatus(streamingStatus.Value);
                _streamInformations.AddOrUpdate(StreamInfoKey.StreamingStatus, streamStatusValue, (key, oldValue) => streamStatusValue);
            }
            // Raised even when no status was available and nothing was stored; the state and speed
            // handlers do the same.
            InfoChanged?.Invoke(this, StreamInfoKey.StreamingStatus);
        }

        private void OnPlayerStateChanged(object sender, EventArgs e)
        {
            var playerState = VideoClient?.Info?.State;
            if (playerState != null)
            {
                var stateValue = VideoHelper.GetPlayerState(playerState.Value);
                _streamInformations.AddOrUpdate(StreamInfoKey.State, stateValue, (key, oldValue) => stateValue);
            }
            InfoChanged?.Invoke(this, StreamInfoKey.State);
        }

        private void OnPlayerSpeedChanged(object sender, EventArgs e)
        {
            var playSpeed = VideoClient?.Info?.PlaySpeed;
            if (playSpeed != null)
            {
                // A speed of 2 becomes "2x".
                var speedValue = $"{playSpeed.Value}x";
                _streamInformations.AddOrUpdate(StreamInfoKey.Speed, speedValue, (key, oldValue) => speedValue);
            }
            InfoChanged?.Invoke(this, StreamInfoKey.Speed);
        }

        private void OnPlayerRawH264Received(object sender, ReceiveRawH264Args e)
        {
            // Both frame paths refresh the same values, so whichever one the client uses drives
            // the updates.
            UpdateFrameInfo();
        }

        private void OnPlayerFrameReceived(object sender, FrameEventArgs e)
        {
            UpdateFrameInfo();
        }

        /// <summary>
        /// Reads every per-frame statistic from the current client info. Frame rate and bit rate
        /// raise InfoChanged on every call that has a value. Video format, stream usage and
        /// reception delay raise it only when their text is new or differs from the stored text.
        /// </summary>
        private void UpdateFrameInfo()
        {
            var frameRateValue = VideoClient?.Info?.FrameRate;
            if (frameRateValue != null)
            {
                // A frame rate of 30 becomes "30 fps".
                var frameRateString = $"{frameRateValue} fps";
                _streamInformations.AddOrUpdate(StreamInfoKey.FrameRate, frameRateString, (key, oldValue) => frameRateString);
                InfoChanged?.Invoke(this, StreamInfoKey.FrameRate);
            }

            var bitRateValue = VideoClient?.Info?.BitRate;
            if (bitRateValue != null)
            {
                var bitRateString = StringHelper.GetSmartBitRate(bitRateValue.Value);
                _streamInformations.AddOrUpdate(StreamInfoKey.BitRate, bitRateString, (key, oldValue) => bitRateString);
                InfoChanged?.Invoke(this, StreamInfoKey.BitRate);
            }

            var videoFormatValue = VideoClient?.Info?.CurrentVideoFormat;
            if (videoFormatValue != null)
            {
                // Enum.GetName gives the member name for the format value, or null if the value is
                // not a defined member.
                var videoFormatName = System.Enum.GetName(typeof(SupportedVideoFormat), videoFormatValue.Value);
                if (!_streamInformations.ContainsKey(StreamInfoKey.VideoFormat) || videoFormatName != _streamInformations[StreamInfoKey.VideoFormat])
                {
                    _streamInformations.AddOrUpdate(StreamInfoKey.VideoFormat, videoFormatName, (key, oldValue) => videoFormatName);
                    InfoChanged?.Invoke(this, StreamInfoKey.VideoFormat);
                }
            }

            var streamUsageValue = VideoClient?.Info?.Usage;
            if (streamUsageValue != null)
            {
                var streamUsageName = Enum.GetName(typeof(StreamUsage), streamUsageValue.Value);
                if (!_streamInformations.ContainsKey(StreamInfoKey.StreamUsage) || streamUsageName != _streamInformations[StreamInfoKey.StreamUsage])
                {
                    _streamInformations.AddOrUpdate(StreamInfoKey.StreamUsage, streamUsageName, (key, oldValue) => streamUsageName);
                    InfoChanged?.Invoke(this, StreamInfoKey.StreamUsage);
                }
            }
            // Reception delay is read only when the client is the concrete VideoClient and its
            // transport is a MobileTransportClient; other clients leave this key untouched.
            if (VideoClient is VideoClient { TransportClient: MobileTransportClient mobileTransportClient })
            {
                // The delay is divided by 1000 and formatted with the current culture, so 250
                // becomes "0.25" where the decimal separator is a period.
                var receptionDelay = (mobileTransportClient.ReceptionDelay / 1000d).ToString();
                if (!_streamInformations.ContainsKey(StreamInfoKey.ReceptionDelay) || receptionDelay != _streamInformations[StreamInfoKey.ReceptionDelay])
                {
                    _streamInformations.AddOrUpdate(StreamInfoKey.ReceptionDelay, receptionDelay, (key, oldValue) => receptionDelay);
                    InfoChanged?.Invoke(this, StreamInfoKey.ReceptionDelay);
                }
            }
        }
    }
}
