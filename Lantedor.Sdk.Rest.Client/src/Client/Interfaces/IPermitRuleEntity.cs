using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// Permit Rule entity
	/// </summary>
	public interface IPermitRuleEntity : IEntity
	{
		/// <summary>
		/// Color
		/// </summary>
		[Field("Color")]
		string Color { get; set; }
		/// <summary>
		/// Get Polygons
		/// </summary>
		Task<List<IFieldObject>> GetPolygonsAsync();
		/// <summary>
		/// Get Restrictions
		/// </summary>
		Task<ObservableCollection<IPermitRestriction>> GetRestrictionsAsync();
	}
}
