using Lantedor.Media.Gateway.Client.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Lantedor.Media.Gateway.Client.Common
{

    /// <summary>
    /// Contains all SignalR data structures used for data transfer
    /// </summary>
    public class SignalREvent
    {
        /// <summary>
        /// Base structure of any RTC event
        /// </summary>
        public SignalREvent() { }

        /// <summary>
        /// Info about the media segment used in the MSE mode
        /// </summary>
        public class SegmentInfo
        {
            /// <summary>
            /// Set only for initialization segments
            /// </summary>
            public bool IsInit { get; set; }

            /// <summary>
            /// The position relative to a infinite timeline in seconds
            /// </summary>
            public double TotalSeconds { get; set; }

            /// <summary>
            /// For live streaming, it is the time the frame was received by the server
            /// For playback streaming, it is the time the frame was recorded by the camera
            /// </summary>
            public DateTime FrameTime { get; set; }

            /// <summary>
            /// Only sent for LiveFrame segments. Identifies the segment from the server point of view.
            /// The js client may use this value to tell the server which segment was processed.
            /// </summary>
            public int SequenceId { get; set; }

            /// <summary>
            /// Signals the end of a media fragment for live stream
            /// </summary>
            public ulong BaseDecodeTime { get; set; }

            /// <summary>
            /// The media API timestamp relative to BaseDecodeTime in milliseconds
            /// </summary>
            public ulong MediaTime { get; set; }

            /// <summary>
            /// Indicates that the frame must not be played by the client. This occurs when seeking between or after key
            /// frame to ensure that only the media interval between the requested time and the actual seek time is played.
            /// </summary>
            public bool IsFrameHidden { get; set; }

            /// <summary>
            /// Indicates that the media must be played from its first frame
            /// </summary>
            public bool IsKeyFrame { get; set; }

            /// <summary>
            /// The ID of the media fragment
            /// </summary>
            public uint Id { get; set; }

            /// <summary>
            /// Unique identifier of the stream targeted by this command.
            /// </summary>
            public int Generation { get; set; }

            /// <summary>
            /// Returns a string representation of the SegmentInfo object.
            /// </summary>
            public override string ToString()
            {
                // Each field sits on its own line, which keeps the output readable in multi-line
                // logs.
                StringBuilder sb = new StringBuilder();
                sb.Append($"IsInit: {IsInit}\n");
                sb.Append($"TotalSeconds: {TotalSeconds}\n");
                sb.Append($"FrameTime: {FrameTime}\n");
                sb.Append($"SequenceID: {SequenceId}\n");
                sb.Append($"BaseDecodeTime: {BaseDecodeTime}\n");
                sb.Append($"MediaTime: {MediaTime}\n");
                sb.Append($"IsFrameHidden: {IsFrameHidden}\n");
                sb.Append($"IsKeyFrame: {IsKeyFrame}\n");
                sb.Append($"Id: {Id}\n");
                sb.Append($"Generation: {Generation}\n");
                return sb.ToString();
            }
        }

        /// <summary>
        /// Information about the state of the player.
        /// </summary>
        public class PlayerState
        {
            /// <summary>
            /// Gets the value of the current PlayerState in human-readable format.
            /// </summary>
            public string Value => ((Common.PlayerState)State).ToString();

            /// <summary>
            /// Current state of the player.
            /// </summary>
            public int State { get; set; }

            /// <summary>
            /// Default constructor for the PlayerState class.
            /// </summary>
            public PlayerState()
            {
            }

            /// <summary>
            /// Initializes a new instance of the PlayerState class with the specified state.
            /// </summary>
            /// <param name="state">The player state.</param>
            public PlayerState(Common.PlayerState state)
            {
                // The state travels as an int so the JSON carries a number; Value turns it back
                // into the enum name for display.
                State = (int)state;
            }
        }

        /// <summary>
        /// Represents the current status of streaming.
        /// </summary>
        public class StreamingStatus
        {
            /// <summary>
            /// Gets the value of the current StreamingStatus in human-readable format.
            /// </summary>
            public string Value => ((StreamingConnectionStatus)State).ToString();

            /// <summary>
            /// Current state of the streaming.
            /// </summary>
            public int State { get; set; }

            /// <summary>
            /// Default constructor for the StreamingStatus class.
            /// </summary>
            public StreamingStatus()
            {
            }

            /// <summary>
            /// Initializes a new instance of the StreamingStatus class with the specified state.
            /// </summary>
            /// <param name="state">The streaming connection status.</param>
            public StreamingStatus(StreamingConnectionStatus state)
            {
                // Stored as an int for the same reason as PlayerState; an unknown number still
                // works, and Value then shows just the digits.
                State = (int)state;
            }
        }

        /// <summary>
        /// Represents the buffering progress.
        /// </summary>
        public class BufferingProgress
        {
            /// <summary>
            /// Percentage of buffering.
            /// </summary>
            public int Value { get; set; }

            /// <summary>
            /// Default constructor for the BufferingProgress class.
            /// </summary>
            public BufferingProgress()
            {
            }

            /// <summary>
            /// Initializes a new instance of the BufferingProgress class with the specified progress percentage.
            /// </summary>
            /// <param name="progressPercentage">The progress percentage.</param>
            public BufferingProgress(int progressPercentage)
            {
                // The value is stored without any range check, so values outside 0 to 100 pass
                // through unchanged.
                Value = progressPercentage;
            }
        }

        /// <summary>
        /// Represents the details of an error.
        /// </summary>
        public class ErrorDetails
        {
            /// <summary>
            /// Description of the error that occurred.
            /// </summary>
            public string Value { get; set; }

            /// <summary>
            /// Error code that occurred.
            /// </summary>
            public int ErrorCode { get; set; }

            /// <summary>
            /// Default constructor for the ErrorDetails class.
            /// </summary>
            public ErrorDetails()
            {
            }

            /// <summary>
            /// Initializes a new instance of the ErrorDetails class with the specified error code.
            /// </summary>
            /// <param name="code">The error code.</param>
            public ErrorDetails(int code)
            {
                // Only the code is set here; Value stays null unless it is assigned afterwards.
                ErrorCode = code;
            }
        }

        /// <summary>
        /// Represents the play rate.
        /// </summary>
        public class PlaySpeedChange
        {
            /// <summary>
            /// Play rate, only used during playback.
            /// </summary>
            public double Value { get; set; }

            /// <summary>
            /// Default constructor for the PlaySpeedChange class.
            /// </summary>
            public PlaySpeedChange()
            {
            }

            /// <summary>
            /// Initializes a new instance of the PlaySpeedChange class with the specified play rate.
            /// </summary>
            /// <param name="playSpeed">The play rate.</param>
            public PlaySpeedChange(double playSpeed)
            {
                // The rate is stored as given; no sign or range check is applied.
                Value = playSpeed;
            }
        }

        /// <summary>
        /// Specific to timeline updates for the full time range content.
        /// </summary>
        public class TimelineContentUpdate
        {
            /// <summary>
            /// Property measuring the first and last event in the update.
            /// </summary>
            public SerializableDateTimeSpan Coverage { get; set; }

            /// <summary>
            /// Collection of events.
            /// </summary>
            public List<TimelineEvent> Events { get; set; }

            /// <summary>
            /// Default constructor for the TimelineContentUpdate class.
            /// </summary>
            public TimelineContentUpdate()
            {
            }

            /// <summary>
            /// Initializes a new instance of the TimelineContentUpdate class with the specified update.
            /// </summary>
            /// <param name="update">The TimelineEventsUpdate.</param>
            public TimelineContentUpdate(TimelineEventsUpdate update)
            {
                // Coverage copies the update range boundaries as they are, so it reflects the
                // requested range and not the first and last event found.
                Coverage = new SerializableDateTimeSpan() { Start = update.Range.StartTime, End = update.Range.EndTime };
                // A null Events list on the update throws here; an empty list gives an empty
                // Events list.
                Events = update.Events.Select(CreateTimelineEvent).ToList();
            }

            /// <summary>
            /// Maps each server-side event to its flat wire form; only the three known event
            /// classes are handled, so a new ITimelineEvent implementation must get a case here.
            /// </summary>
            private TimelineEvent CreateTimelineEvent(ITimelineEvent timelineEvent)
            {
                switch (timelineEvent)
                {
                    // Sequences carry a duration in seconds, for example a 90 second recording
                    // gives Duration 90.0, and no motion level.
                    case SequenceEvent sequence:
                        return new TimelineEvent(TimelineEventKind.RecordingSequence, timelineEvent.EventTime)
                        {
                            Duration = sequence.Range.SpanBetweenBoundaries.TotalSeconds
                        };
                    // Bookmarks keep their details text and leave Duration null, since a bookmark
                    // marks a single instant.
                    case BookmarkEvent bookmark:
                        return new TimelineEvent(TimelineEventKind.Bookmark, timelineEvent.EventTime)
                        {
                            Details = bookmark.Details
                        };
                    // Motion keeps both its duration and its level; the cast to uint leaves the
                    // value unchanged because IMotionEvent.Value is already uint.
                    case MotionEvent motion:
                        return new TimelineEvent(TimelineEventKind.Motion, timelineEvent.EventTime)
                        {
                            Duration = motion.Range.SpanBetweenBoundaries.TotalSeconds,
                            Value = (uint)motion.Value
                        };
                    // Any other event type aborts the whole update, because the Select in the
                    // constructor runs this for every event.
                    default:
                        throw new ArgumentException("timelineEvent unknown " + timelineEvent.GetType().Name, nameof(timelineEvent));
                }
            }
        }

        /// <summary>
        /// Possible timeline event type
        /// </summary>
        public enum TimelineEventKind
        {
            /// <summary>
            /// Implements <see cref="ISequenceEvent" />.
            /// </summary>
            RecordingSequence,

            /// <summary>
            /// Implements <see cref="IBookmarkEvent" />.
            /// </summary>
            Bookmark,

            /// <summary>
            /// Implements <see cref="IMotionEvent" />.
            /// </summary>
            Motion
        }

        /// <summary>
        /// Specific to timeline updates for a single time event
        /// </summary>
        public class TimelineEvent
        {
            /// <summary>
            /// The type of this event
            /// </summary>
            public TimelineEventKind Kind { get; set; }

            /// <summary>
            /// For sequences events, this is the UTC time where the sequence starts. For bookmarks, it is the exact time the bookmark was created.
            /// For motion, this is the UTC time when the motion started.
            /// </summary>
            public DateTime EventTime{ get; set; }

            /// <summary>
            /// Only used for sequences and motion.
            /// For sequences, this is the size of the event in seconds.
            /// For motion, this is the effective duration of motion, if applicable.
            /// </summary>
            public double? Duration { get; set; }

            /// <summary>
            /// For bookmarks only, this is the bookmark details.
            /// </summary>
            public string Details { get; set; }

            /// <summary>
            /// Only used for motion (<see cref="TimelineEventKind.Motion"/>), this value represents the motion level.
            /// </summary>
            public uint Value { get; set; }

            /// <summary>
            /// Initialize a timeline event.
            /// </summary>
            /// <param name="kind">Identifies the kind of event</param>
            /// <param name="eventTime">Only used for sequences and motion</param>
            public TimelineEvent(TimelineEventKind kind, DateTime eventTime)
            {
                // Duration, Details and Value are left for the caller to fill in, depending on the
                // kind.
                Kind = kind;
                EventTime = eventTime;
            }
        }

        /// <summary>
        /// Enum values for Export progress State
        /// </summary>
        public enum ExportStatus
        {
            /// <summary>
            /// Going on
            /// </summary>
            Running = 0,       // Export is in progress
            /// <summary>
            /// Succes
            /// </summary>
            Success = 1,       // Export succeeded.
            /// <summary>
            /// Error
            /// </summary>
            NoVideoError = 2,   // The time range contains no recordings
            /// <summary>
            /// Codes from 2 upward are failure or terminal states, while 0 means the export is
            /// still running.
            /// </summary>
            EncryptedError = 3,   // The video in the range is encrypted and the user is not authorized to access it.
            CodecNotSupportedError = 4,  // The codec is not supported (old archiver)
            CameraNotFoundError = 5,
            TooManyConnectionsError = 6,
            InsufficientPrivilegeError = 7,
            /// <summary>
            /// The numbers are part of the wire format, so existing members must not be renumbered.
            /// </summary>
            UnknownError = 8,    // Not a known exception. That should never happens.
            Cancelled = 9,        // Export was cancelled by the user
            TooManyConcurrentRequestsError = 10,
            RequestIsThrottled = 11,
            LegacyExportWithEncryptionNotSupported = 12
        }

        /// <summary>
        /// Used by the HTTP progress SignalR event as the data structure.
        /// </summary>
        public class ExportProgress
        {
            /// <summary>
            /// Contains Export progress state
            /// </summary>
            public ExportStatus Status { get; set; }

            /// <summary>
            /// Contains progress value
            /// </summary>
            public float Progress { get; set; }
            
            /// <summary>
            /// string represent progress as a percentage
            /// </summary>
            public override string ToString() => $"{Status} {Progress * 100.0f:F0}%";
        }

        /// <summary>
        /// Represents a NAL unit position in the frame data.
        /// </summary>
        public class NalPosition
        {
            /// <summary>
            /// Offset in frame.dataptr where the NAL unit starts.
            /// </summary>
            public int Offset { get; set; }

            /// <summary>
            /// Size(in bytes) of the NAL unit.
            /// </summary>
            public int Size { get; set; }

            /// <summary>
            /// Offsets and sizes arrive unsigned and are cast to int, so a value above int.MaxValue
            /// would turn negative without any error.
            /// </summary>
            public NalPosition(uint offset, uint size)
            {
                Offset = (int)offset;
                Size = (int)size;
            }
        }

        /// <summary>
        /// Represents the metadata of a raw H264 frame.
        /// </summary>
        public class RawH264FrameInfo
        {
            /// <summary>
            /// Timestamp of the frame.
            /// </summary>
            public DateTime Timestamp { get; set; }

            /// <summary>
            /// Index of the frame in the live sequence.
            /// </summary>
            public int SequenceId { get; set; }

            /// <summary>
            /// Indicates where in the data the SPS is defined.
            /// </summary>
            public NalPosition? Sps { get; set; }

            /// <summary>
            /// Indicates where in the data the PPS is defined.
            /// </summary>
            public NalPosition? Pps { get; set; }
        }
    }
}
