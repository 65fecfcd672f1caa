/*
 * Adds location names to EntityFields; CameraEntityFields, CameraManagerFields and
 * PatrollerEntityFields derive from it.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class LocatableEntityFields : EntityFields
    {
        public const string IsPredefinedLocationField = "IsPredefinedLocation";
        public const string LatitudeField = "Latitude";
        public const string LongitudeField = "Longitude";
        public const string TimeZoneIdField = "TimeZoneId";
    }
}
