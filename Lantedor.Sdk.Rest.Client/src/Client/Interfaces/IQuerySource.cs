using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Args;
using Lantedor.Sdk.Rest.Client.Client.Reports;
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
	/// <summary>
	/// Exposes methods or properties used to send queries.
	/// </summary>
	public interface IQuerySource : ISecurityCenterService, IRestService
	{
		/// <summary>
		/// Queries the source.
		/// This method is sufficiently flexible to handle almost all query types,
		/// including those implemented by third-party applications or developers.
		/// It supports the execution of queries across multiple Active Directory credentials.
		///
		/// Members of a query are serialized according to the <see cref="IQueryFilter.Format"/> that
		/// is affected to the query or, by default, this behavior depends
		/// on the assigned query's properties.
		/// </summary>
		Task<T> QueryAsync<T>(BaseReport query, CancellationToken? token = null) where T : ReportResult, new();
		/// <summary>
		/// Queries the source.
		/// This method is sufficiently flexible to handle almost all query types,
		/// including those implemented by third-party applications or developers.
		/// It supports the execution of queries across multiple Active Directory credentials.
		///
		/// Members of a query are serialized according to the <see cref="IQueryFilter.Format"/> that
		/// is affected to the query or, by default, this behavior depends
		/// on the assigned query's properties.
		/// </summary>
		Task<T> QueryAsync<T>(BaseReport query, Action<HttpWebRequest> modifyRequest, CancellationToken? token = null) where T : ReportResult, new();
		/// <summary>
		/// Queries the source.
		/// This method is sufficiently flexible to handle almost all query types,
		/// including those implemented by third-party applications or developers.
		/// It supports the execution of queries across multiple Active Directory credentials.
		///
		/// Members of a query are serialized according to the <see cref="IQueryFilter.Format"/> that
		/// is affected to the query or, by default, this behavior depends
		/// on the assigned query's properties.
		/// </summary>
		Task<T> QueryAsync<T>(BaseReport query, Action<HttpRequestMessage> modifyRequest, CancellationToken? token = null) where T : ReportResult, new();
		/// <summary>
		/// This object is used to register backward report result type converter.
		/// It must be used before trying to deserialize a report response from a server that has a different 
		/// Security Center version than the one provided by the SDK (i.e. deserialize report responses from a 5.12 server
		/// when the SDK version is 5.13).
		/// </summary>
		void RegisterBackwardReportResultType(BackwardReportResultAttribute resultAttributes, Type reportResultClass);
		/// <summary>
		/// Occurs when query is received.
		/// </summary>
		event EventHandler<QueryReceivedArgs> QueryReceived;
	}
}
