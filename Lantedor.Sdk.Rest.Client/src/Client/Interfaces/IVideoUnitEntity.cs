using Lantedor.Sdk.Rest.Client.Attributes;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.ObjectModel;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// Represents the read-only properties and methods available to a video unit entity.
	/// </summary>
	public interface IVideoUnitEntity : IUnitEntity
	{
		/// <summary>
		/// Gets or sets the authentication scheme that is used when connecting to this unit.
		/// Writing requires the "EditVideoUnit" Operational Right.
		/// </summary>
		[Field("AuthenticationScheme")]
		[FieldValidFlags(2u)]
		int AuthenticationScheme { get; set; }

		/// <summary>
		/// Gets or sets the device's certificateValidationInfo to use when connecting over SSL.
		/// This information is needed only if the request was rejected because the certificate chain was not complete (status code 1001).
		/// Writing requires the "EditVideoUnit" Operational Right.
		/// </summary>
		[Field("CertificateValidationInfo")]
		[FieldValidFlags(2u)]
		string CertificateValidationInfo { get; set; }

		/// <summary>
		/// Gets or sets the command port for this unit.
		/// Writing requires the "EditVideoUnit" Operational Right.
		/// </summary>
		[Field("CommandPort")]
		[FieldValidFlags(2u)]
		int CommandPort { get; set; }

		/// <summary>
		/// Gets or sets the connection address (host name or TCP address) for this unit.
		/// Writing requires the "EditVideoUnit" Operational Right.
		/// </summary>
		[Field("ConnectionAddress")]
		[FieldValidFlags(2u)]
		string ConnectionAddress { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the IP address is designated through DHCP.
		/// Writing requires the "EditVideoUnit" Operational Right.
		/// </summary>
		[Field("Dhcp")]
		[FieldValidFlags(2u)]
		bool Dhcp { get; set; }

		/// <summary>
		/// Gets or sets the discovery port for this unit.
		/// Writing requires the "EditVideoUnit" Operational Right.
		/// </summary>
		[Field("DiscoveryPort")]
		[FieldValidFlags(2u)]
		int DiscoveryPort { get; set; }

		/// <summary>
		/// Gets or sets the port number to use when upgrading the firmware of this device.
		/// Writing requires the "EditVideoUnit" Operational Right.
		/// </summary>
		[Field("FirmwareUpgradePort")]
		[FieldValidFlags(2u)]
		int FirmwareUpgradePort { get; set; }

		/// <summary>
		/// Gets or sets the list of features that are added when the device is pushed from a device catalog (usually this is the SetOne of the device).
		/// Writing requires the "EditVideoUnit" Operational Right.
		/// </summary>
		[Field("FirstAddFeatureSet")]
		[FieldValidFlags(2u)]
		string FirstAddFeatureSet { get; set; }

		/// <summary>
		/// Gets or sets the network gateway (IPv4) for this unit.
		/// Writing requires the "EditVideoUnit" Operational Right.
		/// </summary>
		[Field("Gateway")]
		[FieldValidFlags(2u)]
		string Gateway { get; set; }

		/// <summary>
		/// Gets or sets the hardware version.
		/// Writing requires the "EditVideoUnit" Operational Right.
		/// </summary>
		[Field("HardwareVersion")]
		[FieldValidFlags(2u)]
		string HardwareVersion { get; set; }

		/// <summary>
		/// Gets or sets the host name.
		/// Writing requires the "EditVideoUnit" Operational Right.
		/// </summary>
		[Field("HostName")]
		[FieldValidFlags(2u)]
		string HostName { get; set; }

		/// <summary>
		/// Gets a value indicating whether the unit is (D)VRSK. 
		/// </summary>
		[Field("IsRestrictedUnit")]
		[FieldValidFlags(2u)]
		bool IsRestrictedUnit { get; }

		/// <summary>
		/// Gets the last time the password was changed (UTC format).
		/// </summary>
		[Field("LastPasswordChange")]
		[FieldValidFlags(2u)]
		System.DateTime LastPasswordChange { get; }

		/// <summary>
		/// Gets or sets the legacy configurations (*.pmd) for this pushed device. 
		/// Writing requires the "EditVideoUnit" Operational Right.
		/// </summary>
		[Field("LegacyConfigurations")]
		[FieldValidFlags(2u)]
		string LegacyConfigurations { get; set; }

		/// <summary>
		/// Gets the password's strength.
		/// </summary>
		[Field("PasswordStrength")]
		[FieldValidFlags(2u)]
		string PasswordStrength { get; }

		/// <summary>
		/// Gets or sets the prefix length for the subnet mask.
		/// Writing requires the "EditVideoUnit" Operational Right.
		/// </summary>
		[Field("PrefixLength")]
		[FieldValidFlags(2u)]
		int PrefixLength { get; set; }

		/// <summary>
		/// Gets or sets the proxyIdentifier for this unit, if it is assigned to a DirectX proxy.
		/// Writing requires the "EditVideoUnit" Operational Right.
		/// </summary>
		[Field("ProxyIdentifier")]
		[FieldValidFlags(2u)]
		string ProxyIdentifier { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the connection to this unit is secured using the SSL protocol.
		/// Writing requires the "EditVideoUnit" Operational Right.
		/// </summary>
		[Field("SecureConnection")]
		[FieldValidFlags(2u)]
		bool SecureConnection { get; set; }

		/// <summary>
		/// Gets or sets the subnet mask (IPv4) for this unit.
		/// Writing requires the "EditVideoUnit" Operational Right.
		/// </summary>
		[Field("SubnetMask")]
		[FieldValidFlags(2u)]
		string SubnetMask { get; set; }

		/// <summary>
		/// Gets a value indicating whether this device has audio support.
		/// </summary>
		[Field("SupportsAudio")]
		[FieldValidFlags(2u)]
		bool SupportsAudio { get; }

		/// <summary>
		/// Gets a value indicating whether this unit supports change of command port. (Only for discovered unit)
		/// </summary>
		[Field("SupportsChangeCommandPort")]
		[FieldValidFlags(2u)]
		bool SupportsChangeCommandPort { get; }

		/// <summary>
		/// Gets a value indicating whether this unit supports change of discovery port. (Only for discovered unit)
		/// </summary>
		[Field("SupportsChangeDiscoveryPort")]
		[FieldValidFlags(2u)]
		bool SupportsChangeDiscoveryPort { get; }

		/// <summary>
		/// Gets a value indicating whether this unit supports change of IP address.  (Only for discovered unit)
		/// </summary>
		[Field("SupportsChangeIP")]
		[FieldValidFlags(2u)]
		bool SupportsChangeIP { get; }

		/// <summary>
		/// Gets a value indicating whether this unit supports firmware upgrade.  (Only for discovered unit)
		/// </summary>
		[Field("SupportsFirmwareUpgrade")]
		[FieldValidFlags(2u)]
		bool SupportsFirmwareUpgrade { get; }

		/// <summary>
		/// Gets a value indicating whether this unit supports identification (lamp or LED). (Only for discovered unit)
		/// </summary>
		[Field("SupportsIdentify")]
		[FieldValidFlags(2u)]
		bool SupportsIdentify { get; }

		/// <summary>
		/// Gets a value indicating whether this device supports reboot request.
		/// </summary>
		[Field("SupportsReboot")]
		[FieldValidFlags(2u)]
		bool SupportsReboot { get; }

		/// <summary>
		/// Gets a value indicating whether this device supports (HTTPS, RTSPS, ...).
		/// </summary>
		[Field("SupportsSSL")]
		[FieldValidFlags(2u)]
		bool SupportsSSL { get; }

		/// <summary>
		/// Gets or sets a value indicating whether we should use the default admin user when an invalid credentials error is returned.
		/// Writing requires the "EditVideoUnit" Operational Right.
		/// </summary>
		[Field("UseDefaultCredentials")]
		[FieldValidFlags(2u)]
		bool UseDefaultCredentials { get; set; }

		/// <summary>
		/// Gets or sets the web page that is loaded when you open the unit in Config Tool.
		/// Writing requires the "EditVideoUnit" Operational Right.
		/// </summary>
		[Field("WebPage")]
		[FieldValidFlags(2u)]
		string WebPage { get; set; }


		/// <summary>
		/// Gets a list of all the cameras that are associated with the video unit entity.
		/// </summary>
		/// <param name="query">Allows you to insert a filter to narrow the cameras request as per the Query Formatting section.</param>
		/// <exception cref="T:Lantedor.Sdk.Rest.Client.RestSdkException">Thrown when an error in the Rest SDK occurs.</exception>
		Task<ObservableCollection<IEntity>> GetCamerasAsync(IQueryFilter query = null);

		/// <summary>
		/// Performs device identification on this unit.
		/// </summary>
		/// <param name="token">A <see cref="CancellationToken">CancellationToken</see> that can be used to stop the request.</param>
		/// <returns>A <see cref="Task">Task</see> containing <see cref="IRestResponse">IRestResponse</see> type.</returns>
		Task<IRestResponse> IdentifyAsync(CancellationToken? token = null);

		/// <summary>
		/// Performs a ping on the host.
		/// </summary>
		/// <param name="token">A <see cref="CancellationToken">CancellationToken</see> that can be used to cancel the request.</param>
		/// <returns>A <see cref="Task">Task</see> containing the <see cref="IPingResult">IPingResult</see> type.</returns>
		Task<IPingResult> PingAsync(CancellationToken? token = null);

		/// <summary>
		/// Reconnects a unit that is offline or bad password state with the server. 
		/// </summary>
		/// <param name="token">A <see cref="CancellationToken">CancellationToken</see> that can be used to cancel the request.</param>
		/// <returns>A <see cref="Task">Task</see> containing the <see cref="IRestResponse">IRestResponse</see> type.</returns>
		Task<IRestResponse> ReconnectAsync(CancellationToken? token = null);

		/// <summary>
		/// Gets the unit specific configuration as a FieldObject.
		/// </summary>
		/// <returns>A <see cref="Task">Task</see> containing <see cref="IFieldObject">IFieldObject</see> type as result.</returns>
		Task<Lantedor.Sdk.Rest.Client.Helpers.IFieldObject> GetSpecificConfigAsync();

		/// <summary>
		/// Adds the unit specific configuration as a FieldObject. Writing requires the "EditVideoUnit" Operational Right.
		/// </summary>
		/// <param name="value">The object to write to the unit specific configuration.</param>
		/// <returns>A <see cref="Task">Task</see> of type FieldObject. The task value is the field object response</returns>
		Task<Lantedor.Sdk.Rest.Client.Helpers.IFieldObject> AddSpecificConfigAsync(Lantedor.Sdk.Rest.Client.Helpers.IFieldObject value);
	}
}
