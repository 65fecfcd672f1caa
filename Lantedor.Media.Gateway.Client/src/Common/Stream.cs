using System;
using System.Collections.Generic;

namespace Lantedor.Media.Gateway.Client.Common
{
    /// <summary>
    /// Describes a stream request
    /// </summary>
    public class Stream
    {
        /// <summary>
        /// Unique identifier of the stream
        /// </summary>
        public Guid StreamId { get; set; }

        /// <summary>
        /// The selected communication format
        /// </summary>
        public SupportedCommunicationFormat SelectedCommunication { get; set; } = SupportedCommunicationFormat.SignalR;
        
        /// <summary>
        /// Expected video format for streaming
        /// </summary>
        public SupportedVideoFormat? SelectedVideoFormat { get; set; }

        /// <summary>
        /// The guid of the camera streamed
        /// </summary>
        public Guid Camera { get; set; }

        /// <summary>
        /// Usage of the stream, based on the context of the request (HLS only), if applicable
        /// </summary>
        public StreamUsage? LiveStreamUsage { get; set; }

        /// <summary>
        /// Unique connection currently used for this stream (SignalR mode only)
        /// </summary>
        public string SignalRConnectionId { get; set; }

        /// <summary>
        /// The time range of the camera loop currently played (HLS only), if applicable
        /// </summary>
        public SerializableDateTimeSpan Loop { get; set; }

        /// <summary>
        /// The timeline being watched
        /// </summary>
        public SerializableDateTimeSpan Timeline { get; set; }

        /// <summary>
        /// Indicates if the camera has some recordings. Relevant for the client widget.
        /// </summary>
        public bool? HasTimeline { get; set; }

        /// <summary>
        /// The configuration provided by the client of how to consider the video resolution
        /// </summary>
        public List<SupportedVideoFormat> SupportedVideoFormats { get; set; } = new List<SupportedVideoFormat>();

        /// <summary>
        /// The requester browser user-agent, if available
        /// </summary>
        public string UserAgent { get; set; }

        /// <summary>
        /// Contains where we should fetch the configuration (size)
        /// </summary>
        public ConfigurationSource ResolutionSource { get; set; }

        /// <summary>
        /// HTTP only: The user's optional request to transcode a video width.
        /// </summary>
        public int? TranscodingWidth { get; set; }

        /// <summary>
        /// HTTP only: The user's optional request to transcode a video height
        /// </summary>
        public int? TranscodingHeight { get; set; }

        /// <summary>
        /// Contains where we should fetch the configuration (frame rate)
        /// </summary>
        public ConfigurationSource FpsSource { get; set; }

        /// <summary>
        /// HTTP only: The user's optional request to transcode a frame rate.
        /// </summary>
        public double? Fps { get; set; }

        /// <summary>
        /// Video playback speed.
        /// Valid only for streaming from a timeline.
        /// Streaming from HLS uses discrete fixed playback speeds.
        /// </summary>
        public double? Speed { get; set; }

        /// <summary>
        /// Indicates if the user asked for privacy protection
        /// </summary>
        public bool? IsPrivacyProtected { get; set; }
        
        /// <summary>
        /// Passes the call on to both ranges; either one may be null, and the null check skips it.
        /// </summary>
        internal void SanitizeUtcTime()
        {
            Loop?.SanitizeUtcTime();
            Timeline?.SanitizeUtcTime();
        }

        /// <summary>
        /// Create a copy of this instance
        /// </summary>
        public Stream Clone()
        {
            // Loop and Timeline are shared by reference with the clone, while ExtraInfo and
            // SupportedVideoFormats get new collections, so changing the clone's dictionary or
            // list leaves the source alone. UserAgent is not copied, so the clone's ResetMseOnSeek
            // is always false.
            var clone = new Stream
            {
                StreamId = StreamId,
                SelectedCommunication = SelectedCommunication,
                SelectedVideoFormat = SelectedVideoFormat,
                Camera = Camera,
                LiveStreamUsage = LiveStreamUsage,
                SignalRConnectionId = SignalRConnectionId,
                Loop = Loop,
                Timeline = Timeline,
                Speed = Speed,
                ResolutionSource = ResolutionSource,
                TranscodingWidth = TranscodingWidth,
                TranscodingHeight = TranscodingHeight,
                FpsSource = FpsSource,
                Fps = Fps,
                Generation = Generation,
                ExtraInfo = new Dictionary<string, string>(ExtraInfo),
                IsPrivacyProtected = IsPrivacyProtected
            };
            // The list is filled by Add because the clone's initializer already created an empty
            // list.
            foreach (var format in SupportedVideoFormats)
            {
                clone.SupportedVideoFormats.Add(format);
            }
            return clone;
        }

