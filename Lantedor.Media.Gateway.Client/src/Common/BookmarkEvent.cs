using Lantedor.Media.Gateway.Client.Interfaces;

namespace Lantedor.Media.Gateway.Client.Common
{
    /// <summary>
    /// Represents a <see cref="IBookmarkEvent"/> on the timeline.
    /// </summary>
    public class BookmarkEvent : TimelineEvent, IBookmarkEvent
    {
        /// <summary>
        /// Gets the details associated to the bookmark.
        /// </summary>
        public string Details { get; }

        /// <summary>
        /// Creates a bookmark event.
        /// </summary>
        /// <param name="eventTime"></param>
        /// <param name="details"></param>
        public BookmarkEvent(System.DateTime eventTime, string details)
            : base(new DateTimeRange(eventTime, eventTime), SignalREvent.TimelineEventKind.Bookmark)
        {
            // Details may be null; equality and hashing handle that.
            Details = details;
        }

        /// <summary>
        /// Return a unique string representation of the timeline event, for debugging purposes.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The "u" format is culture-invariant and marks the time with a Z.
            return "Bookmark " + EventTime.ToString("u") + " - Message: " + Details;
        }

        /// <summary>
        /// Implementation for <see cref="System.IEquatable{T}"/>
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(IBookmarkEvent other)
        {
            // Compares the time range and kind through the base, then Details by ordinal value; a
            // null other fails in the base comparison.
            return base.Equals((ITimelineEvent)other) && string.Equals(Details, other?.Details);
        }

        /// <summary>
        /// Determines whether the specified <see cref="object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // The runtime type decides, so a BookmarkEvent compared with a plain timeline event at
            // the same time uses base equality, which ignores Details.
            if (obj is IBookmarkEvent bookmarkEvent)
            {
                return Equals(bookmarkEvent);
            }

            return base.Equals(obj);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A 32-bit signed integer hash code.
        /// </returns>
        public override int GetHashCode()
        {
            // XORs the base hash with the Details hash, so equal bookmarks hash alike.
            return base.GetHashCode() ^ (Details != null ? Details.GetHashCode() : 0);
        }
    }
}
