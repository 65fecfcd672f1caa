using System;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Model;
using System.Collections.ObjectModel;
using Lantedor.Sdk.Rest.Client.Helpers;


namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Cardholder entity. The FieldValidFlags on each member tie it to the group of data that must
    /// be loaded for the value to be valid.
    /// </summary>
    public interface ICardholderEntity : ICardholderSummaryEntity
    {
        /// <summary>
        /// Gets or sets the access permission level.
        /// </summary>
        /// <value>The access permission level.</value>
        [Field("AccessPermissionLevel")]
        [FieldValidFlags(Entity.EntityValidFlags.Properties)]
        int AccessPermissionLevel { get; set; }

        /// <summary>
        /// Gets or sets the name of the access status.
        /// </summary>
        /// <value>The name of the access status.</value>
        [Field("AccessStatus")]
        [FieldValidFlags(Entity.EntityValidFlags.Properties)]
        string AccessStatus { get; set; }

        /// <summary>
        /// ActivationDate is non-nullable, so a cardholder with no activation date still yields
        /// some DateTime value.
        /// </summary>
        [Field("ActivationDate")]
        [FieldValidFlags(Entity.EntityValidFlags.Properties)]
        DateTime ActivationDate { get; set; }

        /// <summary>
        /// Gets or sets the value indicating whether the cardholder is exempt from anti-passback.
        /// </summary>
        /// <value><c>true</c> if the exemption is set for anti-passback; otherwise, <c>false</c>.</value>
        [Field("AntipassbackExemption")]
        [FieldValidFlags(Entity.EntityValidFlags.Properties)]
        bool AntipassbackExemption { get; set; }

        /// <summary>
        /// Gets or sets the value indicating whether the antipassback exemption is inherited.
        /// </summary>
        /// <value><c>true</c> if the antipassback exemption is inherited.; otherwise, <c>false</c>.</value>
        [Field("AntipassbackExemptionIsInherited")]
        [FieldValidFlags(Entity.EntityValidFlags.Properties)]
        bool AntipassbackExemptionIsInherited { get; set; }


        /// <summary>
        /// Gets or sets the value indicating whether this cardholder can escort others.
        /// </summary>
        /// <value><c>true</c> if this cardholder can escort others; otherwise, <c>false</c>.</value>
        [Field("CanEscort")]
        [FieldValidFlags(Entity.EntityValidFlags.Properties)]
        bool CanEscort { get; set; }

        /// <summary>
        /// Gets or sets the cardholder email address.
        /// </summary>
        /// <value>The cardholder email address.</value>
        [Field("EmailAddress")]
        [FieldValidFlags(Entity.EntityValidFlags.Picture)]
        string EmailAddress { get; set; }

        /// <summary>
        /// ExpirationDate, ExpirationDuration and ExpirationMode are read together. The mode is a
        /// string name.
        /// </summary>
        [Field("ExpirationDate")]
        [FieldValidFlags(Entity.EntityValidFlags.Properties)]
        DateTime ExpirationDate { get; set; }

        /// <summary>
        /// ExpirationDuration is an int with no unit given in this contract.
        /// </summary>
        [Field("ExpirationDuration")]
        [FieldValidFlags(Entity.EntityValidFlags.Properties)]
        int ExpirationDuration { get; set; }

        /// <summary>
        /// Gets or sets the name of the expiration mode.
        /// </summary>
        /// <value>The name of the expiration mode.</value>
        [Field("ExpirationMode")]
        [FieldValidFlags(Entity.EntityValidFlags.Properties)]
        string ExpirationMode { get; set; }

        /// <summary>
        /// Gets or sets the first name.
        /// </summary>
        /// <value>The first name.</value>
        [Field("FirstName")]
        [FieldValidFlags(Entity.EntityValidFlags.Picture)]
        string FirstName { get; set; }

        /// <summary>
        /// HasPicture is read-only and sits in the Picture group along with PictureId.
        /// </summary>
        [Field("HasPicture")]
        [FieldValidFlags(Entity.EntityValidFlags.Picture)]
        bool HasPicture { get; }

        /// <summary>
        /// Gets or sets the value that indicates if the cardholder is using the access permission level from the parent group.
        /// </summary>
        /// <value><c>true</c> if the cardholder inherits the access permission level from the parent group.; otherwise, <c>false</c>.</value>
        [Field("InheritAccessPermissionLevelFromGroup")]
        [FieldValidFlags(Entity.EntityValidFlags.Properties)]
        bool InheritAccessPermissionLevelFromGroup { get; set; }


        /// <summary>
        /// Gets a value indicating whether this instance is visitor.
        /// </summary>
        [Field("IsVisitor")]
        bool IsVisitor { get; }

        /// <summary>
        /// LastAccess and the two members after it belong to the Accesses group, so they need that
        /// group loaded.
        /// </summary>
        [Field("LastAccess")]
        [FieldValidFlags(Entity.EntityValidFlags.Accesses)]
        DateTime LastAccess { get; }

        /// <summary>
        /// Gets the value that indicates if the last access attempt of this cardholder was granted.
        /// </summary>
        [Field("LastAccessGranted")]
        [FieldValidFlags(Entity.EntityValidFlags.Accesses)]
        bool? LastAccessGranted { get; }

        /// <summary>
        /// Gets the GUID of the last location (may be an area, door, door side or elevator) where this cardholder attempted access.
        /// </summary>
        [Field("LastAccessLocation")]
        [FieldValidFlags(Entity.EntityValidFlags.Accesses)]
        Guid LastAccessLocation { get; }


        /// <summary>
        /// Gets or sets the last name.
        /// </summary>
        /// <value>The last name.</value>
        [Field("LastName")]
        [FieldValidFlags(Entity.EntityValidFlags.Picture)]
        string LastName { get; set; }

        /// <summary>
        /// Gets or sets the mobile phone number.
        /// </summary>
        /// <value>The mobile phone number.</value>
        [Field("MobilePhoneNumber")]
        [FieldValidFlags(Entity.EntityValidFlags.Picture)]
        string MobilePhoneNumber { get; set; }

        /// <summary>
        /// PictureId is read-only. To change the picture, use AddPictureAsync or
        /// DeletePictureAsync.
        /// </summary>
        [Field("PictureId")]
        [FieldValidFlags(Entity.EntityValidFlags.Picture)]
        Guid PictureId { get; }

        /// <summary>
        /// Gets or sets the value indicating whether the extended grant time is used.
        /// </summary>
        /// <value><c>true</c> the extended grant time is activated; otherwise, <c>false</c>.</value>
        [Field("UseExtendedGrantTime")]
        [FieldValidFlags(Entity.EntityValidFlags.Properties)]
        bool UseExtendedGrantTime { get; set; }

        #region Reverse Query
        /// <summary>
        /// Needs the Flags group. A null query fetches with no filter.
        /// </summary>
        [FieldValidFlags(Entity.EntityValidFlags.Flags)]
        Task<ObservableCollection<IEntity>> GetAccessPointRulesAsync(IQueryFilter query = null);

        /// <summary>
        /// Gets a list of the cardholder groups associated with this cardholder.
        /// </summary>
        /// <param name="query">The query filter.</param>
        /// <returns>A task that represents the asynchronous get operation. The task result contains a list of the cardholder groups associated with the cardholder.</returns>
        [FieldValidFlags(Entity.EntityValidFlags.Listing)]
        Task<ObservableCollection<IEntity>> GetCardholdergroupsAsync(IQueryFilter query = null);

        /// <summary>
        /// Gets a list of credentials assigned to this cardholder.
        /// </summary>
        /// <param name="query">The query filter.</param>
        /// <returns>A task that represents the asynchronous get operation. The task result contains a list of the credential assigned to the cardholder.</returns>
        [FieldValidFlags(Entity.EntityValidFlags.Credentials)]
        Task<ObservableCollection<IEntity>> GetCredentialsAsync(IQueryFilter query = null);
        #endregion Reverse Query

        #region Direct Methods
        /// <summary>
        /// Clears this cardholder's antipassback state. A null token means no cancellation.
        /// </summary>
        Task<IRestResponse> ForgiveAntipassbackAsync(CancellationToken? token = null);

        /// <summary>
        /// Returns the visitors hosted by this cardholder. A null query applies no filter.
        /// </summary>
        Task<ObservableCollection<IEntity>> GetHostedVisitorsAsync(IQueryFilter query = null);
        #endregion Direct Methods

        #region Picture Methods
        /// <summary>
        /// Removes the picture. It takes no token, so it cannot be cancelled.
        /// </summary>
        Task<IRestResponse> DeletePictureAsync();

        /// <summary>
        /// Needs the Picture group to be valid.
        /// </summary>
        [FieldValidFlags(Entity.EntityValidFlags.Picture)]
        Task<ICardholderPicture> GetPictureAsync();

        /// <summary>
        /// Uploads the given picture and returns the stored picture.
        /// </summary>
        Task<ICardholderPicture> AddPictureAsync(ICardholderPicture value);
        #endregion Picture Methods
    }
} // namespace
