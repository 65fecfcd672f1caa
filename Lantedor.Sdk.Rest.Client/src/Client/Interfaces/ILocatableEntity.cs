using Lantedor.Sdk.Rest.Client.Attributes;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Locatable entity.
    /// </summary>
    public interface ILocatableEntity : IEntity
    {
        /// <summary>
        /// Gets a value indicating whether this
        /// <see cref="P:Lantedor.Sdk.Rest.Client.Client.Model.LocatableEntity.IsPredefinedLocation" /> is predefined location.
        /// </summary>
        /// <value><c>true</c> if this predefined location; otherwise, <c>false</c>.</value>
        [Field("IsPredefinedLocation")]
        bool IsPredefinedLocation { get; }

        /// <summary>
        /// Gets or sets the latitude if the entity is not configured as a predefined location.
        /// </summary>
        /// <value>The latitude.</value>
        [Field("Latitude")]
        [FieldValidFlags(FieldChangesFlags.Location)]
        double Latitude { get; set; }

        /// <summary>
        /// Gets or sets the longitude if the entity is not configured as a predefined location.
        /// </summary>
        /// <value>The longitude.</value>
        [Field("Longitude")]
        [FieldValidFlags(FieldChangesFlags.Location)]
        double Longitude { get; set; }

        /// <summary>
        /// Gets or sets the time zone identifier of the entity
        /// </summary>
        /// <value>The time zone identifier.</value>
        [Field("TimeZoneId")]
        string TimeZoneId { get; set; }
    }
}
