/*
 * Declares the client a player uses for one camera stream. It is a frame source with camera, time
 * and state properties, events that report changes, and async operations that set up a stream,
 * switch between live and playback, and control position and speed. It also reads and requests
 * timeline events and drives PTZ. A stream description can be built with BuildStreamRequest and
 * passed to SetupAsync, or SetupAsync can take the same options directly.
 */
using System;
using System.Collections.Generic;
using Lantedor.Media.Gateway.Client.Common;
using System.Threading.Tasks;
using Stream = Lantedor.Media.Gateway.Client.Common.Stream;

namespace Lantedor.Media.Gateway.Client.Interfaces
{
    public interface IVideoClient : IVideoSource, IDisposable
    {
        IVideoInfo Info { get; }
        Stream StreamInstance { get; }
        Guid CameraId { get; }

        DateTime CurrentTime { get; }
        bool IsLive { get; }
        bool IsLoading { get; }
        bool IsPlaying { get; }
        bool IsPrivacyProtected { get; }
        PlayerState State { get; }
        StreamUsage Usage { get; }

        bool EnableAutomaticReconnection { get; set; }
        double LiveTolerance { get; set; }

        /// <summary>
        /// Every event other than TimelineDataChanged uses plain EventHandler and carries no data,
        /// so handlers read the matching property, such as CurrentTime, State or Info.
        /// </summary>
        event EventHandler CurrentTimeChanged;
        event EventHandler ModeChanged;
        event EventHandler StateChanged;
        event EventHandler SpeedChanged;
        event EventHandler StreamingStatusChanged;
        event EventHandler<TimelineUpdateEventArgs> TimelineDataChanged;
        event EventHandler ErrorReceived;
        event EventHandler TeardownReceived;

        /// <summary>
        /// By default the request is for live usage with no start time, duration, size or frame
        /// rate, and both ConfigurationSource arguments are UseServerDefault.
        /// </summary>
        Stream BuildStreamRequest(Guid cameraGuid, StreamUsage usage = StreamUsage.Live,
            DateTime? startSeekTime = null, TimeSpan? duration = null, int? width = null, int? height = null, ConfigurationSource resolutionSource = ConfigurationSource.UseServerDefault,
            double? requestedFps = default(double?), ConfigurationSource fpsSource = ConfigurationSource.UseServerDefault);
        Task SetupAsync(Stream requestedStream);
        /// <summary>
        /// Takes the same options and defaults as BuildStreamRequest, for callers that do not need
        /// the Stream object before setup.
        /// </summary>
        Task SetupAsync(Guid cameraGuid, StreamUsage usage = StreamUsage.Live,
            DateTime? startSeekTime = null, TimeSpan? duration = null, int? width = null, int? height = null, ConfigurationSource resolutionSource = ConfigurationSource.UseServerDefault,
            double? requestedFps = default(double?), ConfigurationSource fpsSource = ConfigurationSource.UseServerDefault);
        Task PlayLiveAsync();
        Task PauseAsync();
        Task ResumeAsync();
        Task StopAsync();

        Task SetSizeAsync(int width, int height); // Use this method only if you want to modify the resolution of the stream
        void SetRenderedSize(string size); // Doesn't affect the stream, it's only a way to tell the MF the size that it is rendering with

        Task SetIsPrivacyProtected(bool isPrivacyProtected);

        Task SetSpeedAsync(IPlaySpeed IPlaySpeed);
        /// <summary>
        /// The optional generation tags this seek with an IGeneration number, and playSpeedChange
        /// passes an optional play speed along with it, so both may be null.
        /// </summary>
        Task SeekAsync(DateTime dateTime, IGeneration generation = null, IPlaySpeed playSpeedChange = null);
        /// <summary>
        /// Seeks by a relative integer delta rather than to an absolute time.
        /// </summary>
        Task SeekAsync(int delta);
        Task PlayPreviousFrameAsync();
        Task PlayNextFrameAsync();

        /// <summary>
        /// Returns a list synchronously from the client's cache rather than through an async
        /// request, and the range may be null.
        /// </summary>
        List<ITimelineEvent> GetTimelineEventsFromCache(IDateTimeRange range = null);
        Task SetTimelineRangeAsync(IDateTimeRange range);

        /// <summary>
        /// Checks whether the camera can deliver the given format, and the requested usage and
        /// start time may both be null.
        /// </summary>
        Task<bool> IsVideoFormatSupportedAsync(Guid cameraGuid, SupportedVideoFormat format, StreamUsage? requestedStreamUsage, DateTime? startSeekTime);

        #region Ptz Commands

        Task ControlPtzPanTiltAsync(IPanTiltPtzCommand panTilt);
        Task ControlPtzZoomAsync(IZoomPtzCommand zoom);
        Task ControlPtzGoToPositionAsync(IGoToPositionPtzCommand gotoPosition);
        /// <summary>
        /// Takes the preset number directly rather than an IGoToPresetPtzCommand.
        /// </summary>
        Task ControlPtzGoToPresetAsync(int number);
        Task ControlPtzGoHomeAsync();
        /// <summary>
        /// Takes the pattern number directly rather than an IRunPatternPtzCommand.
        /// </summary>
        Task ControlPtzRunPatternAsync(int number);
        Task ControlPtzIrisAsync(IIrisPtzCommand cmd);
        Task ControlPtzFocusAsync(IFocusPtzCommand cmd);

        #endregion
        /// <summary>
        /// Lets a caller change the Stream description through a delegate instead of building a new
        /// request.
        /// </summary>
        Task UpdateStreamPropertyAsync(Action<Stream> modifier);
    }
}