        /// <summary>
        /// Generate a string representation of this instance
        /// </summary>
        public override string ToString()
        {
            // Builds a one-line identity first, then a second line of parameters, so logs show the
            // stream identity ahead of its settings.
            var msg = $"{Camera}/{StreamId} in {SelectedVideoFormat} (SignalR: {SignalRConnectionId}, UserAgent: {UserAgent})";
            var parms = string.Empty;
            parms += $"Selected Communication {SelectedCommunication}";
            if (LiveStreamUsage != null)
                parms += $" LiveStreamUsage {LiveStreamUsage}";
            if (Speed != null)
                parms += $" at {Speed}x";
            // Comparing a nullable int with 0 is true when the value is null, so an unset size
            // still prints as "in x from ...".
            if (TranscodingWidth != 0 && TranscodingHeight != 0)
                parms += $" in {TranscodingWidth}x{TranscodingHeight} from {ResolutionSource}";
            // A null Fps also differs from 0.0, so the frame rate part is printed when Fps is
            // unset too.
            if (Fps != 0.0)
                parms += $" {Fps} fps from {FpsSource}";
            if (Loop != null)
                parms += $" [{Loop}]";
            parms += $" IsPrivacyProtected {IsPrivacyProtected}";

            if (IsPrivacyProtected != null)
                parms += $" IsPrivacyProtected {IsPrivacyProtected}";
            parms += $" Gen#{Generation}";
            msg += "\n" + parms;

            return msg.ToString();
        }

        /// <summary>
        /// Indicates that two stream instances can read and decode the same stream
        /// </summary>
        /// <param name="other">The target instance to compare to.</param>
        public bool IsCompatible(Stream other)
        {
            // The checks run cheapest first; the first mismatch returns false.
            if (SelectedCommunication != other.SelectedCommunication)
                return false;
            // An unset SelectedVideoFormat on this instance makes the streams incompatible.
            if (SelectedVideoFormat == null || !other.SupportedVideoFormats.Contains((SupportedVideoFormat) SelectedVideoFormat))
                return false;
            if (Camera != other.Camera)
                return false;
            if (LiveStreamUsage != other.LiveStreamUsage)
                return false;
            if (ResolutionSource != other.ResolutionSource)
                return false;
            if (TranscodingWidth != other.TranscodingWidth)
                return false;
            if (TranscodingHeight != other.TranscodingHeight)
                return false;
            if (FpsSource != other.FpsSource)
                return false;
            if (Fps != other.Fps)
                return false;
            // Nullable comparisons treat two nulls as equal, while null and any value differ.
            if (Speed != other.Speed)
                return false;
            if (IsPrivacyProtected != other.IsPrivacyProtected)
                return false;

            // StreamId, Generation, connection id and timeline ranges are not compared, so two
            // separate requests can still count as compatible.
            return true;
        }

        /// <summary>
        /// A dictionary of arbitrary properties that can be used to pass online information (not info based on storage) along with
        /// the streaming features.
        /// </summary>
        public Dictionary<string, string> ExtraInfo { get; private set; } = new Dictionary<string, string>();

        /// <summary>
        /// Indicates that the Stream is considered from browser MSIE or EDGE.
        /// </summary>
        public bool ResetMseOnSeek => UserAgent != null && 
                                      ((UserAgent.Contains("MSIE") || UserAgent.Contains("Trident")) || 
                                       UserAgent.Contains("Edge"));

        /// <summary>
        /// Unique identifier of the stream targeted by this command.
        /// </summary>
        public int Generation { get; set; } = 0;

        /// <summary>
        /// State of the request
        /// </summary>
        public bool AreTranscodingParametersValid
        {
            // The resolution and frame rate each need a source; leaving either one Unspecified
            // fails the check.
            get
            {
                switch (ResolutionSource)
                {
                    case ConfigurationSource.Unspecified:
                        return false;
                    case ConfigurationSource.UseServerDefault:
                    case ConfigurationSource.UseInputStream:
                        // The server or input stream supplies the size, so an explicit width and
                        // height are rejected. Giving only one of the two is still accepted.
                        if (TranscodingWidth != null && TranscodingHeight != null)
                            return false;
                        break;
                    case ConfigurationSource.UseSpecific:
                        // A null dimension makes the comparison false, so a missing width or
                        // height is not rejected here; a value of 32 or less is rejected, for
                        // example 640x32.
                        if (TranscodingHeight <= 32 || TranscodingWidth <= 32)
                            return false;
                        break;
                }
                switch (FpsSource)
                {
                    case ConfigurationSource.Unspecified:
                        return false;
                    case ConfigurationSource.UseServerDefault:
                    case ConfigurationSource.UseInputStream:
                        // An explicit frame rate conflicts with a source the server chooses.
                        if (Fps != null)
                            return false;
                        break;
                    case ConfigurationSource.UseSpecific:
                        // A null Fps passes, because comparing null with 0 returns false.
                        if (Fps <= 0)
                            return false;
                        break;
                }
                return true;
            }
        }
    }
}
