using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// Defines the <see cref="IntrusionUnitEntity" />.
    /// </summary>
    [EntityType("IntrusionUnits", typeof(IIntrusionUnitEntity), typeof(IntrusionUnitEntity))]
    public class IntrusionUnitEntity : UnitEntity, IIntrusionUnitEntity
    {
        /// <summary>
        /// Gets or sets a value indicating whether the Unit has detected an AC Failure.
        /// </summary>
        [Field("ACFailure")]
        [FieldValidFlags(1 << 10)]
        public bool ACFailure
        {
            // The AC failure flag is read and written as a bool under the "ACFailure" field.
            get => GetField<bool>();
            set => SetField(value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Unit has detected a Battery Failure.
        /// </summary>
        [Field("BatteryFailure")]
        [FieldValidFlags(1 << 10)]
        public bool  BatteryFailure
        {
            // The battery failure flag is stored as a bool under the "BatteryFailure" field.
            get => GetField<bool>();
            set => SetField(value);
        }

        /// <summary>
        /// Gets the Capabilities.
        /// </summary>
        [Field("Capabilities")]
        [FieldValidFlags(1 << 1)]
        public string Capabilities => GetField();

        /// <summary>
        /// Gets or sets a value indicating whether if the memory log should be cleared after download.
        /// </summary>
        [Field("ClearLogsAfterDownload")]
        [FieldValidFlags(1 << 1)]
        public bool ClearLogsAfterDownload
        {
            // This flag only records the setting; this class never clears any logs itself.
            get => GetField<bool>();
            set => SetField(value);
        }

        /// <summary>
        /// Gets or sets the command port.
        /// </summary>
        [Field("CommandPort")]
        [FieldValidFlags(1 << 1)]
        public int CommandPort
        {
            // CommandPort is an int with no range check here; the value is passed as it stands.
            get => GetField<int>();
            set => SetField(value);
        }

        /// <summary>
        /// Gets or sets the unit Id.
        /// </summary>
        [Field("IntrusionUnitId")]
        [FieldValidFlags(1 << 1)]
        public string IntrusionUnitId
        {
            // IntrusionUnitId is a string, separate from the entity's Guid identity.
            get => GetField();
            set => SetField(value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Role is Activated.
        /// </summary>
        [Field("IsActivated")]
        [FieldValidFlags(1 << 1)]
        public bool IsActivated
        {
            // IsActivated is a plain bool field and triggers no other action from this class.
            get => GetField<bool>();
            set => SetField(value);
        }

        /// <summary>
        /// Gets or sets the serial port.
        /// </summary>
        [Field("SerialPort")]
        [FieldValidFlags(1 << 1)]
        public string SerialPort
        {
            // SerialPort is stored as a string, so a port name is passed as given.
            get => GetField();
            set => SetField(value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Unit has detected a Tamper.
        /// </summary>
        [Field("Tamper")]
        [FieldValidFlags(1 << 10)]
        public bool Tamper
        {
            // The tamper flag is a bool under the "Tamper" field, carrying the same valid flag as
            // the other fault fields.
            get => GetField<bool>();
            set => SetField(value);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="IntrusionUnitEntity"/> class.
        /// </summary>
        public IntrusionUnitEntity()
            : base("IntrusionUnits")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IntrusionUnitEntity"/> class.
        /// Copy Constructor.
        /// </summary>
        /// <param name="source">The entity to copy.</param>
        public IntrusionUnitEntity(IEntity source)
            : base(source)
        {
        }

        /// <summary>
        /// Gets the IntrusionAreas of the IntrusionUnit. Supports query parameters(pagination, sorting, filtering).
        /// </summary>
        /// <param name="query">Allows to customize the Query with pagination, filtering and sorting.</param>
        /// <returns>Returns an ObservableCollection of intrusion areas represented as IIntrusionArea objects.</returns>
        [FieldValidFlags(1 << 12)]
        public Task<ObservableCollection<IEntity>> GetIntrusionAreasAsync(IQueryFilter query = null)
        {
            // Areas are resolved by "Id"; a null query returns the relation without pagination,
            // sorting or filtering.
            return GetGuidRelationAsync("IntrusionAreas", "Id", false, query);
        }
    }
}
