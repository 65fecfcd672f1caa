using Lantedor.Sdk.Rest.Client.Attributes;
using System.Threading.Tasks;
using System.Collections.ObjectModel;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// Represents the read-only properties and methods available to a Web Client entity.
	/// </summary>
	public interface IWebClientRoleEntity : IPluginRoleEntity
	{
		/// <summary>
		/// Gets or sets the export folder.
		/// </summary>
		[Field("ExportFolder")]
		string ExportFolder { get; set; }

		/// <summary>
		/// Gets or sets the HTTP port.
		/// </summary>
		[Field("HttpPort")]
		int HttpPort { get; set; }

		/// <summary>
		/// Gets or sets the HTTP port when secure access is activated.
		/// </summary>
		[Field("HttpsPort")]
		int HttpsPort { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the Web Server should use the default role port setting for binding HTTP access.
		/// </summary>
		[Field("UseDefaultWebServerPort")]
		bool UseDefaultWebServerPort { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether Web sessions should never expire (infinite sessions). 
		/// </summary>
		[Field("UseInfiniteSessions")]
		bool UseInfiniteSessions { get; set; }

		/// <summary>
		/// Gets or sets the Web Address.
		/// </summary>
		[Field("WebAddress")]
		string WebAddress { get; set; }


		/// <summary>
		///  Gets the settings associated to the Web Client Role.
		/// </summary>
		/// <returns>A <see cref="Task">Task</see> containing an observable collection of setting instances.</returns>
		/// <exception cref="T:Lantedor.Sdk.Rest.Client.RestSdkException">Thrown when an error in the Rest SDK occurs.</exception>
		Task<ObservableCollection<Lantedor.Sdk.Rest.Client.Client.Interfaces.ISetting>> GetSettingsAsync(); 
	}
}
