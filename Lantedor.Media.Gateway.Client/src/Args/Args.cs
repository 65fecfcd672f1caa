using System;

namespace Lantedor.Media.Gateway.Client.Args
{
    using Common;

    /// <summary>
    /// Triggered when we managed to receive/decode a jpeg image associated to live or playback streaming.
    /// </summary>
    public class ReceiveJpegArgs : EventArgs
    {
        /// <summary>
        /// The stream id coming from the url query
        /// </summary>
        public Guid StreamId { get; private set; }

        /// <summary>
        /// The image in raw format compressed in jpeg or emtpy if nothing was received.
        /// </summary>
        public byte[] Data { get; private set; }

        /// <summary>
        /// Timestamp of the current frame.
        /// Any time representation must be in UTC before serialization.
        /// After deserialization, the Kind should be ignored (ie: Kind is DateTimeKind.Unspecified)
        /// </summary>
        public DateTime Timestamp { get; private set; }

        /// <summary>
        /// Unique identifier of the stream targeted by this event.
        /// </summary>
        public int Generation { get; private set; }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="streamId">The stream id from the query</param>
        /// <param name="data">The binary of the jpeg image</param>
        /// <param name="timestamp">Current time in UTC</param>
        /// <param name="generation"></param>
        public ReceiveJpegArgs(Guid streamId, byte[] data, DateTime timestamp, int generation) 
        {
            // The byte array is kept without a copy, so later changes to it by the sender show up
            // through Data.
            StreamId = streamId;
            Data = data;
            Timestamp = timestamp;
            Generation = generation;
        }
    }

    /// <summary>
    /// Triggered when we receive a h264 raw frame meant to be decoded locally instead of being played natively in the browser.
    /// </summary>
    public class ReceiveRawH264Args : EventArgs
    {
        /// <summary>
        /// The stream id coming from the url query
        /// </summary>
        public Guid StreamId { get; private set; }

        /// <summary>
        /// Compressed frame
        /// </summary>
        public byte[] Data { get; private set; }

        /// <summary>
        /// Metadata
        /// </summary>
        public SignalREvent.RawH264FrameInfo FrameInfo { get; private set; }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="streamId"></param>
        /// <param name="data"></param>
        /// <param name="frameInfo"></param>
        public ReceiveRawH264Args(Guid streamId, byte[] data, SignalREvent.RawH264FrameInfo frameInfo)
        {
            // The data and frame info are stored as given; Sps and Pps index into this same
            // buffer.
            StreamId = streamId;
            Data = data;
            FrameInfo = frameInfo;
        }
    }

    /// <summary>
    /// Event arguments for ReceiveEvent event. Contains stream id and <see cref="SignalREvent.SegmentInfo"/> as a data.
    /// </summary>
    public class ReceiveSegmentH264Args : EventArgs
    {
        /// <summary>
        /// The stream id
        /// </summary>
        public Guid StreamId { get; private set; }

        /// <summary>
        /// Contains the actual media
        /// </summary>
        public byte[] Buffer{ get; private set; }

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
        /// Ctor
        /// </summary>
        /// <param name="streamId">The stream id</param>
        /// <param name="buffer">The media content</param>
        /// <param name="info">The metadata associated to this event</param>
        public ReceiveSegmentH264Args(Guid streamId, byte[] buffer, SignalREvent.SegmentInfo info)
        {
            // Copies the segment metadata into flat properties so that handlers need no reference
            // to SignalREvent; info must not be null.
            StreamId = streamId;
            Buffer = buffer;
            BaseDecodeTime = info.BaseDecodeTime;
            FrameTime = info.FrameTime;
            Generation = info.Generation;
            Id = info.Id;
            IsFrameHidden = info.IsFrameHidden;
            IsInit = info.IsInit;
            IsKeyFrame = info.IsKeyFrame;
            MediaTime = info.MediaTime;
            SequenceId = info.SequenceId;
            TotalSeconds = info.TotalSeconds;
        }
    }

    /// <summary>
    /// Event arguments for ReceiveTimelineContent event. Contains stream id and <see cref="SignalREvent.TimelineContentUpdate"/> as a data.
    /// </summary>
    public class ReceiveTimelineContentArgs : EventArgs
    {
        /// <summary>
        /// The stream id
        /// </summary>
        public Guid StreamId { get; private set; }

        /// <summary>
        /// Timeline content update
        /// </summary>
        public SignalREvent.TimelineContentUpdate Content { get; private set; }
        
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="id">The stream id</param>
        /// <param name="content">Timeline update data</param>
        public ReceiveTimelineContentArgs(Guid id, SignalREvent.TimelineContentUpdate content)
        {
            // The content object is shared and not copied.
            StreamId = id;
            Content = content;
        }
    }

