using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Media.Gateway.Client.Common
{
    /// <summary>
    /// Utility class to compute byte count of a stream over time and compute bitrate from it.
    /// This class exhibits the following behaviour:
    /// <list type="ordered">
    /// <item>The thread that computes the bit rate is not timed. it may excute sooner than <see cref="SamplesTimeDeltaInMilliseconds"/></item>
    /// <item>You should fed bytes to the stream several time per second, not necessarly evenly apportioned</item>
    /// <item>This class will estimate the bitrate over a time span of <see cref="TotalTimeSpanInBufferInMilliseconds"/>. Empty period will count towards estimation</item>
    /// <item>Only the last <see cref="TotalTimeSpanInBufferInMilliseconds"/> of bytes will be used. The rest will be discarded.</item>
    /// </list>
    /// </summary>
    public class BitRateComputation
    {
        /// <summary>
        /// Must stay a power of two, since slot lookup masks with count minus one instead of taking
        /// a modulo.
        /// </summary>
        private const int MaxSamplesCount = 32;
        private readonly uint[] m_ringBuffer = new uint[MaxSamplesCount];

        /// <summary>
        /// 31, so idx &amp; mask equals idx mod 32 for the nonnegative slot numbers produced from
        /// UTC ticks.
        /// </summary>
        private const long MASK_SAMPLE_IDX = MaxSamplesCount - 1;
        /// <summary>
        /// DateTime ticks are 100 ns, so 10,000 per millisecond.
        /// </summary>
        private const long MsToTicks = 10000;
        private const long SamplesTimeDelta = 150;
        /// <summary>
        /// 32 slots of 150 ms cover 4800 ms, which is the fixed divisor of every rate.
        /// </summary>
        private const long TotalTimeSpanInBuffer = MaxSamplesCount * SamplesTimeDelta;

        /// <summary>
        /// Absolute slot number (milliseconds since year 1 divided by 150), not a buffer position;
        /// the gap between it and the current slot decides how much to clear.
        /// </summary>
        private long m_lastIdx;
        /// <summary>
        /// Serialises writers and ComputeAsync across awaits; each public method releases exactly
        /// once.
        /// </summary>
        private System.Threading.SemaphoreSlim _semaphore = new SemaphoreSlim(1);

        public BitRate BitRate { get; private set; }
        public long SamplesTimeDeltaInMilliseconds
        {
            get { return SamplesTimeDelta; }
        }
        public long TotalTimeSpanInBufferInMilliseconds
        {
            get { return TotalTimeSpanInBuffer; }
        }

        /// <summary>
        /// Adds  a number of bytes to the stream.
        /// Some assumption is made with regards to the time of notification:
        /// <list type="bullet">
        /// <item>Method is non blocking</item>
        /// <item>Notification is processed soon after call</item>
        /// </list>
        /// <para>This allow grouping notification over time, based <see cref="SamplesTimeDeltaInMilliseconds"/> </para>
        /// </summary>
        /// <param name="byteCount">Number of bytes</param>
        /// <returns>Returns a task</returns>
        public async Task AddBytesAsync(uint byteCount)
        {
            // Time is taken before waiting on the semaphore, so a delayed entry still books the
            // bytes in the slot they arrived in.
            var now = DateTime.UtcNow;
            try
            {
                // WaitAsync is inside the try, so if it throws, the finally releases a semaphore
                // that was never acquired.
                await _semaphore.WaitAsync();
                // Compute the point in the circular buffer we are writing to
                long idx = (now.Ticks / MsToTicks) / SamplesTimeDelta;

                if (idx == m_lastIdx)
                {
                    // Accumulate in same time slot
                    m_ringBuffer[idx & MASK_SAMPLE_IDX] += byteCount; // Same as Mod MaxSampleCount
                }
                else if (idx - m_lastIdx >= MaxSamplesCount)
                {
                    // Discard all samples in circular buffer
                    ResetBuffer();

                    // Store new bytecount
                    m_ringBuffer[idx & MASK_SAMPLE_IDX] = byteCount; // Same as Mod MaxSampleCount
                }
                else
                {
                    // Zeroing out all slots from last index
                    for (long i = m_lastIdx + 1; i < idx; i++)
                        m_ringBuffer[i & MASK_SAMPLE_IDX] = 0;

                    // Update bit count at new point in time
                    m_ringBuffer[idx & MASK_SAMPLE_IDX] = byteCount;
                }

                // Notify manager new index
                m_lastIdx = idx;
            }
            finally
            {
                _semaphore.Release();
            }
        }

        /// <summary>
        /// Compute bit rate based on <see cref="AddBytesAsync"/> bit count.
        /// <para>
        /// Notes:
        /// <list type="bullet">
        /// Wall time should take location in a period equal to <see cref="TotalTimeSpanInBufferInMilliseconds"/>
        /// </list>
        /// </para>
        /// </summary>
        /// <returns>True</returns>
        public async Task<bool> ComputeAsync()
        {      
            var now = DateTime.UtcNow;
            try
            {
                await _semaphore.WaitAsync();
                long idx = (now.Ticks / MsToTicks) / SamplesTimeDelta;
                // The current slot is kept, so bytes of the slot in progress count toward the
                // rate.
                if (idx == m_lastIdx)
                {
                    // Accumulate all in current 
                }
                else if (idx - m_lastIdx >= MaxSamplesCount)
                {
                    // We have past the total span time slot. All cache must be discarded
                    ResetBuffer();
                }
                else
                {
                    // Zero till now.
                    for (long i = m_lastIdx + 1; i <= idx; i++)
                        m_ringBuffer[i & MASK_SAMPLE_IDX] = 0;
                }

                m_lastIdx = idx;

                // Compute bit rate from all bytes
                BitRate = new BitRate((ulong)m_ringBuffer.Sum(x => (long)x), TimeSpan.FromMilliseconds(TotalTimeSpanInBuffer));
            }finally {
                _semaphore.Release();
            }
            return true;
        }

        /// <summary>
        /// Clears the samples and the published rate; m_lastIdx is left as is, and the cleared
        /// slots make that harmless.
        /// </summary>
        public async Task ResetAsync()
        {            
            try
            {
                await _semaphore.WaitAsync();
                ResetBuffer();
                BitRate = BitRate.FromBytesPerSecond(0);
            }
            finally {
                _semaphore.Release();
            }
        }


        /// <summary>
        /// Callers must hold the semaphore.
        /// </summary>
        private void ResetBuffer()
        {
            Array.Clear(m_ringBuffer, 0, MaxSamplesCount);
        }
    }
}
