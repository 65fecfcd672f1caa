using Lantedor.Sdk.Rest.Client.Attributes;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents a mobile application entity interface.
    /// </summary>
    public interface IMobileApplicationEntity : IApplicationEntity
    {
        /// <summary>
        /// Gets or sets the altitude of the mobile application.
        /// </summary>
        [Field(nameof(Altitude))]
        [FieldValidFlags(16777216u)]
        double Altitude { get; set; }

        /// <summary>
        /// Gets or sets the heading of the mobile application.
        /// </summary>
        [Field(nameof(Heading))]
        [FieldValidFlags(16777216u)]
        double Heading { get; set; }

        /// <summary>
        /// Gets or sets the isBlackListed.
        /// </summary>
        [Field(nameof(IsBlackListed))]
        [FieldValidFlags(2u)]
        bool IsBlackListed { get; set; }

        /// <summary>
        /// Gets or sets the latitude of the mobile application.
        /// </summary>
        [Field(nameof(Latitude))]
        [FieldValidFlags(16777216u)]
        double Latitude { get; set; }

        /// <summary>
        /// Gets or sets the longitude of the mobile application.
        /// </summary>
        [Field(nameof(Longitude))]
        [FieldValidFlags(16777216u)]
        double Longitude { get; set; }

        /// <summary>
        /// Gets or sets the mobile video unit id.
        /// </summary>
        [Field(nameof(MobileVideoUnitId))]
        [FieldValidFlags(2u)]
        System.Guid MobileVideoUnitId { get; set; }

        /// <summary>
        /// Gets or sets the os of the mobile application.
        /// </summary>
        [Field(nameof(OS))]
        [FieldValidFlags(2u)]
        string OS { get; set; }

        /// <summary>
        /// Gets or sets the speed of the mobile application.
        /// </summary>
        [Field(nameof(Speed))]
        [FieldValidFlags(16777216u)]
        double Speed { get; set; }

        /// <summary>
        /// Gets or sets the time zone identifier of the mobile application.
        /// </summary>
        [Field(nameof(TimeZoneId))]
        [FieldValidFlags(2u)]
        string TimeZoneId { get; set; }

    }
}
