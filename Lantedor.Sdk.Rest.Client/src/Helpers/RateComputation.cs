using System;

namespace Lantedor.Sdk.Rest.Client.Helpers;

// Because RingBuffer performance optimization.
[System.Diagnostics.CodeAnalysis.SuppressMessage("Major Bug", "S2583:Conditionally executed code should be reachable", Justification = "Required by the compiler")]
public class RateComputation
{
    /// <summary>
    /// Holds the latest sample timestamps; once full, older ones are replaced.
    /// </summary>
    private readonly RingBuffer<DateTime> m_sampleBuffer;

    public double Rate { get; private set; }

    public int NbSamples { get; private set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="RateComputation"/> class with a sample count of 100.
    /// </summary>
    public RateComputation() : this(100) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="RateComputation"/> class.
    /// </summary>
    /// <param name="sampleCount">The maximum number of samples to track.</param>
    public RateComputation(int sampleCount)
    {
        m_sampleBuffer = new RingBuffer<DateTime>(sampleCount);
    }

    /// <summary>
    /// Get the Rate calculation.
    /// </summary>
    /// <returns>The calculated rate per seconds or a message if it cannot compute.</returns>
    public override string ToString()
    {
        Compute();
        DateTime first = m_sampleBuffer.PeekFirst();
        DateTime last = m_sampleBuffer.PeekLast();
        // Needs at least two distinct timestamps; otherwise the duration is zero or negative and
        // no rate is made.
        if (last > first)
        {
            var duration = last - first;
            // N samples span N-1 intervals: 11 samples over 5 seconds give 10 / 5 = 2 per second.
            Rate = (m_sampleBuffer.Count - 1) / duration.TotalSeconds;
            return $"{Rate} [{NbSamples} over {duration.ToString()}";
        }

        return "Can't compute rate yet.";
    }

    /// <summary>
    /// Adds the specified time in the sampling.
    /// </summary>
    public void Add() {
        Add(DateTime.UtcNow);
    }

    /// <summary>
    /// Adds the specified time in the sampling.
    /// </summary>
    /// <param name="time">The time stamp associated with the sample (i.e. the date-time the sample was observed).</param>
    public void Add(DateTime time)
    {
        m_sampleBuffer.Write(time);
    }

    /// <summary>
    /// Compute the rate in number per seconds based on the currently saved samples.
    /// </summary>
    /// <returns>True if the rate computation succeeded, false otherwise.</returns>
    public bool Compute()
    {
        // The rate is only computed once the buffer is full, so a partly filled buffer reports
        // false and keeps the previous Rate.
        if (m_sampleBuffer.Available == 0)
        {
            DateTime first = m_sampleBuffer.PeekFirst();
            DateTime last = m_sampleBuffer.PeekLast();
            if (last > first)
            {
                var duration = last - first;
                Rate = (m_sampleBuffer.Count - 1) / duration.TotalSeconds;
                NbSamples = m_sampleBuffer.Count;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Reset sampling and rate.
    /// </summary>
    public void Reset()
    {
        // Sampling restarts from empty, so Compute returns false until the buffer fills again.
        m_sampleBuffer.Clear();
        Rate = 0;
        NbSamples = 0;
    }
}
