namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

using System.ComponentModel;
using System.Collections.ObjectModel;
using Lantedor.Sdk.Rest.Client.Attributes;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Helpers;

/// <summary>
/// Contract for a device unit exposed over REST. Each property carries a Field tag naming its wire
/// field, and properties tagged with the Summary flag belong to that flagged set, while untagged
/// ones such as Password, Username and LoginPolicy do not. Read-only members like CanReboot,
/// PhysicalAddress and TimeZone have no setter here, so callers can read them but cannot assign
/// them through this interface. The unit is disposable and raises property change notifications, so
/// whoever creates it owns its disposal.
/// </summary>
public interface IUnitEntity : ILocatableEntity, IEntity, IRestObject, IFieldObject, INotifyPropertyChanged, System.IDisposable
{
    #region Properties
    /// <summary>
    /// Gets a value indicating whether this device supports a reboot.
    /// </summary>
    [Field("CanReboot")]
    bool CanReboot { get; }

    /// <summary>
    /// Gets or sets the identity of the selected certificate.
    /// </summary>
    [Field("CertificateId")]
    System.Guid CertificateId { get; set; }

    /// <summary>
    /// Gets or sets the information needed to request a certificate signing request.
    /// </summary>
    [Field("CertificateSigningRequestCommonName")]
    [FieldValidFlags(ValidFlags.Summary)]
    string CertificateSigningRequestCommonName { get; set; }

    /// <summary>
    /// Gets or sets the unit extension used for communication. 
    /// </summary>
    [Field("ExtensionId")]
    System.Guid ExtensionId { get; set; }

    /// <summary>
    /// Gets or sets the current firmware version.
    /// </summary>
    [Field("FirmwareVersion")]
    [FieldValidFlags(ValidFlags.Summary)]
    string FirmwareVersion { get; set; }

    /// <summary>
    /// Gets or sets the IP address of the Unit.
    /// </summary>
    [Field("IPAddress")]
    [FieldValidFlags(ValidFlags.Summary)]
    string IPAddress { get; set; }

    /// <summary>
    /// Gets a value indicating whether the unit is using a certificate to communicate.
    /// </summary>
    [Field("IsUsingCertificate")]
    bool IsUsingCertificate { get; }

    /// <summary>
    /// Gets or sets the login policy.
    /// </summary>
    [Field("LoginPolicy")]
    string LoginPolicy { get; set; }

    /// <summary>
    /// Gets or sets the manufacturer of the Unit.
    /// </summary>
    [Field("Manufacturer")]
    [FieldValidFlags(ValidFlags.Summary)]
    string Manufacturer { get; set; }

    /// <summary>
    /// Gets or sets the model name of the Unit.
    /// </summary>
    [Field("Model")]
    [FieldValidFlags(ValidFlags.Summary)]
    string Model { get; set; }

    /// <summary>
    /// Gets or sets the password of the Unit.
    /// </summary>
    [Field("Password")]
    string Password { get; set; }

    /// <summary>
    /// Gets the physical address (MAC address) of the Unit.
    /// </summary>
    [Field("PhysicalAddress")]
    [FieldValidFlags(ValidFlags.Summary)]
    string PhysicalAddress { get; }

    /// <summary>
    /// Gets or sets the platform version used for communication.
    /// </summary>
    [Field("PlatformVersion")]
    [FieldValidFlags(ValidFlags.Summary)]
    string PlatformVersion { get; set; }

    /// <summary>
    /// Gets or sets the port to be used for HTTPS communication.
    /// </summary>
    [Field("SecureCommandPort")]
    int SecureCommandPort { get; set; }

    /// <summary>
    /// Gets or sets the serial number of the Unit. This value is required for installation of the extension.
    /// </summary>
    [Field("SerialNumber")]
    [FieldValidFlags(ValidFlags.Summary)]
    string SerialNumber { get; set; }

    /// <summary>
    /// Gets a value indicating whether the device supports output device states.
    /// </summary>
    [Field("SupportOutputDeviceStates")]
    bool SupportOutputDeviceStates { get; }

    /// <summary>
    /// Gets or sets a value indicating whether the extension is able to manage certificates issues.
    /// </summary>
    [Field("SupportsCertificateManagement")]
    bool SupportsCertificateManagement { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the device supports firmware upgrade when the server controls the upgrade.
    /// </summary>
    [Field("SupportServerControlledFirmwareUpgrade")]
    bool SupportServerControlledFirmwareUpgrade { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the extension is able to manage password changed.
    /// </summary>
    [Field("SupportsPasswordChange")]
    bool SupportsPasswordChange { get; set; }

    /// <summary>
    /// Gets the internal timezone of the Unit.
    /// </summary>
    [Field("TimeZone")]
    string TimeZone { get; }

    /// <summary>
    /// Gets or sets the username of the Unit.
    /// </summary>
    [Field("Username")]
    string Username { get; set; }

    #endregion

    #region Methods
    /// <summary>
    /// 	Gets the sub devices of this unit.
    /// </summary>
    /// <param name="query">	The query to filter the result</param>
    [FieldValidFlags(ValidFlags.Privileges)]
    Task<ObservableCollection<IEntity>> GetDevicesAsync(IQueryFilter query = null);

    /// <summary>
    /// 	Moves the current entity to the destination folder. The moved entity must be of the same type as the destination folder. Unassigns this device from its unit.
    /// </summary>
    /// <param name="id">Id of the destination folder</param>
    /// <param name="token">Optional cancellation token</param>
    Task<IRestResponse> MoveUnitAsync(System.Guid id, CancellationToken? token = default);

    /// <summary>
    /// 	Reboots the Unit, if reboot feature is Supported.
    /// </summary>
    Task<IRestResponse> RebootAsync(CancellationToken? token = default);

    /// <summary>
    /// Gets the sub devices of this unit, excluding input, output, reader, webpage and door control sub entities.
    /// </summary>
    /// <param name="query">The query to filter the result</param>
    [FieldValidFlags(ValidFlags.Privileges)]
    Task<ObservableCollection<IEntity>> GetUnitOnlyDevicesAsync(IQueryFilter query = null);
	#endregion
}
