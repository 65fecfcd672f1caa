/*
 * Holds one cached value and its optional UTC expiry, where a null expiry means the entry never
 * expires.
 */
using System;

namespace Lantedor.Plugins.Correlation.DatumVisualization.Caching
{
    public sealed class CacheValue<TValue>
    {
        public TValue Value { get; set; }

        public DateTime? ExpireTimeUtc { get; set; }
    }
}
