using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// Represents the definition of a REST object
	/// </summary>
	public interface IRestObject : IFieldObject, INotifyPropertyChanged, IDisposable
	{
		/// <summary>
		/// Security Center Client
		/// </summary>
		ISecurityCenterClient Client { get; }
		/// <summary>
		/// The relations available on this rest object
		/// </summary>
		IReadOnlyDictionary<string, RelationTrackerBase> Relations { get; }
		/// <summary>
		/// BaseUri
		/// </summary>
		string BaseUri { get; }
		/// <summary>
		/// Can get
		/// </summary>
		bool CanGet { get; }
		/// <summary>
		/// Can invoke relations
		/// </summary>
		bool CanExecuteRelations { get; }
		/// <summary>
		/// Get Relation by GUID
		/// </summary>
		Task<ObservableCollection<IEntity>> GetGuidRelationAsync(string relationId, string itemKey, bool readOnly,
			IQueryFilter query);
		/// <summary>
		/// Add a pending operation
		/// </summary>
		void AddPendingOperation(IRestTransaction transaction);
		/// <summary>
		/// Execute the rest request
		/// </summary>
		Task<IRestResponse> ExecuteRequestAsync(string uri, string verb = "GET", string body = null, CancellationToken? token = null);
		/// <summary>
		/// Load rest client data
		/// </summary>
		void Load(ISecurityCenterClient rest, JObject config);
		/// <summary>
		/// Get a relation and store it
		/// </summary>
		T GetRelation<T>(string relationId, Func<T> tracker) where T:RelationTrackerBase;
		/// <summary>
		/// Load from a source entity
		/// </summary>
		void LoadFrom(IRestObject source);
	}
}
