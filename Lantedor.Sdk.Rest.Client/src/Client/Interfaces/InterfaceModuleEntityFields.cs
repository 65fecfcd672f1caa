/*
 * Lists the property names of an interface module as string constants over those from
 * EntityFields. PhysicalName, UniqueId and Unit match DeviceEntityFields, and XmlInfo matches
 * FileEntityFields, each declared separately.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class InterfaceModuleEntityFields : EntityFields
    {
        /// <summary>
        /// "AcFail" and "BatteryFail" differ from the "ACFailure" and "BatteryFailure" names of
        /// IntrusionUnitEntityFields.
        /// </summary>
        public const string AcFailField = "AcFail";
        public const string BatteryFailField = "BatteryFail";
        public const string FirmwareVersionField = "FirmwareVersion";
        public const string InterfaceTypeField = "InterfaceType";
        public const string IPAddressField = "IPAddress";
        public const string ManufacturerField = "Manufacturer";
        public const string ModelField = "Model";
        /// <summary>
        /// Value "ParentInterfaceModule"; a separate name from InterfaceTypeField.
        /// </summary>
        public const string ParentInterfaceModuleField = "ParentInterfaceModule";
        public const string PhysicalNameField = "PhysicalName";
        public const string SecurityProtocolField = "SecurityProtocol";
        public const string StatusField = "Status";
        public const string TamperField = "Tamper";
        public const string UniqueIdField = "UniqueId";
        public const string UnitField = "Unit";
        public const string XmlInfoField = "XmlInfo";
    }
}
