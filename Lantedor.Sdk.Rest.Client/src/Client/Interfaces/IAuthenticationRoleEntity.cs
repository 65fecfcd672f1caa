/*
 * An authentication role with two asynchronous lookups: its network endpoints, and its user groups
 * with an optional filter that defaults to null.
 */
using Lantedor.Sdk.Rest.Client.Attributes;
using System.Collections.ObjectModel;
using System.Security.AccessControl;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	public interface IAuthenticationRoleEntity : IRoleEntity
	{
		Task<ObservableCollection<INetworkEndPoint>> GetNetworkEndPointsAsync();

		Task<ObservableCollection<IEntity>> GetUsergroupsAsync(IQueryFilter query = null);
	}
}
