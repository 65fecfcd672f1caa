namespace Lantedor.Media.Gateway.Client.Common
{
    using System;

    /// <summary>
    /// Helper class to compute the current frame rate based on the last frames that went through.
    /// Is not tread safe.
    /// </summary>
    public class FrameRateComputation
    {
        /// <summary>
        /// Holds only frame arrival times; once full, the oldest time is dropped for each new one.
        /// </summary>
        private readonly RingBuffer<DateTime> m_frameBuffer;

        /// <summary>
        /// Default constructor computes frame rate from the last 60 frames.
        /// </summary>
        public FrameRateComputation()
            : this(60)
        {
        }

        /// <summary>
        /// Constructor to specify a custom sample count.
        /// </summary>
        /// <param name="sampleCount"></param>
        public FrameRateComputation(int sampleCount)
        {
            m_frameBuffer = new RingBuffer<DateTime>(sampleCount);
        }

        /// <summary>
        /// Frame rate value.
        /// </summary>
        public double FrameRate { get; private set; }

        /// <summary>
        /// Number of frames used to compute the frame rate value.
        /// </summary>
        public int NbFrames { get; private set; }

        /// <inheritdoc />
        public override string ToString()
        {
            // Fewer than two samples give no interval, so no rate can be derived.
            if (m_frameBuffer.Count <= 1)
                return "Can't compute fps yet.";

            var first = m_frameBuffer.PeekFirst();
            var last = m_frameBuffer.PeekLast();

            // Equal or out-of-order times would give a zero or negative span, so the rate would be
            // infinite or negative.
            if (last <= first)
                return "Can't compute fps yet.";

            var span = last - first;
            // N timestamps bound N-1 intervals. Example: 61 frames over 2 seconds give 60 / 2 = 30
            // fps.
            FrameRate = (m_frameBuffer.Count - 1) / span.TotalSeconds;
            // Updates FrameRate as a side effect but leaves NbFrames as set by the last Compute
            // call.
            return $"Fps: {FrameRate} [{NbFrames} over {span.ToString()}";
        }

        /// <summary>
        /// Add a new frame to the computation.
        /// </summary>
        public void AddFrame()
        {
            AddFrame(DateTime.UtcNow);
        }

        /// <summary>
        /// Add a new frame to the computation.
        /// </summary>
        public void AddFrame(DateTime time)
        {
            m_frameBuffer.Write(time);
        }

        /// <summary>
        /// Compute the current frame rate based on the number of frames given to <see cref="AddFrame()"/>
        /// </summary>
        /// <returns>true if the computation succeeded</returns>
        public bool Compute()
        {
            // Returns false without touching FrameRate or NbFrames, so the previous values stay
            // readable.
            if (m_frameBuffer.Count <= 1)
                return false;

            var first = m_frameBuffer.PeekFirst();
            var last = m_frameBuffer.PeekLast();

            if (last <= first)
                return false;

            var span = last - first;
            FrameRate = (m_frameBuffer.Count - 1) / span.TotalSeconds;
            // Set only on success, so it always matches the sample count behind FrameRate.
            NbFrames = m_frameBuffer.Count;
            
            return true;
        }

        /// <summary>
        /// Resets the computation to its original value.
        /// </summary>
        public void Reset()
        {
            m_frameBuffer.Clear();
            FrameRate = 0.0;
            NbFrames = 0;
        }
    }
}
