using System;

namespace Lantedor.Media.Gateway.Client.Common
{
    /// <summary>
    /// Frame event args
    /// </summary>
    public class FrameEventArgs : EventArgs
    {
        /// <summary>
        /// Payload bytes as passed in; the protected constructors leave this null.
        /// </summary>
        public byte[] Data { get; }

        /// <summary>
        /// Timestamp of the frame.
        /// </summary>
        public DateTime Timestamp { get; }

        /// <summary>
        /// Constructor with payload
        /// </summary>
        /// <param name="data"></param>
        public FrameEventArgs(byte[] data)
            : this(data, DateTime.UtcNow)
        {
        }

        /// <summary>
        /// Constructor with payload and timestamp
        /// </summary>
        /// <param name="data"></param>
        /// <param name="timestamp"></param>
        public FrameEventArgs(byte[] data, DateTime timestamp)
            : this(timestamp)
        {
            // The chained constructor already set Timestamp, so the next assignment only repeats
            // it.
            Data = data;
            Timestamp = timestamp;
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        protected FrameEventArgs()
            : this(DateTime.UtcNow)
        {
        }

        /// <summary>
        /// Constructor with timestamp
        /// </summary>
        /// <param name="timestamp"></param>
        protected FrameEventArgs(DateTime timestamp)
        {
            Timestamp = timestamp;
        }
    }
}
