using Lantedor.Sdk.Rest.Client.Attributes;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents an interface module entity.
    /// </summary>
    public interface IInterfaceModuleEntity : IEntity
    {
        /// <summary>
        /// Indicates whether the AC power failed. True if the reader loses AC power, false when power is restored.
        /// </summary>
        [FieldAttribute("AcFail")]
        bool AcFail { get; set; }

        /// <summary>
        /// Indicates whether the battery has failed. True when the reader detects that the battery failed to work properly.
        /// </summary>
        [FieldAttribute("BatteryFail")]
        bool BatteryFail { get; set; }

        /// <summary>
        /// Version of the firmware running on the device.
        /// </summary>
        [FieldAttribute("FirmwareVersion")]
        string FirmwareVersion { get; set; }

        /// <summary>
        /// The type of the interface module.
        /// </summary>
        [FieldAttribute("InterfaceType")]
        string InterfaceType { get; set; }

        /// <summary>
        /// IP address of the module.
        /// </summary>
        [FieldAttribute("IPAddress")]
        string IPAddress { get; set; }

        /// <summary>
        /// Manufacturer of the device.
        /// </summary>
        [FieldAttribute("Manufacturer")]
        string Manufacturer { get; set; }

        /// <summary>
        /// The product model.
        /// </summary>
        [FieldAttribute("Model")]
        string Model { get; set; }

        /// <summary>
        /// The GUID of the interface module that is the parent of the current interface module.
        /// </summary>
        [FieldAttribute("ParentInterfaceModule")]
        Guid ParentInterfaceModule { get; set; }

        /// <summary>
        /// The name of the interface module as it appears in the Config Tool, when sorted using the display order.
        /// </summary>
        /// <remarks>
        /// The physical name is a combination of the module’s display name and its type name or of its GUID if its unique
        /// identifier is not defined.
        /// </remarks>
        [FieldAttribute("PhysicalName")]
        string PhysicalName { get; set; }

        /// <summary>
        /// The security protocol of the device.
        /// </summary>
        [FieldAttribute("SecurityProtocol")]
        string SecurityProtocol { get; set; }

        /// <summary>
        /// Contains status force inputs/force outputs on the interface module.
        /// </summary>
        [FieldAttribute("Status")]
        string Status { get; set; }

        /// <summary>
        /// Indicates a tampering event on the physical device. True if the reader is being tampered with.
        /// </summary>
        [FieldAttribute("Tamper")]
        bool Tamper { get; set; }

        /// <summary>
        /// Unique identifier of the module's device type.
        /// </summary>
        [FieldAttribute("UniqueId")]
        string UniqueId { get; set; }

        /// <summary>
        /// GUID of the unit where the interface module is located.
        /// </summary>
        [FieldAttribute("Unit")]
        Guid Unit { get; set; }

        /// <summary>
        /// XML containing connection information
        /// </summary>
        /// <remarks>
        /// Only present if PBKDF2 encryption is in use.
        /// </remarks>
        [FieldAttribute("XmlInfo")]
        string XmlInfo { get; set; }

        /// <summary>
        /// The devices connected behind this module.
        /// </summary>
        Task<ObservableCollection<IEntity>> GetDevicesAsync(IQueryFilter query = null);
    }
}
