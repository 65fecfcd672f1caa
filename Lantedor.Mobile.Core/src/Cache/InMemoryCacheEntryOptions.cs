namespace Lantedor.Mobile.Core.Cache
{
    /// <summary>
    /// How long an <see cref="ICache"/> entry lives and how it is weighed; set fluently.
    /// </summary>
    public class InMemoryCacheEntryOptions
    {
        /// <summary>
        /// Gets the time after which the entry expires, counted from when it was stored.
        /// </summary>
        public TimeSpan? AbsoluteExpirationRelativeToNow { get; private set; }

        /// <summary>
        /// Gets the time without use after which the entry expires.
        /// </summary>
        public TimeSpan? SlidingExpiration { get; private set; }

        /// <summary>
        /// Gets the entry's size, counted against the cache's size limit.
        /// </summary>
        public long Size { get; private set; } = 1;

        /// <summary>
        /// Gets the entry's priority.
        /// </summary>
        public InMemoryCacheItemPriority Priority { get; private set; } = InMemoryCacheItemPriority.Normal;

        /// <summary>
        /// Gets whether a null value is left out of the cache.
        /// </summary>
        public bool SkipNullValues { get; private set; }

        /// <summary>
        /// Expires the entry <paramref name="relativeToNow"/> after it is stored.
        /// </summary>
        public InMemoryCacheEntryOptions SetAbsoluteExpiration(TimeSpan relativeToNow)
        {
            AbsoluteExpirationRelativeToNow = relativeToNow;
            return this;
        }

        /// <summary>
        /// Expires the entry when it was not used for <paramref name="offset"/>.
        /// </summary>
        public InMemoryCacheEntryOptions SetSlidingExpiration(TimeSpan offset)
        {
            SlidingExpiration = offset;
            return this;
        }

        /// <summary>
        /// Sets the entry's size.
        /// </summary>
        public InMemoryCacheEntryOptions SetSize(long size)
        {
            Size = size;
            return this;
        }

        /// <summary>
        /// Sets the entry's priority.
        /// </summary>
        public InMemoryCacheEntryOptions SetPriority(InMemoryCacheItemPriority priority)
        {
            Priority = priority;
            return this;
        }

        /// <summary>
        /// Leaves null values out of the cache, so they are made again on the next request.
        /// </summary>
        public InMemoryCacheEntryOptions WithoutNullValues()
        {
            SkipNullValues = true;
            return this;
        }
    }
}
