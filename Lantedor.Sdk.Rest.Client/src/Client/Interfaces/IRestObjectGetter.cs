using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Connection;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// This service is used to retrieve one or all <see cref="IRestObject"/> from the Security Center
	/// </summary>
	public interface IRestObjectGetter : ITransactionable, IRestService
	{
		/// <summary>
		/// Get Async
		/// </summary>
		Task<T> GetAsync<T>(params string[] fields) where T : IRestObject, new();
	}
}
