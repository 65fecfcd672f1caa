using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Media.Gateway.Client.Common
{
    /// <summary>
    /// Represents the event args sent through <see cref="Interfaces.IVideoSource.DownloadCompleted"/> events.
    /// </summary>
    public class DownloadCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the date time range downloaded.
        /// </summary>
        public DateTimeRange DateTimeRange
        {
            get
            {
                // Assumes frames were added in time order: the range runs from the first added
                // frame to the last, not the min to the max. A range with no frames gives null.
                if (m_frameDetails.Count > 0)
                    return new DateTimeRange(m_frameDetails.First().FrameTime, m_frameDetails.Last().FrameTime);
                else
                    return null;
            }
        }

        /// <summary>
        /// Gets the number of frames downloaded.
        /// </summary>
        public int FrameCount => m_frameDetails.Count;

        /// <summary>
        /// Gets the compression type of the downloaded HLS media source.
        /// </summary>
        public VideoCompressionType CompressionType { get; }

        /// <summary>
        /// Gets the exception of the download operation if there is one, otherwise, null.
        /// </summary>
        public Exception Exception { get; }

        /// <summary>
        /// Gets the list of frame details.
        /// </summary>
        public IReadOnlyList<FrameDetail> FrameDetails => m_frameDetails;

        /// <summary>
        /// Empty when built from an exception, so a failed result reports zero frames.
        /// </summary>
        private readonly List<FrameDetail> m_frameDetails;

        /// <summary>
        /// Creates a new instance of <see cref="DownloadCompletedEventArgs"/> when there was an exception 
        /// during the download.
        /// </summary> 
        public DownloadCompletedEventArgs(Exception exception)
        {
            // The failure constructor leaves CompressionType at its default.
            Exception = exception;
            m_frameDetails = new List<FrameDetail>();
        }

        /// <summary>
        /// Creates a new instance of <see cref="DownloadCompletedEventArgs"/> when the video was successfully
        /// downloaded without any exceptions.
        /// </summary> 
        public DownloadCompletedEventArgs(VideoCompressionType compressionType)
        {
            CompressionType = compressionType;
            m_frameDetails = new List<FrameDetail>();
        }

        /// <summary>
        /// Adds details of a downloaded frame
        /// </summary>
        public void AddFrame(DateTime frameTime)
        {
            // Resolution.Zero stands for an unknown resolution.
            AddFrame(frameTime, Resolution.Zero);
        }

        /// <summary>
        /// Adds details of a downloaded frame
        /// </summary>
        /// <param name="frameTime"></param>
        /// <param name="resolution"></param>
        public void AddFrame(DateTime frameTime, Resolution resolution)
        {
            m_frameDetails.Add(new FrameDetail(frameTime, resolution));
        }

        /// <summary>
        /// Represents a downloaded frame details
        /// </summary>
        public class FrameDetail
        {
            /// <summary>
            /// Gets the frame time 
            /// </summary>
            public DateTime FrameTime { get; }

            /// <summary>
            /// Gets the frame resolution
            /// </summary>
            public Resolution Resolution { get; }

            /// <summary>
            /// constructor
            /// </summary>
            /// <param name="frameTime"></param>
            /// <param name="resolution"></param>
            public FrameDetail(DateTime frameTime, Resolution resolution)
            {
                FrameTime = frameTime;
                Resolution = resolution;
            }
        }
    }
}
