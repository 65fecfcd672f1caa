/*
 * Represents a cardholder as typed properties over named fields of the "Cardholders" entity, with
 * FieldValidFlags tags grouping them into configuration, registration data and last-access
 * information. Properties without setters, such as HasPicture, PictureId and the LastAccess
 * values, can only be read. Related groups, credentials, rules and hosted visitors come back as
 * entity collections through GetGuidRelationAsync. An antipassback forgiveness is posted as a
 * request, and the picture is read, added or deleted as a data relation whose payload is the
 * nested CardholderPicture field object.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Model;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    [EntityType("Cardholders", typeof(ICardholderEntity), typeof(CardholderEntity))]
    public class CardholderEntity : Entity, ICardholderEntity
    {
        /// <summary>
        /// The type name "Cardholders" passed to the base matches the one in the EntityType
        /// attribute; the second constructor builds from an existing IEntity instead.
        /// </summary>
        public CardholderEntity() : base("Cardholders")
        {
        }

        public CardholderEntity(IEntity source) : base(source)
        {
        }

        /// <summary>
        /// The FieldValidFlags tag places this field in the Configuration group; the same tag on
        /// later properties and relation methods sorts them into RegistrationData, LastAccessInfo,
        /// AccessPointRules, Groups or Credentials.
        /// </summary>
        [Field(nameof(AccessPermissionLevel))]
        [FieldValidFlags(PropertyValidFlag.Configuration)]
        public int AccessPermissionLevel
        {
            get { return GetField<int>(); }
            set { SetField(value, nameof(AccessPermissionLevel)); }
        }

        [Field(nameof(AccessStatus))]
        [FieldValidFlags(PropertyValidFlag.Configuration)]
        public string AccessStatus
        {
            get { return GetField(); }
            set { SetField(newValue: value, propertyName: nameof(AccessStatus)); }
        }

        [Field(nameof(ActivationDate))]
        [FieldValidFlags(PropertyValidFlag.Configuration)]
        public DateTime ActivationDate
        {
            get { return GetField<DateTime>(); }
            set { SetField(value, nameof(ActivationDate)); }
        }

        [Field(nameof(AntipassbackExemption))]
        [FieldValidFlags(PropertyValidFlag.Configuration)]
        public bool AntipassbackExemption
        {
            get { return GetField<bool>(); }
            set { SetField(value, nameof(AntipassbackExemption)); }
        }

        [Field(nameof(AntipassbackExemptionIsInherited))]
        [FieldValidFlags(PropertyValidFlag.Configuration)]
        public bool AntipassbackExemptionIsInherited
        {
            get { return GetField<bool>(); }
            set { SetField(value, nameof(AntipassbackExemptionIsInherited)); }
        }

        [Field(nameof(CanEscort))]
        [FieldValidFlags(PropertyValidFlag.Configuration)]
        public bool CanEscort
        {
            get { return GetField<bool>(); }
            set { SetField(value, nameof(CanEscort)); }
        }

        [Field(nameof(EmailAddress))]
        [FieldValidFlags(PropertyValidFlag.RegistrationData)]
        public string EmailAddress
        {
            get { return GetField(); }
            set { SetField(newValue: value, propertyName: nameof(EmailAddress)); }
        }

        [Field(nameof(ExpirationDate))]
        [FieldValidFlags(PropertyValidFlag.Configuration)]
        public DateTime ExpirationDate
        {
            get { return GetField<DateTime>(); }
            set { SetField(value, nameof(ExpirationDate)); }
        }

        [Field(nameof(ExpirationDuration))]
        [FieldValidFlags(PropertyValidFlag.Configuration)]
        public int ExpirationDuration
        {
            get { return GetField<int>(); }
            set { SetField(value, nameof(ExpirationDuration)); }
        }

        [Field(nameof(ExpirationMode))]
        [FieldValidFlags(PropertyValidFlag.Configuration)]
        public string ExpirationMode
        {
            get { return GetField(); }
            set { SetField(newValue: value, propertyName: nameof(ExpirationMode)); }
        }

        [Field(nameof(FirstName))]
        [FieldValidFlags(PropertyValidFlag.RegistrationData)]
        public string FirstName
        {
            get { return GetField(); }
            set { SetField(newValue: value, propertyName: nameof(FirstName)); }
        }

        /// <summary>
        /// Has no setter, so callers can read it but not assign it; the picture methods at the end
        /// of the class work on the Picture relation instead.
        /// </summary>
        [Field(nameof(HasPicture))]
        [FieldValidFlags(PropertyValidFlag.RegistrationData)]
        public bool HasPicture
        {
            get { return GetField<bool>(); }
        }

        [Field(nameof(InheritAccessPermissionLevelFromGroup))]
        [FieldValidFlags(PropertyValidFlag.Configuration)]
        public bool InheritAccessPermissionLevelFromGroup
        {
            get { return GetField<bool>(); }
            set { SetField(value, nameof(InheritAccessPermissionLevelFromGroup)); }
        }

        /// <summary>
        /// IsVisitor is the only field in this class without a FieldValidFlags tag, and it is
        /// read-only.
        /// </summary>
        [Field(nameof(IsVisitor))]
        public bool IsVisitor
        {
            get { return GetField<bool>(); }
        }

        [Field(nameof(LastAccess))]
        [FieldValidFlags(PropertyValidFlag.LastAccessInfo)]
        public DateTime LastAccess
        {
            get { return GetField<DateTime>(); }
        }

        /// <summary>
        /// Unlike the other flags, this one is a nullable bool, so null is possible besides true
        /// and false.
        /// </summary>
        [Field(nameof(LastAccessGranted))]
        [FieldValidFlags(PropertyValidFlag.LastAccessInfo)]
        public bool? LastAccessGranted
        {
            get { return GetField<bool?>(); }
        }

        [Field(nameof(LastAccessLocation))]
        [FieldValidFlags(PropertyValidFlag.LastAccessInfo)]
        public Guid LastAccessLocation
        {
            get { return GetField<Guid>(); }
        }

        [Field(nameof(LastName))]
        [FieldValidFlags(PropertyValidFlag.RegistrationData)]
        public string LastName
        {
            get { return GetField(); }
            set { SetField(newValue: value, propertyName: nameof(LastName)); }
        }

        [Field(nameof(MobilePhoneNumber))]
        [FieldValidFlags(PropertyValidFlag.RegistrationData)]
        public string MobilePhoneNumber
        {
            get { return GetField(); }
            set { SetField(newValue: value, propertyName: nameof(MobilePhoneNumber)); }
        }

        [Field(nameof(PictureId))]
        [FieldValidFlags(PropertyValidFlag.RegistrationData)]
        public Guid PictureId
        {
            get { return GetField<Guid>(); }
        }

        [Field(nameof(UseExtendedGrantTime))]
        [FieldValidFlags(PropertyValidFlag.Configuration)]
        public bool UseExtendedGrantTime
        {
            get { return GetField<bool>(); }
            set { SetField(value, nameof(UseExtendedGrantTime)); }
        }

        /// <summary>
        /// The relation methods pass true as the third GetGuidRelationAsync argument for
        /// AccessPointRules and HostedVisitors, and false for Cardholdergroups and Credentials.
        /// </summary>
        [FieldValidFlags(PropertyValidFlag.AccessPointRules)]
        public Task<ObservableCollection<IEntity>> GetAccessPointRulesAsync(IQueryFilter query = null)
            => GetGuidRelationAsync("AccessPointRules", nameof(Id), true, query);

        [FieldValidFlags(PropertyValidFlag.Groups)]
        public Task<ObservableCollection<IEntity>> GetCardholdergroupsAsync(IQueryFilter query = null)
            => GetGuidRelationAsync("Cardholdergroups", nameof(Id), false, query);

        [FieldValidFlags(PropertyValidFlag.Credentials)]
        public Task<ObservableCollection<IEntity>> GetCredentialsAsync(IQueryFilter query = null)
            => GetGuidRelationAsync("Credentials", nameof(Id), false, query);

        /// <summary>
        /// Sends a POST to the ForgiveAntipassback action with a null body. The response callback
        /// wraps the raw IRestResponse in a completed task, so it is returned unchanged, and the
        /// token defaults to null.
        /// </summary>
        public Task<IRestResponse> ForgiveAntipassbackAsync(CancellationToken? token = default)
            => ExecuteRequestTransactionAsync<IRestResponse>("ForgiveAntipassback", "POST", null, response => Task.FromResult(response), token);

        public Task<ObservableCollection<IEntity>> GetHostedVisitorsAsync(IQueryFilter query = null)
            => GetGuidRelationAsync("HostedVisitors", nameof(Id), true, query);

        /// <summary>
        /// Field object used as the payload of the Picture data relation, pairing a Guid with a
        /// string of data.
        /// </summary>
        public class CardholderPicture : FieldObject, ICardholderPicture
        {
            /// <summary>
            /// Calls the base first, then seeds both fields so that a fresh picture starts with
            /// Guid.Empty and an empty Data string rather than unset fields.
            /// </summary>
            public override void InitializeAllFields()
            {
                base.InitializeAllFields();
                SetField("Guid", Guid.Empty);
                SetField(nameof(Data), "");
            }

            /// <summary>
            /// The Field attribute gives the field name "Guid", the same key InitializeAllFields
            /// seeds, while the property itself is named GuidValue.
            /// </summary>
            [Field("Guid")]
            public Guid GuidValue
            {
                get { return GetField<Guid>(); }
                set { SetField(value, nameof(GuidValue)); }
            }

            [Field("Data")]
            public string Data
            {
                get { return GetField(); }
                set { SetField(newValue: value, propertyName: nameof(Data)); }
            }
        }

        /// <summary>
        /// Awaits the DELETE on the Picture relation and discards its result, then returns a new OK
        /// response; an exception from the awaited call propagates instead of reaching that return.
        /// </summary>
        public async Task<IRestResponse> DeletePictureAsync()
        {
            await UpdateDataRelation2Async<CardholderPicture, ICardholderPicture>("Picture", "DELETE");
            return new RestResponse(System.Net.HttpStatusCode.OK);
        }

        /// <summary>
        /// Reads the Picture data relation as a CardholderPicture and exposes it through
        /// ICardholderPicture.
        /// </summary>
        [FieldValidFlags(PropertyValidFlag.RegistrationData)]
        public Task<ICardholderPicture> GetPictureAsync()
            => GetDataRelationAsync<CardholderPicture, ICardholderPicture>("Picture");

        /// <summary>
        /// Posts the given picture to the Picture relation through the same helper
        /// DeletePictureAsync uses, but returns that helper's ICardholderPicture result instead of
        /// a fixed response.
        /// </summary>
        public Task<ICardholderPicture> AddPictureAsync(ICardholderPicture value)
            => UpdateDataRelation2Async<CardholderPicture, ICardholderPicture>("Picture",verb:"POST", value:value);
    }
}
