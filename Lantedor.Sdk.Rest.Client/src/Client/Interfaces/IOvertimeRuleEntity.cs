using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Overtime Rule Entity.
    /// </summary>
    public interface IOvertimeRuleEntity : IEntity
    {
        /// <summary>
        /// Gets or sets the car position.
        /// </summary>
        [Field(nameof(CarPosition))]
        string? CarPosition { get; set; }

        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        [Field(nameof(Color))]
        string Color { get; set; }

        /// <summary>
        /// Gets or sets the enforcement type.
        /// </summary>
        [Field(nameof(EnforcementType))]
        string EnforcementType { get; set; }

        /// <summary>
        /// Gets the overtimes.
        /// </summary>
        Task<List<IFieldObject>> GetOvertimesAsync();

        /// <summary>
        /// Gets the polygons.
        /// </summary>
        Task<List<IFieldObject>> GetPolygonsAsync();

        /// <summary>
        /// Gets or sets the number of days.
        /// </summary>
        [Field(nameof(NumberOfDays))]
        int NumberOfDays { get; set; }

        /// <summary>
        /// Gets or sets the overtime type.
        /// </summary>
        [Field(nameof(OvertimeType))]
        string OvertimeType { get; set; }
    }
}
