using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// Plugin configuration contract.
	/// </summary>
	public interface IPluginRoleConfig : IFieldObject
	{
		/// <summary>
		/// Version.
		/// </summary>
		IRestVersion Version { get; set; }
		/// <summary>
		/// Urls.
		/// </summary>
		IList<IAgentUrl> Urls { get; set; }
		/// <summary>
		/// External plugin.
		/// </summary>
		bool ExternalPlugin { get; set; }
		/// <summary>
		/// Config Tool Data.
		/// </summary>
		string ConfigToolData { get; set; }
		/// <summary>
		/// Config Tool Html.
		/// </summary>
		string ConfigToolHtml { get; set; }
		/// <summary>
		/// Config Tool Html Zip.
		/// </summary>
		Guid ConfigToolHtmlZip { get; set;}
		/// <summary>
		/// Config Tool Html Zip MD5.
		/// </summary>
		string ConfigToolHtmlZipMd5 { get; set;}
		/// <summary>
		/// RoleCustomData.
		/// </summary>
		string RoleCustomData { get; set; }
		/// <summary>
		/// SupportDatabase.
		/// </summary>
		bool SupportDatabase { get; set; }
		/// <summary>
		/// Namespace.
		/// </summary>
		string NameSpace { get; set; }
	}
}
