/*
 * Thumbnail bytes for an entity, tagged with either a timestamp or a thumbnail id. The id
 * constructor chains with a null timestamp, so an entry never has both. The shortest constructor
 * leaves both unset.
 */
using System;

namespace Lantedor.Mobile.Interfaces.Services
{
	public sealed class ThumbnailCacheEntry
	{
		public ThumbnailCacheEntry(Guid entityId, byte[] thumbnail) : this(entityId, null, thumbnail)
		{
		}

		public ThumbnailCacheEntry(Guid entityId, DateTime? timestamp, byte[] thumbnail)
		{
			EntityId = entityId;
			Timestamp = timestamp;
			Thumbnail = thumbnail;
		}

		/// <summary>
		/// Chains first with a null timestamp, then sets the get-only ThumbnailId in the
		/// constructor body. Other constructors leave it as Guid.Empty.
		/// </summary>
		public ThumbnailCacheEntry(Guid entityId, Guid thumbnailId, byte[] thumbnail)
			: this(entityId, null, thumbnail)
		{ 
			ThumbnailId = thumbnailId;
		}

		public Guid EntityId { get; }

		public Guid ThumbnailId { get; }

		public DateTime? Timestamp { get; }

		public byte[] Thumbnail { get; }
	}
}
