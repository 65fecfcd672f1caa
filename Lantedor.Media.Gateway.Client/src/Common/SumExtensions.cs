using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Media.Gateway.Client.Common
{
    /// <summary>
    /// Extension methods to sum bitrates.
    /// </summary>
    public static class SumExtensions
    {
        /// <summary>
        /// Computes the total bitrate of a sequence of bitrates.
        /// </summary>
        /// <param name="sources">Bitrates to add up.</param>
        /// <returns>The total bitrate.</returns>
        public static BitRate Sum(this IEnumerable<BitRate> sources)
        {
            // Unlike operator +, this sum is unchecked and wraps on overflow. An empty sequence
            // gives zero.
            return new BitRate(sources.Aggregate(0ul, (current, bitrate) => current + bitrate.BytesPerSecond));
        }
    }
}
