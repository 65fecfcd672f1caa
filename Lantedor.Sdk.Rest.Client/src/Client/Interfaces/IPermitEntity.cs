using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// Permits are license plates associated to users or user groups. They are valid for a specific period of time and have a number of privileges associated to them.
	/// </summary>
	public interface IPermitEntity : IContentFileEntity
	{
		/// <summary>
		/// These three properties carry only a Field attribute and no FieldValidFlags tag, unlike
		/// many partition and user members. The string in each attribute is the field name the
		/// property is bound to.
		/// </summary>
		[Field("Color")]
		string Color { get; set; }
		[Field("DownloadOnlyAtLogon")]
		bool DownloadOnlyAtLogon { get; set; }
		[Field("ExpeditiveTransfer")]
		bool ExpeditiveTransfer { get; set; }
		/// <summary>
		/// Get the polygons associated with this permit
		/// </summary>
		Task<List<IFieldObject>> GetPolygonsAsync();
	}
}
