/*
 * Keeps overrides in one dictionary keyed by value type and name, guarded by a single lock so
 * reads, writes and clears from different threads never interleave.
 */
namespace Lantedor.Mobile.Core.Services.ValueProviderOverriders
{
    /// <summary>
    /// <see cref="IValueProviderOverrider{TService}"/> keeping the overrides in memory.
    /// </summary>
    public class ValueProviderOverrider<TService> : IValueProviderOverrider<TService>
    {
        /// <summary>
        /// The same name under two types is two overrides; a stored null still counts, so
        /// TryGetOverridenValue returns true with null.
        /// </summary>
        private readonly Dictionary<(Type, string), object> _values = new();
        private readonly object _lock = new();

        /// <inheritdoc />
        public bool TryGetOverridenValue(Type valueType, string key, out object value)
        {
            lock (_lock)
            {
                return _values.TryGetValue((valueType, key), out value);
            }
        }

        /// <inheritdoc />
        public void OverrideValueFor(Type valueType, string key, object value)
        {
            lock (_lock)
            {
                // The indexer replaces an earlier override of the same pair instead of throwing.
                _values[(valueType, key)] = value;
            }
        }

        /// <inheritdoc />
        public void ClearOverridenValues()
        {
            lock (_lock)
            {
                _values.Clear();
            }
        }
    }
}
