/*
 * Provides the unit field names as public string constants, extending those inherited through
 * LocatableEntityFields, so code names a unit field by constant rather than by a repeated literal.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Unit field names, added to those from LocatableEntityFields. Each string must match its IUnitEntity
    /// property name exactly, because it is used as the key for that field.
    /// </summary>
    public class UnitEntityFields : LocatableEntityFields
    {
        /// <summary>
        /// Each value matches its constant's name without the Field suffix and keeps its exact
        /// casing, such as "IPAddress" and "Username"; the list runs in ordinal alphabetical order.
        /// </summary>
        public const string CanRebootField = "CanReboot";
        public const string CertificateIdField = "CertificateId";
        public const string CertificateSigningRequestCommonNameField = "CertificateSigningRequestCommonName";
        public const string ExtensionIdField = "ExtensionId";
        public const string FirmwareVersionField = "FirmwareVersion";
        public const string IPAddressField = "IPAddress";
        public const string IsUsingCertificateField = "IsUsingCertificate";
        public const string LoginPolicyField = "LoginPolicy";
        public const string ManufacturerField = "Manufacturer";
        public const string ModelField = "Model";
        /// <summary>
        /// Only the name of the password field is held here, never a password value.
        /// </summary>
        public const string PasswordField = "Password";
        public const string PhysicalAddressField = "PhysicalAddress";
        public const string PlatformVersionField = "PlatformVersion";
        public const string SecureCommandPortField = "SecureCommandPort";
        public const string SerialNumberField = "SerialNumber";
        public const string SupportOutputDeviceStatesField = "SupportOutputDeviceStates";
        public const string SupportServerControlledFirmwareUpgradeField = "SupportServerControlledFirmwareUpgrade";
        public const string SupportsCertificateManagementField = "SupportsCertificateManagement";
        public const string SupportsPasswordChangeField = "SupportsPasswordChange";
        public const string TimeZoneField = "TimeZone";
        public const string UsernameField = "Username";
    }
}
