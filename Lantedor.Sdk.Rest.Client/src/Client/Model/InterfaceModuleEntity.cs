using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// Represents an interface module entity.
    /// </summary>
    [EntityTypeAttribute("InterfaceModules", typeof(IInterfaceModuleEntity), typeof(InterfaceModuleEntity))]
    public class InterfaceModuleEntity : Entity, IInterfaceModuleEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InterfaceModuleEntity"/> class.
        /// </summary>
        public InterfaceModuleEntity() :
            base("InterfaceModules")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InterfaceModuleEntity"/> class.
        /// </summary>
        /// <param name="source">The source entity to copy fields from.</param>
        public InterfaceModuleEntity(IEntity source) :
            base(source)
        {
        }

        /// <summary>
        /// Indicates whether the AC power failed. True if the reader loses AC power, false when power is restored.
        /// </summary>
        [FieldAttribute("AcFail")]
        public bool AcFail
        {
            // The property name is the storage key, so every accessor in this class relies on each
            // property name matching its FieldAttribute name. Renaming a property without renaming
            // the attribute splits the two apart.
            get { return GetField<bool>(nameof(AcFail)); }
            set { SetField(value, nameof(AcFail)); }
        }

        /// <summary>
        /// Indicates whether the battery has failed. True when the reader detects that the battery failed to work properly.
        /// </summary>
        [FieldAttribute("BatteryFail")]
        public bool BatteryFail
        {
            get { return GetField<bool>(nameof(BatteryFail)); }
            set { SetField(value, nameof(BatteryFail)); }
        }

        /// <summary>
        /// Version of the firmware running on the device.
        /// </summary>
        [FieldAttribute("FirmwareVersion")]
        public string FirmwareVersion
        {
            // Strings use the non-generic GetField overload, while value types such as bool and
            // Guid use GetField<T>. Keep that pairing when adding a field of either kind.
            get { return GetField(nameof(FirmwareVersion)); }
            set { SetField(newValue: value, propertyName: nameof(FirmwareVersion)); }
        }

        /// <summary>
        /// The type of the interface module.
        /// </summary>
        [FieldAttribute("InterfaceType")]
        public string InterfaceType
        {
            get { return GetField(nameof(InterfaceType)); }
            set { SetField(newValue: value, propertyName: nameof(InterfaceType)); }
        }

        /// <summary>
        /// IP address of the module.
        /// </summary>
        [FieldAttribute("IPAddress")]
        public string IPAddress
        {
            get { return GetField(nameof(IPAddress)); }
            set { SetField(newValue: value, propertyName: nameof(IPAddress)); }
        }

        /// <summary>
        /// Manufacturer of the device.
        /// </summary>
        [FieldAttribute("Manufacturer")]
        public string Manufacturer
        {
            get { return GetField(nameof(Manufacturer)); }
            set { SetField(newValue: value, propertyName: nameof(Manufacturer)); }
        }

        /// <summary>
        /// The product model.
        /// </summary>
        [FieldAttribute("Model")]
        public string Model
        {
            get { return GetField(nameof(Model)); }
            set { SetField(newValue: value, propertyName: nameof(Model)); }
        }

        /// <summary>
        /// The GUID of the interface module that is the parent of the current interface module.
        /// </summary>
        [FieldAttribute("ParentInterfaceModule")]
        public Guid ParentInterfaceModule
        {
            // An interface module with no parent is represented by whatever Guid value the entity
            // store returns. Compare against Guid.Empty rather than null, because Guid is a value
            // type.
            get { return GetField<Guid>(nameof(ParentInterfaceModule)); }
            set { SetField(value, nameof(ParentInterfaceModule)); }
        }

        /// <summary>
        /// The name of the interface module as it appears in the Config Tool, when sorted using the display order.
        /// </summary>
        /// <remarks>
        /// The physical name is a combination of the module’s display name and its type name or of its GUID if its unique
        /// identifier is not defined.
        /// </remarks>
        [FieldAttribute("PhysicalName")]
        public string PhysicalName
        {
            // This value is only read back from the field store. Composing the name from the
            // display and type names is not done in this class, so setting it here does not
            // rebuild it.
            get { return GetField(nameof(PhysicalName)); }
            set { SetField(newValue: value, propertyName: nameof(PhysicalName)); }
        }

        /// <summary>
        /// The security protocol of the device.
        /// </summary>
        [FieldAttribute("SecurityProtocol")]
        public string SecurityProtocol
        {
            get { return GetField(nameof(SecurityProtocol)); }
            set { SetField(newValue: value, propertyName: nameof(SecurityProtocol)); }
        }

        /// <summary>
        /// Contains status force inputs/force outputs on the interface module.
        /// </summary>
        [FieldAttribute("Status")]
        public string Status
        {
            get { return GetField(nameof(Status)); }
            set { SetField(newValue: value, propertyName: nameof(Status)); }
        }

        /// <summary>
        /// Indicates a tampering event on the physical device. True if the reader is being tampered with.
        /// </summary>
        [FieldAttribute("Tamper")]
        public bool Tamper
        {
            get { return GetField<bool>(nameof(Tamper)); }
            set { SetField(value, nameof(Tamper)); }
        }

        /// <summary>
        /// Unique identifier of the module's device type.
        /// </summary>
        [FieldAttribute("UniqueId")]
        public string UniqueId
        {
            get { return GetField(nameof(UniqueId)); }
            set { SetField(newValue: value, propertyName: nameof(UniqueId)); }
        }

        /// <summary>
        /// GUID of the unit where the interface module is located.
        /// </summary>
        [FieldAttribute("Unit")]
        public Guid Unit
        {
            // Unit and ParentInterfaceModule are both plain Guid references. Resolving them to
            // entities has to be done separately, unlike Devices, which comes through a relation
            // call.
            get { return GetField<Guid>(nameof(Unit)); }
            set { SetField(value, nameof(Unit)); }
        }

        /// <summary>
        /// XML containing connection information
        /// </summary>
        /// <remarks>
        /// Only present if PBKDF2 encryption is in use.
        /// </remarks>
        [FieldAttribute("XmlInfo")]
        public string XmlInfo
        {
            // The remarks tie this field to one encryption mode, so callers should expect it to be
            // empty or absent otherwise.
            get { return GetField(nameof(XmlInfo)); }
            set { SetField(newValue: value, propertyName: nameof(XmlInfo)); }
        }



        /// <summary>
        /// The devices connected behind this module.
        /// </summary>
        public Task<ObservableCollection<IEntity>> GetDevicesAsync(IQueryFilter query = null)
        {
            // Devices are fetched lazily on each call rather than stored as a field, so every call
            // can go back through the relation. The optional query narrows the result, and passing
            // null leaves it unfiltered.
            return GetGuidRelationAsync("Devices", nameof(IEntity.Id), true, query);
        }
    }
}
