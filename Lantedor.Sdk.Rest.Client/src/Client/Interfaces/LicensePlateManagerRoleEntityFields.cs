/*
 * Names the license plate manager role properties as string constants over those from
 * RoleEntityFields. ArchiverIdField aside, each value ends in "InDays", and the eight retention
 * names are separate keys for events, hits, reads, images, occupancy, parking zones and positions.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class LicensePlateManagerRoleEntityFields : RoleEntityFields
    {
        public const string ArchiverIdField = "ArchiverId";
        public const string EventRetentionInDaysField = "EventRetentionInDays";
        public const string HitImageRetentionInDaysField = "HitImageRetentionInDays";
        public const string HitRetentionInDaysField = "HitRetentionInDays";
        public const string OccupancyRetentionInDaysField = "OccupancyRetentionInDays";
        public const string ParkingZoneDataRetentionInDaysField = "ParkingZoneDataRetentionInDays";
        public const string PositionRetentionInDaysField = "PositionRetentionInDays";
        public const string ReadImageRetentionInDaysField = "ReadImageRetentionInDays";
        public const string ReadRetentionInDaysField = "ReadRetentionInDays";
    }
}
