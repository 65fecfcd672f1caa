/*
 * Keeps a moving average of the last size samples in a circular buffer, and uses a one-slot
 * SemaphoreSlim to serialize the async calls.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Mobile.Client.Helper
{
    public class RoundRobinAverage
    {
        private byte _idx = 0;
        private readonly double[] buffer;
        private readonly byte _size;

        /// <summary>
        /// Semaphore so resources can only be accessed 1 process at a time
        /// </summary>
        private SemaphoreSlim _semaphore = new SemaphoreSlim(1);

        public RoundRobinAverage(byte size)
        {
            _size = size;
            buffer = new double[size];
        }

        /// <summary>
        /// Fills every slot with value so that the following averages start from it; the write
        /// index stays where it was.
        /// </summary>
        public async Task ResetAsync(double value)
        {
            try
            {
                await _semaphore.WaitAsync().ConfigureAwait(false);

                for (var i = 0; i < buffer.Length; i++)
                {
                    buffer[i] = value;
                }
            }
            finally
            {
                _semaphore.Release();
            }
        }

        /// <summary>
        /// Writes the probe into the current slot, advances the index with wrap-around, then
        /// divides the sum of all slots by size. Slots not yet written hold 0, or the ResetAsync
        /// value, so with size 4 and a fresh buffer a first probe of 8 gives 8 / 4 = 2.
        /// </summary>
        public double UnsafeCalc(double probeValue)
        {
            buffer[_idx] = probeValue;
            _idx++;
            if (_idx >= _size)
            {
                _idx = 0;
            }

            double average = 0;
            for (int x = 0; x < buffer.Length; x++)
            {
                average += buffer[x];
            }

            return average / _size;
        }

        /// <summary>
        /// Runs UnsafeCalc inside the semaphore so that concurrent callers cannot interleave the
        /// slot write and the index advance; UnsafeCalc itself takes no lock.
        /// </summary>
        public async Task<double> CalcAsync(double probeValue)
        {
            try
            {
                await _semaphore.WaitAsync().ConfigureAwait(false);
                return UnsafeCalc(probeValue);
            }
            finally
            {
                _semaphore.Release();
            }
        }
    }
}
