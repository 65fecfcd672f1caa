/*
 * Defines the fixed lists of field names that the access control module asks the REST client to
 * return for cardholders and visitors, each in a short basic form and a longer detailed form. Most
 * names come from nameof on SDK entity interface properties, so each yields just the property name
 * as a string (nameof(ICardholderSummaryEntity.FirstName) gives "FirstName"), and renaming the SDK
 * property changes the requested field at compile time; "Id" is the only literal. Each detailed
 * list is built from its matching basic list's Fields plus extra names, so basic names come first
 * and any edit to a basic list also changes its detailed list.
 */
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Mobile.AccessControl
{
    /// <summary>
    /// Static readonly fields are initialized in declaration order, so each detailed list must stay
    /// below its basic list; moved above it, it would read the basic field before that field is
    /// assigned and would not start from the basic names. Concat does not drop duplicates, so a
    /// name placed in both parts would be requested twice. Counts as written: cardholders basic 8,
    /// detailed 8 + 8 = 16; visitors basic 8, detailed 8 + 9 = 17. The visitor basic list has
    /// ActivationDate where the cardholder list has PictureId, and its detailed names mix
    /// IVisitorModifiableEntity and IVisitorEntity properties.
    /// </summary>
    internal static class EntityFieldsHelper
    {
        /// <summary>
        /// List of basic fields to return from the REST API helper for cardholders.
        /// </summary>
        public static readonly FieldList BasicCardholdersFields = new FieldList
        (
            new[] {
            "Id",
            nameof(global::Lantedor.Sdk.Rest.Client.Client.Interfaces.ICardholderSummaryEntity.IsFederated),
            nameof(global::Lantedor.Sdk.Rest.Client.Client.Interfaces.ICardholderSummaryEntity.HasPicture),
            nameof(global::Lantedor.Sdk.Rest.Client.Client.Interfaces.ICardholderSummaryEntity.PictureId),
            nameof(global::Lantedor.Sdk.Rest.Client.Client.Interfaces.ICardholderSummaryEntity.FirstName),
            nameof(global::Lantedor.Sdk.Rest.Client.Client.Interfaces.ICardholderSummaryEntity.LastName),
            nameof(global::Lantedor.Sdk.Rest.Client.Client.Interfaces.ICardholderSummaryEntity.AccessStatus),
            nameof(global::Lantedor.Sdk.Rest.Client.Client.Interfaces.ICardholderSummaryEntity.IsVisitor)
        });

        /// <summary>
        /// List of detailed fields to return from the REST API helper for cardholders.
        /// </summary>
        public static readonly FieldList DetailedCardholdersFields = new FieldList(BasicCardholdersFields.Fields.Concat
        (
            new[] {
            nameof(global::Lantedor.Sdk.Rest.Client.Client.Interfaces.ICardholderEntity.Description),
            nameof(global::Lantedor.Sdk.Rest.Client.Client.Interfaces.ICardholderEntity.EmailAddress),
            nameof(global::Lantedor.Sdk.Rest.Client.Client.Interfaces.ICardholderEntity.MobilePhoneNumber),
            nameof(global::Lantedor.Sdk.Rest.Client.Client.Interfaces.ICardholderEntity.CanEscort),
            nameof(global::Lantedor.Sdk.Rest.Client.Client.Interfaces.ICardholderEntity.ActivationDate),
            nameof(global::Lantedor.Sdk.Rest.Client.Client.Interfaces.ICardholderEntity.ExpirationMode),
            nameof(global::Lantedor.Sdk.Rest.Client.Client.Interfaces.ICardholderEntity.ExpirationDate),
            nameof(global::Lantedor.Sdk.Rest.Client.Client.Interfaces.ICardholderEntity.ExpirationDuration)
        })
        .ToArray()
        );

        /// <summary>
        /// List of basic fields to return from the REST API helper for visitors.
        /// </summary>
        public static readonly FieldList BasicVisitorsFields = new FieldList
        (
            new[] {
            "Id",
            nameof(global::Lantedor.Sdk.Rest.Client.Client.Interfaces.IVisitorSummaryEntity.IsFederated),
            nameof(global::Lantedor.Sdk.Rest.Client.Client.Interfaces.IVisitorSummaryEntity.HasPicture),
            nameof(global::Lantedor.Sdk.Rest.Client.Client.Interfaces.IVisitorSummaryEntity.FirstName),
            nameof(global::Lantedor.Sdk.Rest.Client.Client.Interfaces.IVisitorSummaryEntity.LastName),
            nameof(global::Lantedor.Sdk.Rest.Client.Client.Interfaces.IVisitorSummaryEntity.AccessStatus),
            nameof(global::Lantedor.Sdk.Rest.Client.Client.Interfaces.IVisitorSummaryEntity.IsVisitor),
            nameof(global::Lantedor.Sdk.Rest.Client.Client.Interfaces.IVisitorSummaryEntity.ActivationDate)
        });

        /// <summary>
        /// List of detailed fields to return from the REST API helper for visitors.
        /// </summary>
        public static readonly FieldList DetailedVisitorsFields = new FieldList(BasicVisitorsFields.Fields.Concat
        (
            new[] {
            nameof(global::Lantedor.Sdk.Rest.Client.Client.Interfaces.IVisitorModifiableEntity.Description),
            nameof(global::Lantedor.Sdk.Rest.Client.Client.Interfaces.IVisitorModifiableEntity.EmailAddress),
            nameof(global::Lantedor.Sdk.Rest.Client.Client.Interfaces.IVisitorModifiableEntity.MobilePhoneNumber),
            nameof(global::Lantedor.Sdk.Rest.Client.Client.Interfaces.IVisitorEntity.MandatoryEscort),
            nameof(global::Lantedor.Sdk.Rest.Client.Client.Interfaces.IVisitorEntity.Escort),
            nameof(global::Lantedor.Sdk.Rest.Client.Client.Interfaces.IVisitorEntity.Escort2),
            nameof(global::Lantedor.Sdk.Rest.Client.Client.Interfaces.IVisitorEntity.ExpirationDate),
            nameof(global::Lantedor.Sdk.Rest.Client.Client.Interfaces.IVisitorEntity.ExpirationMode),
            nameof(global::Lantedor.Sdk.Rest.Client.Client.Interfaces.IVisitorEntity.ExpirationDuration)
        })
        .ToArray()
        );
    }
}
