using System;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Model;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// The fields a cardholder list shows for each cardholder: name, picture and access status.
    /// </summary>
    public interface ICardholderSummaryEntity : IEntity
    {
        /// <summary>
        /// Gets or sets the name of the access status.
        /// </summary>
        /// <value>The name of the access status.</value>
        [Field("AccessStatus")]
        [FieldValidFlags(Entity.EntityValidFlags.Properties)]
        string AccessStatus { get; set; }

        /// <summary>
        /// Gets or sets the first name.
        /// </summary>
        /// <value>The first name.</value>
        [Field("FirstName")]
        [FieldValidFlags(Entity.EntityValidFlags.Picture)]
        string FirstName { get; set; }

        /// <summary>
        /// Gets or sets the last name.
        /// </summary>
        /// <value>The last name.</value>
        [Field("LastName")]
        [FieldValidFlags(Entity.EntityValidFlags.Picture)]
        string LastName { get; set; }

        /// <summary>
        /// HasPicture is read-only and sits in the Picture group along with PictureId.
        /// </summary>
        [Field("HasPicture")]
        [FieldValidFlags(Entity.EntityValidFlags.Picture)]
        bool HasPicture { get; }

        /// <summary>
        /// PictureId is read-only. To change the picture, use AddPictureAsync or
        /// DeletePictureAsync.
        /// </summary>
        [Field("PictureId")]
        [FieldValidFlags(Entity.EntityValidFlags.Picture)]
        Guid PictureId { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is visitor.
        /// </summary>
        [Field("IsVisitor")]
        bool IsVisitor { get; }
    }
}
