using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// Represents a visitor.
    /// </summary>
    [EntityTypeAttribute("Visitors", typeof(IVisitorEntity), typeof(VisitorEntity))]
    public class VisitorEntity : Entity, IVisitorEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VisitorEntity"/> class.
        /// </summary>
        public VisitorEntity() :
            base("Visitors")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VisitorEntity"/> class.
        /// </summary>
        /// <param name="source">The source entity to copy fields from.</param>
        public VisitorEntity(IEntity source) :
            base(source)
        {
        }

        /// <summary>
        /// The ID of an access permission level.
        /// </summary>
        [FieldAttribute("AccessPermissionLevel")]
        [FieldValidFlagsAttribute(2)]
        public int AccessPermissionLevel
        {
            // Fields marked with flag 2 form one group, while contact and picture fields use
            // 262144 and last-access fields use 1024. A new field should reuse the flag of the
            // group it belongs to.
            get { return GetField<int>(nameof(AccessPermissionLevel)); }
            set { SetField(value, nameof(AccessPermissionLevel)); }
        }

        /// <summary>
        /// The allow or block status of the visitor.
        /// </summary>
        [FieldAttribute("AccessStatus")]
        [FieldValidFlagsAttribute(2)]
        public string AccessStatus
        {
            get { return GetField(nameof(AccessStatus)); }
            set { SetField(newValue: value, propertyName: nameof(AccessStatus)); }
        }

        /// <summary>
        /// The date on which cardholder, credential, and visitor access becomes valid.
        /// </summary>
        [FieldAttribute("ActivationDate")]
        [FieldValidFlagsAttribute(2)]
        public DateTime ActivationDate
        {
            // ActivationDate, VisitDate and ExpirationDate are non-nullable DateTime. An unset
            // date comes back as the default value from GetField rather than null.
            get { return GetField<DateTime>(nameof(ActivationDate)); }
            set { SetField(value, nameof(ActivationDate)); }
        }

        /// <summary>
        /// Whether the visitor can ignore system antipassback if enabled.
        /// </summary>
        [FieldAttribute("AntipassbackExemption")]
        [FieldValidFlagsAttribute(2)]
        public bool AntipassbackExemption
        {
            get { return GetField<bool>(nameof(AntipassbackExemption)); }
            set { SetField(value, nameof(AntipassbackExemption)); }
        }

        /// <summary>
        /// Whether the visitor antipassback exemption status is inherited from a cardholder group.
        /// </summary>
        [FieldAttribute("AntipassbackExemptionIsInherited")]
        [FieldValidFlagsAttribute(2)]
        public bool AntipassbackExemptionIsInherited
        {
            get { return GetField<bool>(nameof(AntipassbackExemptionIsInherited)); }
            set { SetField(value, nameof(AntipassbackExemptionIsInherited)); }
        }

        /// <summary>
        /// The date that the visitor first used his credential card to enter the premises.
        /// </summary>
        [FieldAttribute("CheckinDate")]
        public DateTime CheckinDate
        {
            // CheckinDate has only a getter, so it can be read but never assigned through this
            // class. The same holds for CheckoutDate, HasPicture, IsArchived, IsVisitor and the
            // LastAccess fields.
            get { return GetField<DateTime>(nameof(CheckinDate)); }
        }

        /// <summary>
        /// The date after which the cardholder, credential, and visitor access is invalid.
        /// </summary>
        [FieldAttribute("CheckoutDate")]
        public DateTime CheckoutDate
        {
            get { return GetField<DateTime>(nameof(CheckoutDate)); }
        }

        /// <summary>
        /// The email address of the visitor.
        /// </summary>
        [FieldAttribute("EmailAddress")]
        [FieldValidFlagsAttribute(262144)]
        public string EmailAddress
        {
            get { return GetField(nameof(EmailAddress)); }
            set { SetField(newValue: value, propertyName: nameof(EmailAddress)); }
        }

        /// <summary>
        /// The ID of the first escort for the visitor.
        /// </summary>
        [FieldAttribute("Escort")]
        [FieldValidFlagsAttribute(2)]
        public Guid Escort
        {
            get { return GetField<Guid>(nameof(Escort)); }
            set { SetField(value, nameof(Escort)); }
        }

        /// <summary>
        /// The ID of the second escort for the visitor.
        /// </summary>
        [FieldAttribute("Escort2")]
        [FieldValidFlagsAttribute(2)]
        public Guid Escort2
        {
            get { return GetField<Guid>(nameof(Escort2)); }
            set { SetField(value, nameof(Escort2)); }
        }

        /// <summary>
        /// The date that the visitor expires.
        /// </summary>
        [FieldAttribute("ExpirationDate")]
        [FieldValidFlagsAttribute(2)]
        public DateTime ExpirationDate
        {
            get { return GetField<DateTime>(nameof(ExpirationDate)); }
            set { SetField(value, nameof(ExpirationDate)); }
        }

        /// <summary>
        /// The duration of the visitor expiration.
        /// </summary>
        [FieldAttribute("ExpirationDuration")]
        [FieldValidFlagsAttribute(2)]
        public int ExpirationDuration
        {
            // The remarks on ExpirationMode give this duration in days when the mode is 1. For
            // example, a visit date of the 10th with a duration of 3 expires on the 13th. In mode
            // 2 the duration gives way to ExpirationDate.
            get { return GetField<int>(nameof(ExpirationDuration)); }
            set { SetField(value, nameof(ExpirationDuration)); }
        }

        /// <summary>
        /// The visitor expiration method.
        /// </summary>
        /// <remarks>
        /// <br />
        /// 1 = visitor access expires after a specified period (days) from the visit date.
        /// <br />
        /// 2 = visitor access expires on a specified date.
        /// </remarks>
        [FieldAttribute("ExpirationMode")]
        [FieldValidFlagsAttribute(2)]
        public string ExpirationMode
        {
            // The mode is held as a string, so compare it with "1" or "2" rather than with
            // integers.
            get { return GetField(nameof(ExpirationMode)); }
            set { SetField(newValue: value, propertyName: nameof(ExpirationMode)); }
        }

        /// <summary>
        /// The first name of the visitor.
        /// </summary>
        [FieldAttribute("FirstName")]
        [FieldValidFlagsAttribute(262144)]
        public string FirstName
        {
            get { return GetField(nameof(FirstName)); }
            set { SetField(newValue: value, propertyName: nameof(FirstName)); }
        }

        /// <summary>
        /// Whether the visitor has a picture.
        /// </summary>
        [FieldAttribute("HasPicture")]
        [FieldValidFlagsAttribute(262144)]
        public bool HasPicture
        {
            // HasPicture has no setter. It can only change on a later read, not when
            // AddPictureAsync or DeletePictureAsync is called on this instance.
            get { return GetField<bool>(nameof(HasPicture)); }
        }

        /// <summary>
        /// Whether the visitor can inherit access permissions from his cardholder group.
        /// </summary>
        [FieldAttribute("InheritAccessPermissionLevelFromGroup")]
        [FieldValidFlagsAttribute(2)]
        public bool InheritAccessPermissionLevelFromGroup
        {
            get { return GetField<bool>(nameof(InheritAccessPermissionLevelFromGroup)); }
            set { SetField(value, nameof(InheritAccessPermissionLevelFromGroup)); }
        }

        /// <summary>
        /// Indicates whether the visitor is archived.
        /// </summary>
        [FieldAttribute("IsArchived")]
        public bool IsArchived
        {
            get { return GetField<bool>(nameof(IsArchived)); }
        }

        /// <summary>
        /// Indicates whether the entity is a visitor.
        /// </summary>
        [FieldAttribute("IsVisitor")]
        public bool IsVisitor
        {
            get { return GetField<bool>(nameof(IsVisitor)); }
        }

        /// <summary>
        /// The timestamp for the visitor most recent credential access event attempt.
        /// </summary>
        [FieldAttribute("LastAccess")]
        [FieldValidFlagsAttribute(1024)]
        public DateTime LastAccess
        {
            get { return GetField<DateTime>(nameof(LastAccess)); }
        }

        /// <summary>
        /// Whether access was granted the last time the visitor attempted to gain access.
        /// </summary>
        [FieldAttribute("LastAccessGranted")]
        [FieldValidFlagsAttribute(1024)]
        public bool? LastAccessGranted
        {
            // This is the only nullable field in the class, so null is a third state alongside
            // true and false. Treat null as distinct from false.
            get { return GetField<bool?>(nameof(LastAccessGranted)); }
        }

        /// <summary>
        /// The location where the visitor last attempted to gain access.
        /// </summary>
        [FieldAttribute("LastAccessLocation")]
        [FieldValidFlagsAttribute(1024)]
        public Guid LastAccessLocation
        {
            // Like the other Guid references, this holds only an id and does not resolve the
            // location.
            get { return GetField<Guid>(nameof(LastAccessLocation)); }
        }

        /// <summary>
        /// The last name of the visitor.
        /// </summary>
        [FieldAttribute("LastName")]
        [FieldValidFlagsAttribute(262144)]
        public string LastName
        {
            get { return GetField(nameof(LastName)); }
            set { SetField(newValue: value, propertyName: nameof(LastName)); }
        }

        /// <summary>
        /// Whether an escort is required at all times for the visitor.
        /// </summary>
        [FieldAttribute("MandatoryEscort")]
        [FieldValidFlagsAttribute(2)]
        public bool MandatoryEscort
        {
            get { return GetField<bool>(nameof(MandatoryEscort)); }
            set { SetField(value, nameof(MandatoryEscort)); }
        }

        /// <summary>
        /// The mobile phone number of the visitor.
        /// </summary>
        [FieldAttribute("MobilePhoneNumber")]
        [FieldValidFlagsAttribute(262144)]
        public string MobilePhoneNumber
        {
            get { return GetField(nameof(MobilePhoneNumber)); }
            set { SetField(newValue: value, propertyName: nameof(MobilePhoneNumber)); }
        }

        /// <summary>
        /// Whether visitors can hold a door open for an extended period (DPS dependent).
        /// </summary>
        [FieldAttribute("UseExtendedGrantTime")]
        [FieldValidFlagsAttribute(2)]
        public bool UseExtendedGrantTime
        {
            get { return GetField<bool>(nameof(UseExtendedGrantTime)); }
            set { SetField(value, nameof(UseExtendedGrantTime)); }
        }

        /// <summary>
        /// Whether this visitor enforces escort rules for himself when he acts as an escort.
        /// </summary>
        /// <remarks>
        /// <br />
        /// True if the visitor enforces escort rules for himself when he acts as an escort.
        /// <br />
        /// False if the visitor does not enforce escort rule for himself when he acts as an escort
        /// (e.g., first escorting his wife, and then his wife escorts her boss).
        /// </remarks>
        [FieldAttribute("ValidateEscortRules")]
        public bool ValidateEscortRules
        {
            // This field carries no FieldValidFlags attribute, unlike the other escort fields.
            get { return GetField<bool>(nameof(ValidateEscortRules)); }
            set { SetField(value, nameof(ValidateEscortRules)); }
        }

        /// <summary>
        /// The date that the visitor is authorized to visit.
        /// </summary>
        /// <remarks>
        /// Leave empty for no restriction.
        /// </remarks>
        [FieldAttribute("VisitDate")]
        [FieldValidFlagsAttribute(2)]
        public DateTime VisitDate
        {
            // The remarks say empty means no restriction. Because the type is DateTime, "empty"
            // here is the default value returned by GetField.
            get { return GetField<DateTime>(nameof(VisitDate)); }
            set { SetField(value, nameof(VisitDate)); }
        }




        /// <summary>
        /// The collection of visitors's access rules.
        /// </summary>
        [FieldValidFlags(256)]
        public Task<ObservableCollection<IEntity>> GetAccessPointRulesAsync(IQueryFilter query = null)
        {
            // Access rules and module devices pass true as the third relation argument, while
            // groups and credentials pass false. Keep that argument as it is when copying one of
            // these methods.
            return GetGuidRelationAsync("AccessPointRules", nameof(IEntity.Id), true, query);
        }

        /// <summary>
        /// The collection of visitor's cardholder groups.
        /// </summary>
        [FieldValidFlags(8)]
        public Task<ObservableCollection<IEntity>> GetCardholdergroupsAsync(IQueryFilter query = null)
        {
            // The relation name "Cardholdergroups" is passed with its exact casing.
            return GetGuidRelationAsync("Cardholdergroups", nameof(IEntity.Id), false, query);
        }

        /// <summary>
        /// The collection of visitor's credentials.
        /// </summary>
        [FieldValidFlags(16)]
        public Task<ObservableCollection<IEntity>> GetCredentialsAsync(IQueryFilter query = null)
        {
            return GetGuidRelationAsync("Credentials", nameof(IEntity.Id), false, query);
        }

        /// <summary>
        /// Deletes the visitor's picture.
        /// </summary>
        public async Task<IRestResponse> DeletePictureAsync()
        {
            // The call's own result is discarded.
            await UpdateDataRelation2Async<VisitorImage, IVisitorImage>("Picture", "DELETE", false, null);
            // This method always returns a locally built OK response with no content, whatever the
            // relation call produced. Only an exception from the call signals a failure.
            return new RestResponse(System.Net.HttpStatusCode.OK, false, null);
        }

        /// <summary>
        /// The Base64 encoded image of the visitor.
        /// </summary>
        /// <remarks>
        /// Returns empty string if no image has been defined.
        /// </remarks>
        [FieldValidFlags(262144)]
        public async Task<IVisitorImage> GetPictureAsync()
        {
            // The relation is read by its name, "Picture", which must match the name used by
            // AddPictureAsync and DeletePictureAsync.
            return await GetDataRelationAsync<VisitorImage, IVisitorImage>("Picture", false);
        }

        /// <summary>
        /// The Base64 encoded image of the visitor.
        /// </summary>
        public async Task<IVisitorImage> AddPictureAsync(IVisitorImage value)
        {
            // The argument is replaced by the object the POST returns, so callers should use the
            // returned image rather than the instance they passed in.
            value = await UpdateDataRelation2Async<VisitorImage, IVisitorImage>("Picture", "POST", false, value);
            return value;
        }


        /// <summary>
        /// Represents a visitor's picture.
        /// </summary>
        public class VisitorImage : FieldObject, IVisitorImage
        {
            /// <summary>
            /// The unique GUID for visitor's picture.
            /// </summary>
            [FieldAttribute("Guid")]
            public Guid GuidValue
            {
                // Here the property name and the FieldAttribute name differ: the accessor key is
                // "GuidValue", while the attribute says "Guid".
                get { return GetField<Guid>(nameof(GuidValue)); }
                set { SetField(value, nameof(GuidValue)); }
            }

            /// <summary>
            /// Base64 encoded picture.
            /// </summary>
            [FieldAttribute("Data")]
            public string Data
            {
                // Data holds the picture as Base64 text. An empty string is the value
                // InitializeAllFields assigns.
                get { return GetField(nameof(Data)); }
                set { SetField(newValue: value, propertyName: nameof(Data)); }
            }

            /// <summary>
            /// Initializes all fields with empty value.
            /// </summary>
            public override void InitializeAllFields()
            {
                // The base initialization runs first, so the two assignments after it override any
                // default it sets for these fields.
                base.InitializeAllFields();
                SetField("Guid", Guid.Empty);
                SetField(nameof(this.Data), "");
            }
        }
    }
}
