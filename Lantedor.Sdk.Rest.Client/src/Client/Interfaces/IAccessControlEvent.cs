using System;

using Lantedor.Sdk.Rest.Client.Attributes;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Interface for an access control event.
    /// </summary>
    public interface IAccessControlEvent : IReportInstanceResult
    {
        /// <summary>
        /// Gets or sets the event identifier.
        /// </summary>
        /// <value>
        /// The event identifier.
        /// </value>
        int EventID { get; set; }

        /// <summary>
        /// Gets or sets the time of the event.
        /// </summary>
        /// <value>
        /// The event time.
        /// </value>
        DateTime EventTimestamp { get; set; }

        /// <summary>
        /// Gets or sets the type of the event.
        /// </summary>
        /// <value>
        /// The event type.
        /// </value>
        string EventType { get; set; }

        /// <summary>
        /// Gets or sets the custom event identifier.
        /// </summary>
        /// <value>
        /// The event identifier.
        /// </value>
        int CustomEventId { get; set; }

        /// <summary>
        /// Gets or sets the local event timestamp.
        /// </summary>
        /// <value>
        /// The local event timestamp.
        /// </value>
        DateTime LocalEventTimestamp { get; set; }

        /// <summary>
        /// Gets or sets the time zone.
        /// </summary>
        /// <value>
        /// The time zone.
        /// </value>
        string TimeZone { get; set; }

        /// <summary>
        /// Gets or sets the GUID of the unit.
        /// </summary>
        /// <value>
        /// The GUID of the unit.
        /// </value>
        Guid UnitGuid { get; set; }

        /// <summary>
        /// Gets or sets the GUID of the device.
        /// </summary>
        /// <value>
        /// The GUID of the device.
        /// </value>
        Guid DeviceGuid { get; set; }

        /// <summary>
        /// Gets or sets the GUID of the access point.
        /// </summary>
        /// <value>
        /// The GUID of the access point.
        /// </value>
        Guid AccessPointGuid { get; set; }

        /// <summary>
        /// Gets or sets the GUID of the access point group.
        /// </summary>
        /// <value>
        /// The GUID of the access point group.
        /// </value>
        Guid AccessPointGroupGuid { get; set; }

        /// <summary>
        /// Gets or sets the GUID of the credential.
        /// </summary>
        /// <value>
        /// The GUID of the credential.
        /// </value>
        Guid CredentialGuid { get; set; }

        /// <summary>
        /// Gets or sets the GUID of the credential 2.
        /// </summary>
        /// <value>
        /// The GUID of the credential 2.
        /// </value>
        Guid CredentialGuid2 { get; set; }

        /// <summary>
        /// Gets or sets the GUID of the cardholder.
        /// </summary>
        /// <value>
        /// The GUID of the cardholder.
        /// </value>
        Guid CardholderGuid { get; set; }

        /// <summary>
        /// Gets or sets the GUID of the rule.
        /// </summary>
        /// <value>
        /// The GUID of the rule.
        /// </value>
        Guid RuleGuid { get; set; }

        /// <summary>
        /// Gets or sets the unique identifier of the credential.
        /// </summary>
        /// <value>
        /// The unique identifier of the credential.
        /// </value>
        string CredentialUniqueID { get; set; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        byte Status { get; set; }

        /// <summary>
        /// Gets or sets the GUID of the source entity.
        /// </summary>
        /// <value>
        /// The GUID of the source entity.
        /// </value>
        Guid SourceEntityGuid { get; set; }

        /// <summary>
        /// Gets or sets the XML data.
        /// </summary>
        /// <value>
        /// The XML data.
        /// </value>
        string XmlData { get; set; }

        /// <summary>
        /// Gets or sets the offline period.
        /// </summary>
        /// <value>
        /// The offline period.
        /// </value>
        int OfflinePeriod { get; set; }

        /// <summary>
        /// Gets or sets the GUID of the escort credential.
        /// </summary>
        /// <value>
        /// The GUID of the escort credential.
        /// </value>
        Guid EscortCredentialGuid { get; set; }

        /// <summary>
        /// Gets or sets the GUID of the escort credential 2.
        /// </summary>
        /// <value>
        /// The GUID of the escort credential 2.
        /// </value>
        Guid EscortCredentialGuid2 { get; set; }

        /// <summary>
        /// Gets or sets the unique identifier of the escort cardholder.
        /// </summary>
        /// <value>
        /// The unique identifier of the escort cardholder.
        /// </value>
        Guid EscortCardholderGuid { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the license plate matches.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [license plate match]; otherwise, <c>false</c>.
        /// </value>
        bool LicensePlateMatch { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the card is used under duress.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [under duress]; otherwise, <c>false</c>.
        /// </value>
        bool UnderDuress { get; set; }

        /// <summary>
        /// Gets or sets the date and time when the access control event was inserted into the Archiver.
        /// </summary>
        /// <value>
        /// The insertion timestamp.
        /// </value>
        DateTime InsertionTimestamp { get; set; }

        /// <summary>
        /// Gets or set the Access Decision Authority that initiated the event.
        /// </summary>
        /// <value>
        /// The access decision authority.
        /// </value>
        string AccessDecisionAuthority { get; set; }
    }
}
