/*
 * Records a cached thumbnail file by id and timestamp and tells whether it is still fresh.
 */
namespace Lantedor.Mobile.Video.Services
{
	public sealed class ThubmailCacheFile
	{
		public Guid CameraOrThumbnailId { get; set; }
		public DateTime Timestamp { get; set; }
		public string FilePath { get; set; }

		public ThubmailCacheFile(Guid cameraOrThumbnailId, DateTime timestamp, string filepath)
		{
			CameraOrThumbnailId = cameraOrThumbnailId;
			Timestamp = timestamp;
			FilePath = filepath;
		}

		public bool IsInInterval(TimeSpan interval)
		{
			// With a 5-minute interval, entries stamped within the last five minutes of UTC time
			// count as fresh.
			var minDate = DateTime.UtcNow - interval;
			return Timestamp >= minDate;
		}
	}
}
