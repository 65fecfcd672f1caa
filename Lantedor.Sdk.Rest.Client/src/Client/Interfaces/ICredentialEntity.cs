using Lantedor.Sdk.Rest.Client.Attributes;
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

/// <summary>
/// Credential contract. Properties tagged PropertyModified are tracked as changed fields when set.
/// CredentialType is tagged FilterProperty instead. CardNumber, Facility and Format carry no flag,
/// and KeyPad can only be written, never read back.
/// </summary>
public interface ICredentialEntity : IEntity
{
    /// <summary>
    /// Gets or sets the AccessStatus
    /// </summary>
    [Field("AccessStatus"), FieldValidFlags(FieldValidFlag.PropertyModified)]
    string AccessStatus { get; set; }

    /// <summary>
    /// Gets or sets the ActivationDate
    /// </summary>
    [Field("ActivationDate"), FieldValidFlags(FieldValidFlag.PropertyModified)]
    DateTime ActivationDate { get; set; }

    /// <summary>
    /// Gets or sets the BadgeTemplate
    /// </summary>
    [Field("BadgeTemplate"), FieldValidFlags(FieldValidFlag.PropertyModified)]
    Guid BadgeTemplate { get; set; }

    /// <summary>
    /// Gets or sets the Cardholder
    /// </summary>
    [Field("Cardholder"), FieldValidFlags(FieldValidFlag.PropertyModified)]
    Guid Cardholder { get; set; }

    /// <summary>
    /// Gets or sets the CardNumber
    /// </summary>
    [Field("CardNumber")]
    long CardNumber { get; set; }

    /// <summary>
    /// Gets or sets the CredentialCode
    /// </summary>
    [Field("CredentialCode"), FieldValidFlags(FieldValidFlag.PropertyModified)]
    string CredentialCode { get; }

    /// <summary>
    /// Gets or sets the CredentialType
    /// </summary>
    [Field("CredentialType"), FieldValidFlags(FieldValidFlag.FilterProperty)]
    string CredentialType { get; set; }

    /// <summary>
    /// Gets or sets the ExpirationDate
    /// </summary>
    [Field("ExpirationDate"), FieldValidFlags(FieldValidFlag.PropertyModified)]
    DateTime ExpirationDate { get; set; }

    /// <summary>
    /// Gets or sets the ExpirationDuration
    /// </summary>
    [Field("ExpirationDuration"), FieldValidFlags(FieldValidFlag.PropertyModified)]
    int ExpirationDuration { get; set; }

    /// <summary>
    /// Gets or sets the ExpirationMode
    /// </summary>
    [Field("ExpirationMode"), FieldValidFlags(FieldValidFlag.PropertyModified)]
    string ExpirationMode { get; set; }

    /// <summary>
    /// Gets or sets the Facility
    /// </summary>
    [Field("Facility")]
    long Facility { get; set; }

    /// <summary>
    /// Gets or sets the Format
    /// </summary>
    [Field("Format")]
    Guid Format { get; set; }

    /// <summary>
    /// Gets or sets the FormatFriendlyName
    /// </summary>
    [Field("FormatFriendlyName"), FieldValidFlags(FieldValidFlag.PropertyModified)]
    string FormatFriendlyName { get; }

    /// <summary>
    /// Sets the KeyPad
    /// </summary>
    [Field("KeyPad")]
    string KeyPad { set; }

    /// <summary>
    /// Gets or sets the UniqueId
    /// </summary>
    [Field("UniqueId"), FieldValidFlags(FieldValidFlag.PropertyModified)]
    string UniqueId { get; set; }
}
