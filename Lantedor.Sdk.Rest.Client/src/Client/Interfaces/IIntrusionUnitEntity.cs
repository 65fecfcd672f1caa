using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Defines the <see cref="IntrusionUnitEntity" />.
    /// </summary>
    public interface IIntrusionUnitEntity : IUnitEntity
    {
        /// <summary>
        /// Gets or sets a value indicating whether the Unit has detected an AC Failure.
        /// </summary>
        [Field("ACFailure")]
        [FieldValidFlags(1 << 10)]
        bool ACFailure { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Unit has detected a Battery Failure.
        /// </summary>
        [Field("BatteryFailure")]
        [FieldValidFlags(1 << 10)]
        bool BatteryFailure { get; set; }

        /// <summary>
        /// Gets the Capabilities.
        /// </summary>
        [Field("Capabilities")]
        [FieldValidFlags(1 << 1)]
        string Capabilities { get; }

        /// <summary>
        /// Gets or sets a value indicating whether if the memory log should be cleared after download.
        /// </summary>
        [Field("ClearLogsAfterDownload")]
        [FieldValidFlags(1 << 1)]
        bool ClearLogsAfterDownload { get; set; }

        /// <summary>
        /// Gets or sets the command port.
        /// </summary>
        [Field("CommandPort")]
        [FieldValidFlags(1 << 1)]
        int CommandPort { get; set; }

        /// <summary>
        /// Gets or sets the unit Id.
        /// </summary>
        [Field("IntrusionUnitId")]
        [FieldValidFlags(1 << 1)]
        string IntrusionUnitId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Role is Activated.
        /// </summary>
        [Field("IsActivated")]
        [FieldValidFlags(1 << 1)]
        bool IsActivated { get; set; }

        /// <summary>
        /// Gets or sets the serial port.
        /// </summary>
        [Field("SerialPort")]
        [FieldValidFlags(1 << 1)]
        string SerialPort { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Unit has detected a Tamper.
        /// </summary>
        [Field("Tamper")]
        [FieldValidFlags(1 << 10)]
        bool Tamper { get; set; }

        /// <summary>
        /// Gets the IntrusionAreas of the IntrusionUnit. Supports query parameters(pagination, sorting, filtering).
        /// </summary>
        /// <param name="query">Allows to customize the Query with pagination, filtering and sorting.</param>
        /// <returns>Returns an ObservableCollection of intrusion areas represented as IIntrusionArea objects.</returns>
        [FieldValidFlags(1 << 12)]
        Task<ObservableCollection<IEntity>> GetIntrusionAreasAsync(IQueryFilter query = null);
    }
}
