/*
 * Holds the relative REST paths, query settings and metadata labels that the API services share.
 * Every path is built from Version, so changing it moves all endpoints at once. The paths carry no
 * leading slash.
 */
namespace Lantedor.Mobile.AlprImageManager.Services.API;

public static class ApiConstants
{
    public const string Version = "v2";

    public static class MetadataKeys
    {
        public static string VehicleType = "Vehicle Type";
        public static string VehicleMakeModel = "Vehicle Model";
        public static string VehicleColor = "Vehicle Color";
    }

    public static class History
    {
        public const string HistoryBaseUrl = $"{Version}/history";
        public const string HistoryDeviceUrl = $"{Version}/history/device";
        public const string HistoryImageUrl = $"{Version}/history/image";
        public const string PlateNumberParam = "plateNumber";
        /// <summary>
        /// Sent as the limit query value on each read-history request.
        /// </summary>
        public const int ReadHistoryLimit = 25;
    }

    public static class Parking
    {
        public const string ParkingBaseUrl = $"{Version}/parking/";
        public const string ParkingPermitsEndpoint = $"{Version}/parking/permits";
        public const string SearchEndpoint = $"{Version}/parking/search";
    }

    public static class Read
    {
        public const string ReadBaseUrl = $"{Version}/read";
    }
}