    /// <summary>
    /// Event arguments for ReceiveTimelineContent event. Contains stream id and <see cref="SignalREvent.StreamingStatus"/> as a data.
    /// </summary>
    public class ReceiveStreamingConnectionStatusArgs : EventArgs
    {
        /// <summary>
        /// The stream id to the query
        /// </summary>
        public Guid StreamId { get; private set; }

        /// <summary>
        /// The updated streaming connection status sent from the server
        /// </summary>
        public SignalREvent.StreamingStatus Status { get; private set; }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="id">The stream id from the query</param>
        /// <param name="status">The new connection status</param>
        public ReceiveStreamingConnectionStatusArgs(Guid id, SignalREvent.StreamingStatus status)
        {
            StreamId = id;
            Status = status;
        }
    }


    /// <summary>
    /// Event arguments for ReceiveErrorDetailsArgs event. Contains stream id and <see cref="SignalREvent.ErrorDetails"/> as a data.
    /// </summary>
    public class ReceiveErrorDetailsArgs : EventArgs
    {
        /// <summary>
        /// The stream id from the query
        /// </summary>
        public Guid StreamId { get; private set; }

        /// <summary>
        /// The error details object sent from the server
        /// </summary>
        public SignalREvent.ErrorDetails ErrorDetails { get; private set; }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="id">The stream id from the query</param>
        /// <param name="errorDetails">The new error details received from the server</param>
        public ReceiveErrorDetailsArgs(Guid id, SignalREvent.ErrorDetails errorDetails)
        {
            StreamId = id;
            ErrorDetails = errorDetails;
        }
    }

    /// <summary>
    /// Event arguments for ReceiveExportProgress event built for MP4 exports
    /// </summary>
    public class ReceiveExportProgressArgs : EventArgs
    {
        /// <summary>
        /// The stream id from the query
        /// </summary>
        public Guid StreamId { get; private set; }

        /// <summary>
        /// Export progress values sent from the server 
        /// </summary>
        public SignalREvent.ExportProgress ExportProgress { get; private set; }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="id">The stream id from the query</param>
        /// <param name="exportProgress">The progress object received from the server</param>
        public ReceiveExportProgressArgs(Guid id, SignalREvent.ExportProgress exportProgress)
        {
            StreamId = id;
            ExportProgress = exportProgress;
        }
    }

    /// <summary>
    /// Event arguments for ReceivePlayerState event
    /// </summary>
    public class ReceivePlayerStateArgs : EventArgs
    {
        /// <summary>
        /// The stream id from the query
        /// </summary>
        public Guid StreamId { get; private set; }

        /// <summary>
        /// The updated player state object sent from the server
        /// </summary>
        public SignalREvent.PlayerState State { get; private set; }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="id">The stream used for the query</param>
        /// <param name="state">State send from the server</param>
        public ReceivePlayerStateArgs(Guid id, SignalREvent.PlayerState state)
        {
            StreamId = id;
            State = state;
        }
    }

    /// <summary>
    /// Event arguments for ReceivePlaySpeedChange event
    /// </summary>
    public class ReceivePlaySpeedChangeArgs : EventArgs
    {
        /// <summary>
        /// The stream id from the query
        /// </summary>
        public Guid StreamId { get; private set; }

        /// <summary>
        /// The updated play speed object sent from the server
        /// </summary>
        public SignalREvent.PlaySpeedChange PlaySpeedChange { get; private set; }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="id">The stream id from the query</param>
        /// <param name="playSpeedChange">The new play speed received from the server</param>
        public ReceivePlaySpeedChangeArgs(Guid id, SignalREvent.PlaySpeedChange playSpeedChange)
        {
            StreamId = id;
            PlaySpeedChange = playSpeedChange;
        }
    }

    /// <summary>
    /// Details about the streaming stop
    /// </summary>
    public class TeardownArgs : EventArgs
    {
        /// <summary>
        /// The stream id from the query
        /// </summary>
        public Guid StreamId { get; private set; }

        /// <summary>
        /// The reason why the streaming connection was interrupted
        /// </summary>
        public string Reason { get; private set; }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="id">The stream id from the query</param>
        /// <param name="reason">The reason why the streaming connection was interrupted</param>
        public TeardownArgs(Guid id, string reason)
        {
            StreamId = id;
            Reason = reason;
        }
    }
}
