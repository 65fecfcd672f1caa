using System;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Model;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// The fields a visitor list shows for each visitor: name, picture, access status and arrival date.
    /// </summary>
    public interface IVisitorSummaryEntity : IEntity
    {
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
        /// Gets or sets the visitor's first name.
        /// Writing requires the "EditVisitor" Operational Right.
        /// </summary>
        [Field("FirstName")]
        [FieldValidFlags(262144u)]
        string FirstName { get; set; }

        /// <summary>
        /// Gets or sets the visitor's last name.
        /// Writing requires the "EditVisitor" Operational Right.
        /// </summary>
        [Field("LastName")]
        [FieldValidFlags(262144u)]
        string LastName { get; set; }

        /// <summary>
        /// Gets a value indicating whether the visitor has a picture.
        /// </summary>
        [Field("HasPicture")]
        [FieldValidFlags(262144u)]
        bool HasPicture { get; }

        /// <summary>
        /// Gets a value indicating whether the cardholder is a visitor.
        /// </summary>
        [Field("IsVisitor")]
        bool IsVisitor { get; }
    }
}
