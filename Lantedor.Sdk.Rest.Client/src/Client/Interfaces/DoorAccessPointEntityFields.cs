/*
 * Adds Device and Door names to AccessPointEntityFields; DoorSideAccessPointEntityFields inherits
 * both.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class DoorAccessPointEntityFields : AccessPointEntityFields
    {
        public const string DeviceField = "Device";
        public const string DoorField = "Door";
    }
}
