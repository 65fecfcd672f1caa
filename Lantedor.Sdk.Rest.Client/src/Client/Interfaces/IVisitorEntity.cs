using Lantedor.Sdk.Rest.Client.Attributes;
using System;
using System.Threading.Tasks;
using System.Collections.ObjectModel;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// Represents the read-only properties and methods available to a visitor entity.
	/// </summary>
	public interface IVisitorEntity : IVisitorModifiableEntity
	{
		/// <summary>
		/// Gets or sets the access permission level of the entity, if not inherited.
		/// Writing requires the "EditVisitor" Operational Right.
		/// </summary>
		[Field("AccessPermissionLevel")]
		[FieldValidFlags(2u)]
		int AccessPermissionLevel { get; set; }

		/// <summary>
		/// Gets or sets the current status of the entity.
		/// The status can be Valid, Invalid, Expired, Lost, MarkedForDeletion, NoCredentialAssigned or Unknown.
		/// Writing requires the "EditVisitor" Operational Right.
		/// </summary>
		[Field("AccessStatus")]
		[FieldValidFlags(2u)]
		string AccessStatus { get; set; }

		/// <summary>
		/// Gets or sets the date from which the entity is active (UTC format), also known as its countdown start date.
		/// Writing requires the "EditVisitor" Operational Right.
		/// </summary>
		[Field("ActivationDate")]
		[FieldValidFlags(2u)]
		System.DateTime ActivationDate { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the entity is exempt from antipassback monitoring.
		/// Writing requires the "EditVisitor" Operational Right.
		/// </summary>
		[Field("AntipassbackExemption")]
		[FieldValidFlags(2u)]
		bool AntipassbackExemption { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the entity is inheriting its antipassback exemption from a group.
		/// Writing requires the "EditVisitor" Operational Right.
		/// </summary>
		[Field("AntipassbackExemptionIsInherited")]
		[FieldValidFlags(2u)]
		bool AntipassbackExemptionIsInherited { get; set; }

		/// <summary>
		/// Gets the check in date of the visitor.
		/// </summary>
		[Field("CheckinDate")]
		System.DateTime CheckinDate { get; }

		/// <summary>
		/// Gets the check out date of the visitor.
		/// </summary>
		[Field("CheckoutDate")]
		System.DateTime CheckoutDate { get; }

		/// <summary>
		/// Gets or sets the visitor's email address.
		/// Writing requires the "EditVisitor" Operational Right.
		/// </summary>
		[Field("EmailAddress")]
		[FieldValidFlags(262144u)]
		string EmailAddress { get; set; }

		/// <summary>
		/// Gets or sets the GUID of the escort cardholder.
		/// Changing the value for this GUID can result in some additional escort validation requirements as per the Object Properties section.
		/// Writing requires the "EditVisitor" Operational Right.
		/// </summary>
		[Field("Escort")]
		[FieldValidFlags(2u)]
		System.Guid Escort { get; set; }

		/// <summary>
		/// Gets or sets the GUID of the second escort cardholder.
		/// Changing the value for this GUID can result in some additional escort validation requirements as per the Object Properties section.
		/// Writing requires the "EditVisitor" Operational Right.
		/// </summary>
		[Field("Escort2")]
		[FieldValidFlags(2u)]
		System.Guid Escort2 { get; set; }

		/// <summary>
		/// Gets or sets the date at which the entity becomes inactive (UTC format), also known as its countdown end date.
		/// Writing requires the "EditVisitor" Operational Right.
		/// </summary>
		[Field("ExpirationDate")]
		[FieldValidFlags(2u)]
		System.DateTime ExpirationDate { get; set; }

		/// <summary>
		/// Gets or sets the number of hours or days from the date determined by the end date rule.
		/// Writing requires the "EditVisitor" Operational Right.
		/// </summary>
		[Field("ExpirationDuration")]
		[FieldValidFlags(2u)]
		int ExpirationDuration { get; set; }

		/// <summary>
		/// Gets or sets the rule to determine when the entity will expire.
		/// Supported values are : "NoExpiration", "UseActivationDate", "UseFirstCredentialUse" and "UseVisitDate".
		/// Writing requires the "EditVisitor" Operational Right.
		/// </summary>
		[Field("ExpirationMode")]
		[FieldValidFlags(2u)]
		string ExpirationMode { get; set; }

		/// <summary>
		/// Gets or sets the visitor's first name.
		/// Writing requires the "EditVisitor" Operational Right.
		/// </summary>
		[Field("FirstName")]
		[FieldValidFlags(262144u)]
		string FirstName { get; set; }

		/// <summary>
		/// Gets a value indicating whether the visitor has a picture.
		/// </summary>
		[Field("HasPicture")]
		[FieldValidFlags(262144u)]
		bool HasPicture { get; }

		/// <summary>
		/// Gets or sets a value indicating whether the cardholder inherits his access permission level from his cardholder group.
		/// Writing requires the "EditVisitor" Operational Right.
		/// </summary>
		[Field("InheritAccessPermissionLevelFromGroup")]
		[FieldValidFlags(2u)]
		bool InheritAccessPermissionLevelFromGroup { get; set; }

		/// <summary>
		/// Gets a value indicating whether the visitor is archived.
		/// </summary>
		[Field("IsArchived")]
		bool IsArchived { get; }

		/// <summary>
		/// Gets a value indicating whether the cardholder is a visitor.
		/// </summary>
		[Field("IsVisitor")]
		bool IsVisitor { get; }

		/// <summary>
		/// Gets the date of the last access by the entity.
		/// </summary>
		[Field("LastAccess")]
		[FieldValidFlags(1024u)]
		System.DateTime LastAccess { get; }

		/// <summary>
		/// Gets a value indicating whether the last access was granted for the entity.
		/// </summary>
		[Field("LastAccessGranted")]
		[FieldValidFlags(1024u)]
		System.Nullable<bool> LastAccessGranted { get; }

		/// <summary>
		/// Gets the GUID of the location of the last access by the entity.
		/// </summary>
		[Field("LastAccessLocation")]
		[FieldValidFlags(1024u)]
		System.Guid LastAccessLocation { get; }

		/// <summary>
		/// Gets or sets the visitor's last name.
		/// Writing requires the "EditVisitor" Operational Right.
		/// </summary>
		[Field("LastName")]
		[FieldValidFlags(262144u)]
		string LastName { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the visitor has a mandatory escort.
		/// Writing requires the "EditVisitor" Operational Right.
		/// </summary>
		[Field("MandatoryEscort")]
		[FieldValidFlags(2u)]
		bool MandatoryEscort { get; set; }

		/// <summary>
		/// Gets or sets the visitor's mobile phone number, which allows him to get an SMS containing an OTP.
		/// Writing requires the "EditVisitor" Operational Right.
		/// </summary>
		[Field("MobilePhoneNumber")]
		[FieldValidFlags(262144u)]
		string MobilePhoneNumber { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the grant time should be longer if the entity is disabled.
		/// Writing requires the "EditVisitor" Operational Right.
		/// </summary>
		[Field("UseExtendedGrantTime")]
		[FieldValidFlags(2u)]
		bool UseExtendedGrantTime { get; set; }

		/// <summary>
		/// Validate if updated information about escort are valid as per the Object Properties section.
		/// Writing requires the "ValidateEscortRules" Operational Right.
		/// </summary>
		[Field("ValidateEscortRules")]
		bool ValidateEscortRules { set; }

		/// <summary>
		/// Gets or sets the date and time of the visit (UTC format).
		/// Writing requires the "EditVisitor" Operational Right.
		/// </summary>
		[Field("VisitDate")]
		[FieldValidFlags(2u)]
		System.DateTime VisitDate { get; set; }

		/// <summary>
		/// Gets a list containing all the access point rules that are associated with the cardholder entity.
		/// </summary>
		/// <param name="query">Allows you to insert a filter to narrow the access point rules request as per the Query Formatting section.</param>
		/// <exception cref="T:Lantedor.Sdk.Rest.Client.RestSdkException">Thrown when an error in the Rest SDK occurs.</exception>
		[FieldValidFlags(256u)]
		Task<ObservableCollection<IEntity>> GetAccessPointRulesAsync(IQueryFilter query = null);

		/// <summary>
		/// Gets a list of all the cardholder groups that are associated with the cardholder entity.
		/// </summary>
		/// <param name="query">Allows you to insert a filter to narrow the cardholder groups request as per the Query Formatting section.</param>
		/// <exception cref="T:Lantedor.Sdk.Rest.Client.RestSdkException">Thrown when an error in the Rest SDK occurs.</exception>
		[FieldValidFlags(8u)]
		Task<ObservableCollection<IEntity>> GetCardholdergroupsAsync(IQueryFilter query = null);

		/// <summary>
		/// Gets a list of all the credentials that are associated with the cardholder entity.
		/// </summary>
		/// <param name="query">Allows you to insert a filter to narrow the credentials request as per the Query Formatting section.</param>
		/// <exception cref="T:Lantedor.Sdk.Rest.Client.RestSdkException">Thrown when an error in the Rest SDK occurs.</exception>
		[FieldValidFlags(16u)]
		Task<ObservableCollection<IEntity>> GetCredentialsAsync(IQueryFilter query = null);

		/// <summary>
		/// Deletes the picture of a visitor. Requires the "EditVisitor" Operational Right.
		/// </summary>
		/// <returns>A <see cref="Task">Task</see> of type IRestResponse. The task value is the deserialized RestResponse.</returns>
		/// <exception cref="T:Lantedor.Sdk.Rest.Client.RestSdkException">Thrown when an error in the Rest SDK occurs.</exception>
		Task<IRestResponse> DeletePictureAsync();

		/// <summary>
		/// Gets the picture of a visitor as a visitor image instance.
		/// </summary>
		/// <returns>A <see cref="Task">Task</see> of type IVisitorImage. The task value is the deserialized visitor image.</returns>
		/// <exception cref="T:Lantedor.Sdk.Rest.Client.RestSdkException">Thrown when an error in the Rest SDK occurs.</exception>
		[FieldValidFlags(262144u)]
		Task<IVisitorImage> GetPictureAsync();

		/// <summary>
		/// Adds a picture to a visitor. The picture must be in a JPEG format. Any existing picture will be replaced. Writing requires the "EditVisitor" Operational Right.
		/// </summary>
		/// <param name="value">An IVisitorImage instance that represents the picture that will be added to the visitor.</param>
		/// <returns>A <see cref="Task">Task</see> of type IVisitorImage. The task value is the deserialized visitor image.</returns>
		Task<IVisitorImage> AddPictureAsync(Lantedor.Sdk.Rest.Client.Client.Interfaces.IVisitorImage value);
	}
}
