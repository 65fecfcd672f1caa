using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
	/// <summary>
	/// Locatable entity.
	/// </summary>
	[EntityType(typeof(ILocatableEntity), typeof(LocatableEntity))]
	public class LocatableEntity : Entity, ILocatableEntity
	{
		/// <summary>
		/// Gets a value indicating whether this
		/// <see cref="P:Lantedor.Sdk.Rest.Client.Client.Model.LocatableEntity.IsPredefinedLocation" /> is predefined location.
		/// </summary>
		/// <value><c>true</c> if this predefined location; otherwise, <c>false</c>.</value>
		[Field("IsPredefinedLocation")]
		public bool IsPredefinedLocation
		{
			// Has no setter. The value can only come from fields loaded from the service.
			get { return GetField<bool>(); }
		}
		/// <summary>
		/// Gets or sets the latitude if the entity is not configured as a predefined location.
		/// </summary>
		/// <value>The latitude.</value>
		[Field("Latitude")]
		[FieldValidFlags(FieldChangesFlags.Location)]
		public double Latitude
		{
			// Latitude and Longitude both carry the Location change flag, so the two are tagged
			// under the same change category. Per the summaries, they apply only when the entity
			// is not a predefined location.
			get { return GetField<double>(); }
			set { SetField(value); }
		}

		/// <summary>
		/// Gets or sets the longitude if the entity is not configured as a predefined location.
		/// </summary>
		/// <value>The longitude.</value>
		[Field("Longitude")]
		[FieldValidFlags(FieldChangesFlags.Location)]
		public double Longitude
		{
			get { return GetField<double>(); }
			set { SetField(value); }
		}
		/// <summary>
		/// Gets or sets the time zone identifier of the entity
		/// </summary>
		/// <value>The time zone identifier.</value>
		[Field("TimeZoneId")]
		public string TimeZoneId
		{
			// Holds a time zone identifier string exactly as stored in the field. It is not parsed
			// or checked here.
			get { return GetField(); }
			set { SetField(value); }
		}

		/// <inheritdoc/>
		public LocatableEntity(string entityType) : base(entityType)
		{
		}

		/// <summary>
		/// Builds this view over an existing entity passed to the base class. The entity type is
		/// not set here.
		/// </summary>
		public LocatableEntity(IEntity source) : base(source)
		{

		}
	}
}
