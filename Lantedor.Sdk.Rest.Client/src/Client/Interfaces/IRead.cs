using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// Represents a read.
	/// </summary>
	public interface IRead : IReportInstanceResult
	{
		/// <summary>
		/// Read ID.
		/// </summary>
		Guid ReadId { get; set; }
		/// <summary>
		/// User ID.
		/// </summary>
		Guid UserId { get; set; }
		/// <summary>
		/// Unit ID.
		/// </summary>
		Guid UnitId { get; set; }
		/// <summary>
		/// Patroller ID.
		/// </summary>
		Guid PatrollerId { get; set; }
		/// <summary>
		/// Zone ID.
		/// </summary>
		Guid ZoneId { get; set; }
		/// <summary>
		/// Lot ID.
		/// </summary>
		Guid LotId { get; set; }
		/// <summary>
		/// Permit category ID.
		/// </summary>
		Guid PermitCategoryId { get; set; }
		/// <summary>
		/// LPR camera device ID.
		/// </summary>
		Guid LprCameraDeviceId { get; set; }
		/// <summary>
		/// Local time when the read was captured.
		/// 
		/// The timezone of the timestamp is set in the <see cref="TimeZoneId"/> field.
		/// </summary>
		DateTime Timestamp { get; set; }
		/// <summary>
		/// UTC time when the read was captured.
		/// </summary>
		DateTime TimestampUtc { get; set; }
		/// <summary>
		/// Local time when the read was imported.
		/// 
		/// The timezone of the timestamp is set in the <see cref="TimeZoneId"/> field.
		/// </summary>
		DateTime TimestampImported { get; set; }
		/// <summary>
		/// UTC time when the read was imported.
		/// </summary>
		DateTime TimestampUtcImported { get; set; }
		/// <summary>
		/// Timezone Id.
		/// </summary>
		string TimeZoneId { get; set; }
		/// <summary>
		/// Plate.
		/// </summary>
		string Plate { get; set; }
		/// <summary>
		/// Plate State.
		/// </summary>
		string PlateState { get; set; }
		/// <summary>
		/// Map Type.
		/// </summary>
		int MapType { get; set; }
		/// <summary>
		/// Longitude.
		/// </summary>
		double X { get; set; }
		/// <summary>
		/// Latitude.
		/// </summary>
		double Y { get; set; }
		/// <summary>
		/// Street.
		/// </summary>
		string Street { get; set; }
		/// <summary>
		/// Civic number.
		/// </summary>
		int CivicNumber { get; set; }
		/// <summary>
		/// Unit heading.
		/// </summary>
		double UnitHeading { get; set; }
		/// <summary>
		/// Unit speed.
		/// </summary>
		double UnitSpeed { get; set; }
		/// <summary>
		/// Is manual read.
		/// </summary>
		bool IsManualRead { get; set; }
		/// <summary>
		/// Is hit.
		/// </summary>
		bool IsHit { get; set; }
		/// <summary>
		/// Has been processed or not by an external plug-in.
		/// </summary>
		int ProcessedFlag { get; set; }
		/// <summary>
		/// LPR image in Base64.
		/// </summary>
		string LprImage { get; set; }
		/// <summary>
		/// LPR thumbnail image in Base64.
		/// (The image can be resized. Option /recordresultimages must be used in the LprQueryListener web endpoint.)
		/// </summary>
		string LprThumbnailImage { get; set; }
		/// <summary>
		/// Context image in Base64.
		/// </summary>
		string ContextImage { get; set; }
		/// <summary>
		/// Context thumbnail image in Base64.
		/// (The image can be resized. Option /recordresultimages must be used in the LprQueryListener web endpoint.)
		/// </summary>
		string ContextThumbnailImage { get; set; }
		/// <summary>
		/// Overview/tire image in Base64.
		/// </summary>
		string OverviewOrTireImage { get; set; }
		/// <summary>
		/// Overview/tire thumbnail image in Base64.
		/// (The image can be resized. Option /recordresultimages must be used in the LprQueryListener web endpoint.)
		/// </summary>
		string OverviewOrTireThumbnailImage { get; set; }
		/// <summary>
		/// Record index in the inventory, for record synchronization purposes.
		/// </summary>
		short InventoryIndex { get; set; }
		/// <summary>
		/// Time car is parked in seconds.
		/// </summary>
		int TimeSpanParked { get; set; }
		/// <summary>
		/// Watermark.
		/// </summary>
		string Watermark { get; set; }
		/// <summary>
		/// Is protected from purge.
		/// </summary>
		bool IsProtected { get; set; }
		/// <summary>
		/// Has valid watermark.
		/// </summary>
		bool HasValidWatermark { get; set; }
		/// <summary>
		/// Timestamp UTC when the read was offloaded.
		/// </summary>
		DateTime OffloadTimestampUtc { get; set; }
		/// <summary>
		/// Read attributes.
		/// </summary>
		string AttributesXml { get; set; }
		/// <summary>
		/// Approximate address.
		/// </summary>
		string FormattedAddress { get; set; }
		/// <summary>
		/// Read edited.
		/// </summary>
		bool IsEditedRead { get; set; }
		/// <summary>
		/// Expiration date of protection of a read.
		/// </summary>
		DateTime ProtectionExpirationUtc { get; set; }
		/// <summary>
		/// The path to protect watermarks of image.
		/// </summary>
		string ImagesWatermark { get; set;}
		/// <summary>
		/// Link to another read.
		/// </summary>
		Guid LinkedReadId { get; set;}
	}
}
