/*
 * Names five device properties as string constants; InputDeviceEntityFields and then
 * IntrusionInputDeviceEntityFields build on this class and reach them too.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class DeviceEntityFields : EntityFields
    {
        public const string DeviceTypeField = "DeviceType";
        public const string IsDisabledField = "IsDisabled";
        public const string PhysicalNameField = "PhysicalName";
        public const string UniqueIdField = "UniqueId";
        public const string UnitField = "Unit";
    }
}
