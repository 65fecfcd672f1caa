using System;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Model;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// The visitor contact fields that an operator can edit, beside the summary ones.
    /// </summary>
    public interface IVisitorModifiableEntity : IVisitorSummaryEntity
    {
        /// <summary>
        /// Gets or sets the visitor's email address.
        /// Writing requires the "EditVisitor" Operational Right.
        /// </summary>
        [Field("EmailAddress")]
        [FieldValidFlags(262144u)]
        string EmailAddress { get; set; }

        /// <summary>
        /// Gets or sets the visitor's mobile phone number, which allows him to get an SMS containing an OTP.
        /// Writing requires the "EditVisitor" Operational Right.
        /// </summary>
        [Field("MobilePhoneNumber")]
        [FieldValidFlags(262144u)]
        string MobilePhoneNumber { get; set; }
    }
}
