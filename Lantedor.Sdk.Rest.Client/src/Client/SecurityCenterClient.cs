/*
 * Wraps a REST connection to a directory server as a stateful client. Logon builds a
 * RestConnection, forwards its streamed notifications as .NET events, and arms a one-shot timer
 * that renews the auth token before it expires. Entity reads, creates, updates and deletes either
 * run at once or, when Transaction.CurrentTransaction is set, are queued on that ambient
 * transaction with a handler that converts the response later. Entity queries issued while another
 * is in flight are queued and flushed together as one transaction, with identical query strings
 * answered by a single request. Entity, event, action and report-result models are found by
 * reflecting over this assembly's attributes and are built through cached activators; report
 * results are also chosen by server version.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Action;
using Lantedor.Sdk.Rest.Client.Client.Args;
using Lantedor.Sdk.Rest.Client.Client.Event;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Model;
using Lantedor.Sdk.Rest.Client.Client.Operations;
using Lantedor.Sdk.Rest.Client.Client.Reports;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Sdk.Rest.Client.Connection.ServerAdminStreamers;
using Lantedor.Sdk.Rest.Client.Connection.Streamers;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Queries;
using Lantedor.Sdk.Rest.Client.Standard.Client.Model;
using Lantedor.Sdk.Rest.Client.Standard.Connection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Reflection;

namespace Lantedor.Sdk.Rest.Client.Client
{
    public class SecurityCenterClient : ISecurityCenterClient, IEntityGetter, IRestObjectGetter, ITransactionable, IRestService, ISecurityCenterService, IEntityDeleter, IEntityUpdater, IEntityEventSource, ILogonService, IActionSource, IRequestSource, IStreamEventSource, IEventSource, IQuerySource, ITokenService, IRestConnectionService, IDiagnosticService, ICertificateValidationSource, IUserPasswordService, IDisposable
    {
        /// <summary>
        /// Maps each entity type name, in the case written on its EntityTypeAttribute, to that
        /// attribute's InterfaceType. It is filled once by the first constructor's scan and
        /// published read-only through KnownEntityTypes.
        /// </summary>
        private static readonly Dictionary<string, Type> s_knownEntityTypes = new Dictionary<string, Type>();

        /// <summary>
        /// Keyed by the lowercased entity type name, so CreateEntityModel must lowercase the
        /// EntityType it reads from JSON before looking it up. It is static and shared by every
        /// client instance, and it doubles as the lock object for the one-time reflection scan.
        /// </summary>
        public static Dictionary<string, Helpers.ObjectActivatorHelper.ObjectActivator<Interfaces.IEntity>> EntityTypeDic { get; private set; } = new Dictionary<string, Helpers.ObjectActivatorHelper.ObjectActivator<Interfaces.IEntity>>();
        /// <summary>
        /// Holds two keys per attributed type, its interface type and its model type, both mapped
        /// to the same activator. This lets CreateEntityFromType&lt;T&gt; resolve T whether the
        /// caller asks for the interface or the concrete model.
        /// </summary>
        public static Dictionary<Type, Helpers.ObjectActivatorHelper.ObjectActivator<Interfaces.IEntity>> EntityInterfaceTypeDic { get; private set; } = new Dictionary<Type, Helpers.ObjectActivatorHelper.ObjectActivator<Interfaces.IEntity>>();

        public static IReadOnlyDictionary<string, Type> KnownEntityTypes => s_knownEntityTypes;

        /// <summary>
        /// The current main connection. It is null before logon and right after
        /// DisposeRestConnectionAsync; ExecuteQueryAsync checks for null to raise LoggedOffRequest,
        /// while several other methods dereference it directly and need a logon first.
        /// </summary>
        protected RestConnection _rest = null;

        /// <summary>
        /// Created disabled in the constructor and armed only by StartValidityProcess as a one-shot
        /// timer, with its period set to Infinite. Dispose nulls it, and StartValidityProcess
        /// checks for that null before arming.
        /// </summary>
        private Timer _timerTokenRenewal;
        /// <summary>
        /// Per-instance map from an EventType string to an activator. BuildEvents falls back to a
        /// plain EventBase for any name that is not registered here.
        /// </summary>
        private readonly Dictionary<string, Helpers.ObjectActivatorHelper.ObjectActivator<Event.EventBase>> _eventType = new Dictionary<string, Helpers.ObjectActivatorHelper.ObjectActivator<Event.EventBase>>();
        private readonly Dictionary<string, Helpers.ObjectActivatorHelper.ObjectActivator<Action.ActionBase>> _actionType = new Dictionary<string, Helpers.ObjectActivatorHelper.ObjectActivator<Action.ActionBase>>();
        /// <summary>
        /// Keyed by the name of the direct base class of each registered report result subclass.
        /// Every list entry pairs an activator with its version-range attribute, and
        /// CreateAndLoadReportResult looks entries up by typeof(T).Name.
        /// </summary>
        protected readonly Dictionary<string, List<ReportResultInfo>> _backwardReportResult = new Dictionary<string, List<ReportResultInfo>>();

        /// <summary>
        /// Linked to the caller's token only while LogonAsync runs. It is cancelled and disposed
        /// when logon finishes, and also by Dispose.
        /// </summary>
        protected CancellationTokenSource _logonToken = null;
        private Debouncer _debouncerAdded;

        /// <summary>
        /// Cleared whenever the connection is torn down, then disposed and nulled in Dispose; later
        /// uses go through null-conditional calls.
        /// </summary>
        private global::Lantedor.Sdk.Rest.Client.Standard.Client.Model.SecurityCache _securityCache = new global::Lantedor.Sdk.Rest.Client.Standard.Client.Model.SecurityCache();

        /// <summary>
        /// True while one entity query is being sent directly on _rest. While it is set,
        /// ExecuteQueryAsync queues new queries instead of sending them.
        /// </summary>
        private bool _querying = false;
        private ConcurrentQueue<PendingQueries> _concurrentQueue = new ConcurrentQueue<PendingQueries>();
        /// <summary>
        /// One queued entity query together with its awaitable result. Later entries carrying the
        /// same query string are attached as Childs, so a single server call answers all of them.
        /// </summary>
        private class PendingQueries
        {
            public string Query { get; }
            /// <summary>
            /// ExecuteQueryAsync returns this source's Task to the caller of a queued query;
            /// Complete or FailWith finishes it.
            /// </summary>
            public TaskCompletionSource<IRestResponse> Task;
            public List<PendingQueries> Childs { get; } = new List<PendingQueries>();

            public PendingQueries(string query)
            {
                Query = query;
                Task = new TaskCompletionSource<IRestResponse>();
            }

            /// <summary>
            /// Uses TrySetResult, so a second completion is ignored instead of throwing. Each child
            /// then receives the very same response object.
            /// </summary>
            public void Complete(IRestResponse result)
            {
                Task.TrySetResult(result);
                foreach (var item in Childs)
                {
                    item.Complete(result);
                }
            }

            /// <summary>
            /// Faults this entry and, recursively, every child with the same exception, so all
            /// awaiters of a duplicated query observe the failure.
            /// </summary>
            public void FailWith(Exception exception)
            {
                Task.TrySetException(exception);
                foreach (var item in Childs)
                {
                    item.FailWith(exception);
                }
            }
        }

        /// <summary>
        /// Builds a throwaway connection with the old credentials, sends the new credentials as
        /// basic auth in a NewAuthorization header, and issues GET /v2/help. Only a 200 OK rewrites
        /// the main connection's header to the new credentials, and only when a main connection
        /// exists. The response is returned in every case so the caller can inspect its status.
        /// </summary>
        public virtual async Task<IRestResponse> ChangeExpiredPasswordAsync(string url, string username, string oldpassword, string newpassword, CancellationToken? cancelToken)
        {
            var newRest = BuildRestConnection(url, username, oldpassword, null);
            if (!string.IsNullOrEmpty(DebugAppName))
            {
                newRest.AppName = DebugAppName;
            }

            newRest.AllowImpersonate = AllowImpersonate;
            // Normalization is turned off here, so the header built by
            // BuildBasicAuthorizationHeader is sent exactly as built.
            newRest.AddAdditionalHeader("NewAuthorization", RestConnection.BuildBasicAuthorizationHeader(username, newpassword), false);

            IRestResponse response = await newRest.ExecuteRequestAsync("/v2/help", RestConnection.HttpMethod.GET, null, cancelToken).ConfigureAwait(false);

            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                if (_rest != null)
                {
                    _rest.AuthorizationHeader = RestConnection.BuildBasicAuthorizationHeader(username, newpassword);
                }
            }

            return response;
        }

        public virtual Task<IRestResponse> LogonAsync(LogonInfo logonInfo)
        {
            return LogonAsync(logonInfo, default(CancellationToken));
        }

        /// <summary>
        /// The order of steps matters. The previous logon token is cancelled and the old connection
        /// is torn down, which stops the renewal timer and clears the security cache, before the
        /// new one is built. That way the old connection's handlers can no longer fire into this
        /// client. The connection uses logonInfo's Directory URL and AuthorizationHeader rather
        /// than a username and password.
        /// </summary>
        public virtual async Task<IRestResponse> LogonAsync(LogonInfo logonInfo, CancellationToken cancelToken)
        {
            DisposeLogonToken();
            _logonToken = CancellationTokenSource.CreateLinkedTokenSource(cancelToken);
            await DisposeRestConnectionAsync().ConfigureAwait(false);

            _rest = BuildRestConnection(logonInfo.Directory, null, null, logonInfo.AuthorizationHeader, logonInfo.DeviceCookie);
            if (!string.IsNullOrEmpty(DebugAppName))
            {
                _rest.AppName = DebugAppName;
            }

            _rest.AllowImpersonate = AllowImpersonate;

            // Handlers are attached before WaitForRestReadyAsync and StartStreamerAsync, so
            // notifications raised while the streamer starts already reach this client.
            // DisposeRestConnectionAsync detaches the same set of handlers.
            _rest.UnauthorizedAccess += Rest_UnauthorizedAccess;
            _rest.EventReceived += Rest_EventReceived;
            _rest.EntityInvalidated += Rest_EntityInvalidated;
            _rest.EntityAdded += Rest_EntityAdded;
            _rest.EntityRemoved += Rest_EntityRemoved;
            _rest.SignalRStateChanged += Rest_StreamerStateChanged;
            _rest.RequestReceived += Rest_RequestReceived;
            _rest.QueryReceived += Rest_QueryReceived;
            ((DiagnosticManager)DiagnosticManager).NewMainConnectionCreated();

            // The readiness response is returned as is unless it is OK. On OK the service info is
            // loaded and, when ConnectStreamer is true, the streamer start result replaces it, so
            // the caller sees the status of the last step that ran.
            var Streamed = await _rest.WaitForRestReadyAsync(_logonToken?.Token ?? default).ConfigureAwait(false);
            IRestResponse toRet = Streamed;

            if (Streamed.StatusCode == System.Net.HttpStatusCode.OK)
            {
                // GetAsync throws RestResponseException on a non-OK status. SecurityCenterVersion,
                // copied from this info, later drives the version choice in
                // CreateAndLoadReportResult.
                _restServiceInfo = await GetAsync<RestServiceInfo>();

                SecurityCenterVersion = _restServiceInfo.SecurityCenterVersion;
                DirectoryGuid = _restServiceInfo.DirectoryGuid;
                RestVersion = _restServiceInfo.RestVersion;

                if (ConnectStreamer == true)
                {
                    toRet = await _rest.StartStreamerAsync(_logonToken?.Token ?? default).ConfigureAwait(false);
                }
            }

            // Once logon has finished, cancelling the caller's token no longer reaches the
            // connection's startup calls.
            DisposeLogonToken();
            return toRet;
        }

        /// <summary>
        /// Disables token renewal, clears the streamer filter when a connection exists, and then
        /// disposes the connection through the overridable DropConnectionAsync.
        /// </summary>
        public virtual Task LogoffAsync()
        {
            if (_timerTokenRenewal != null)
            {
                _timerTokenRenewal.Change(Timeout.Infinite, Timeout.Infinite);
            }

            _rest?.ClearCurrentFilter();

            return DropConnectionAsync();
        }

        #region Filters
        /// <summary>
        /// The filter methods forward straight to _rest without a null check, so they need an
        /// active logon.
        /// </summary>
        public virtual Task<Guid> SetSignalRFilterAsync(EventFilter filter)
        {
            return _rest.SetStreamerFilterAsync(filter);
        }

        public virtual Task<Guid> AddToSignalRFilterAsync(EventFilter filter)
        {
            return _rest.AddToStreamerFilterAsync(filter);
        }

        /// <summary>
        /// The single-id overload wraps the id in a list and reuses the batch removal.
        /// </summary>
        public virtual Task RemoveFromSignalRFilterAsync(Guid filterId)
        {
            return RemoveFromSignalRFilterAsync(new List<Guid>() { filterId });
        }

        public virtual Task RemoveFromSignalRFilterAsync(IEnumerable<Guid> filterIds)
        {
            return _rest.RemoveFromStreamerFilterAsync(filterIds);
        }
        #endregion

        #region Get/Create/Update/Delete
        public virtual Task<T> GetEntityAsync<T>(Guid id, params string[] fields)
            where T : class, IEntity
        {
            return GetEntityAsync<T>(id, default(CancellationToken?), fields);
        }

        /// <summary>
        /// Outside a transaction, this delegates to the batch reader with one id, so an empty field
        /// list becomes a request for all fields. Inside a transaction, it queues GET
        /// v2/entities/{id} and returns null at once. The queued handler maps 200 to a built model,
        /// 404 to a null result, and any other status to a null task.
        /// </summary>
        public virtual async Task<T> GetEntityAsync<T>(Guid id, CancellationToken? token = default(CancellationToken?), params string[] fields)
            where T : class, IEntity
        {
            if (Transaction.CurrentTransaction == null)
            {
                var result = await GetEntitiesAsync<T>(new List<Guid>() { id }, token, fields).ConfigureAwait(false);
                return result.FirstOrDefault();
            }
            else
            {
                Func<IRestResponse, Task<T>> responseHandler = (response) =>
                {
                    if (response.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        JObject jo = response.Get();
                        return Task.FromResult(CreateEntityModel<T>(jo));
                    }
                    else if(response.StatusCode == System.Net.HttpStatusCode.NotFound)
                    {
                        return Task.FromResult<T>(null);
                    }
                    else 
                        return null;
                };

                // Get the URL
                string url = $"v2/entities/{id}";

                // Add fields if any
                if (fields != null)
                {
                    var flds = new FieldList(fields);
                    url += "?Fields=" + flds.ToString();
                }

                // The handler's type argument T tells the transaction which result type to produce
                // once it executes.
                Transaction.CurrentTransaction.AddTransactionOperation<T>(url, RestConnection.HttpMethod.GET, null, responseHandler);
                return null;
            }
        }

        public Task<List<T>> GetEntitiesAsync<T>(IEnumerable<Guid> ids, params string[] fields)
            where T : class, IEntity
        {
            return GetEntitiesAsync<T>(ids, default(CancellationToken?), fields);
        }

        public Task<List<T>> GetEntitiesAsync<T>(IEnumerable<Guid> ids, CancellationToken? token = default(CancellationToken?), params string[] fields)
            where T : class, IEntity
        {
            return GetEntitiesAsync<T>(ids, new FieldList(fields), token);
        }

        /// <summary>
        /// ids is enumerated several times: by Count, by the loop, and by Count again. A lazily
        /// computed sequence is therefore re-evaluated each time. With no ids, no request is sent.
        /// </summary>
        public virtual Task<List<T>> GetEntitiesAsync<T>(IEnumerable<Guid> ids, FieldList fields, CancellationToken? token = default(CancellationToken?))
            where T : class, IEntity
        {
            if (ids.Count() == 0)
            {
                if (Transaction.CurrentTransaction == null)
                {
                    return Task.FromResult(new List<T>());
                }
                else
                {
                    // In a transaction, an operation with no URL and no method is still
                    // registered, and its handler yields an empty list. The method itself returns
                    // a completed empty list rather than null, unlike the other transactional
                    // paths.
                    Func<IRestResponse, Task<List<T>>> responseHandler = (response) =>
                    {
                        return Task.FromResult(new List<T>());
                    };

                    Transaction.CurrentTransaction.AddTransactionOperation<List<T>>(
                        null,
                        null,
                        null,
                        responseHandler);

                    return Task.FromResult(new List<T>());
                }
            }

            EntityQuery query = new EntityQuery();
            foreach (var id in ids)
            {
                query.Guids.Add(id);
            }

            // Explicit fields are copied into the query. With no fields and exactly one id, "*"
            // asks for everything. With no fields and, say, three ids, the field list stays empty
            // and the server default applies.
            if (fields.Fields.Count > 0)
            {
                fields.Fields.ForEach(x => query.Fields.Add(x));
            }
            else
            {
                if (ids.Count() == 1)
                    query.Fields.Add("*");
            }

            return GetEntitiesAsync<T>(query, token);
        }

        public Task<List<T>> GetEntitiesAsync<T>(IEntityQuery query)
            where T : class, IEntity
        {
            return GetEntitiesAsync<T>(query, default(CancellationToken?));
        }

        public virtual Task<List<T>> GetEntitiesAsync<T>(IEntityQuery query, CancellationToken? token = default(CancellationToken?))
            where T : class, IEntity
        {
            return GetEntitiesAsync<T>(query, false, 0, null, token);
        }

        /// <summary>
        /// Without scaleMode, this sends a single request, or queues one on the ambient
        /// transaction. With scaleMode, the query is split into pages of pageSize. The results are
        /// merged into one dictionary keyed by Id, so duplicates across pages collapse to the first
        /// occurrence.
        /// </summary>
        public virtual async Task<List<T>> GetEntitiesAsync<T>(IEntityQuery query, bool scaleMode, int pageSize, Func<IRestResponse, Task> subQueryCompleted = null, CancellationToken? token = default(CancellationToken?)) where T : class, IEntity
        {
            if (!scaleMode)
            {
                if (Transaction.CurrentTransaction == null)
                {
                    IRestResponse response = await ExecuteQueryAsync(query, token).ConfigureAwait(false);
                    if (response.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        Dictionary<Guid, T> lstResult = new Dictionary<Guid, T>();

                        BuildQueryResult<T>(response, ref lstResult);

                        return lstResult.Values.ToList();
                    }
                    else
                    {
                        throw new RestResponseException(response);
                    }
                }
                else
                {
                    // This path casts the query to EntityQuery to build its URL. The handler
                    // returns null, not a task, for a non-OK status, and the method itself returns
                    // null.
                    Func<IRestResponse, Task<List<T>>> responseHandler = (response) =>
                    {
                        if (response.StatusCode == System.Net.HttpStatusCode.OK)
                        {
                            Dictionary<Guid, T> lstResult = new Dictionary<Guid, T>();

                            BuildQueryResult<T>(response, ref lstResult);

                            return Task.FromResult(lstResult.Values.ToList());

                        }
                        return null;
                    };

                    StringBuilder sb = new StringBuilder();
                    ((EntityQuery)query).BuildQuery(ref sb);

                    Transaction.CurrentTransaction.AddTransactionOperation<List<T>>(sb.ToString(), RestConnection.HttpMethod.GET, null, responseHandler);
                    return null;
                }
            }
            
            var moreToQuery = false;
            var iteration = 0;

            {
                Dictionary<Guid, T> lstResult = new Dictionary<Guid, T>();

                // Without explicit guids, paging is server side. Page starts at 1 and the loop
                // stops when a page returns fewer than pageSize items. For example, with pageSize
                // 100 and pages of 100, 100 and 37 items, three requests run. If the final full
                // page holds exactly 100, one more request returns 0 and ends the loop. The
                // caller's query keeps the last Page and PageSize values.
                if (query.Guids.Count == 0)
                {
                    do
                    {
                        query.Page = ++iteration;
                        query.PageSize = pageSize;

                        var resultCount = await ExecuteSubQueryAsync<T>(query, lstResult, subQueryCompleted, token).ConfigureAwait(false);
                        moreToQuery = resultCount < pageSize ? false : true;

                    } while (moreToQuery);
                }
                else
                {
                    // With explicit guids, a new subquery copying the original Fields starts every
                    // pageSize ids, and the previous subquery is sent first. For example, 250 ids
                    // with pageSize 100 are sent sequentially as chunks of 100, 100 and then the
                    // final 50 after the loop.
                    var itr = 0;
                    EntityQuery newSubQuery = null;
                    foreach (var id in query.Guids)
                    {
                        if (itr % pageSize == 0)
                        {
                            if (newSubQuery != null && newSubQuery.Guids.Count > 0)
                            {
                                await ExecuteSubQueryAsync<T>(newSubQuery, lstResult, subQueryCompleted, token).ConfigureAwait(false);
                            }

                            newSubQuery = new EntityQuery();
                            // Copy
                            newSubQuery.Fields.AddRange(query.Fields.ToArray());
                        }

                        newSubQuery.Guids.Add(id);
                        itr++;
                    }

                    if (newSubQuery != null && newSubQuery.Guids.Count > 0)
                    {
                        var resultCount = await ExecuteSubQueryAsync<T>(newSubQuery, lstResult, subQueryCompleted, token).ConfigureAwait(false);
                    }
                }

                return lstResult.Values.ToList();
            }
        }

        /// <summary>
        /// Merges the page into the shared dictionary and then awaits the optional callback with
        /// the raw response. It returns the raw item count, including duplicates and rejected
        /// items, so the paging decision follows the server's page size rather than the
        /// deduplicated count.
        /// </summary>
        private async Task<int> ExecuteSubQueryAsync<T>(IEntityQuery query, Dictionary<Guid, T> lstResult, Func<IRestResponse, Task> subQueryCompleted = null, CancellationToken? token = default(CancellationToken?)) where T : class, IEntity
        {
            IRestResponse response = await ExecuteQueryAsync(query, token).ConfigureAwait(false);
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                var resultCount = BuildQueryResult<T>(response, ref lstResult);
                if (subQueryCompleted != null)
                {
                    await subQueryCompleted.Invoke(response);
                }

                return resultCount;
            }
            else
            {
                throw new RestResponseException(response);
            }
        }

        /// <summary>
        /// Parses the body as a JSON array. Items whose model comes back null from
        /// CreateEntityModel, because of a type mismatch, are skipped, as are Ids already present,
        /// so the first occurrence wins. The returned count is the array length, not the number of
        /// items added.
        /// </summary>
        private int BuildQueryResult<T>(IRestResponse response, ref Dictionary<Guid, T> lstResult) where T : class, IEntity
        {
            JArray items = JArray.Parse(response.Body);
            foreach (JToken item in items)
            {
                T entity = CreateEntityModel<T>(item.Value<JObject>());
                if (entity != null && !lstResult.ContainsKey(entity.Id))
                {
                    lstResult.Add(entity.Id, entity);
                }
            }

            return items.Count;
        }

        /// <summary>
        /// Mirrors the non-scale entity query path for root-entity queries. Its direct request goes
        /// through the overload of ExecuteQueryAsync that sends immediately, with no queuing or
        /// coalescing.
        /// </summary>
        public virtual async Task<List<T>> GetEntitiesAsync<T>(IRootEntitiesQuery query, CancellationToken? token = default(CancellationToken?))
            where T : class, IEntity
        {
            if (Transaction.CurrentTransaction == null)
            {
                IRestResponse response = await ExecuteQueryAsync(query, token).ConfigureAwait(false);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    Dictionary<Guid, T> lstResult = new Dictionary<Guid, T>();

                    BuildQueryResult<T>(response, ref lstResult);

                    return lstResult.Values.ToList();
                }
                else
                {
                    throw new RestResponseException(response);
                }
            }
            else
            {
                Func<IRestResponse, Task<List<T>>> responseHandler = (response) =>
                {
                    if (response.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        Dictionary<Guid, T> lstResult = new Dictionary<Guid, T>();

                        BuildQueryResult<T>(response, ref lstResult);

                        return Task.FromResult(lstResult.Values.ToList());

                    }
                    return null;
                };

                StringBuilder sb = new StringBuilder();
                ((EntityQuery)query).BuildQuery(ref sb);

                Transaction.CurrentTransaction.AddTransactionOperation<List<T>>(sb.ToString(), RestConnection.HttpMethod.GET, null, responseHandler);
                return null;
            }
        }

        /// <summary>
        /// A new T is created first to read CanGet and BaseUri. When CanGet is true, it requests
        /// BaseUri?Fields=..., defaulting to "*", and throws on a non-OK status. Otherwise the
        /// object is loaded from an empty JSON object and no request is made.
        /// </summary>
        public virtual async Task<T> GetAsync<T>(params string[] fields)
            where T : IRestObject, new()
        {
            T ro = new T();

            if (ro.CanGet)
            {
                FieldList ffl;
                if (fields.Length == 0)
                {
                    ffl = new FieldList("*");
                }
                else
                {
                    ffl = new FieldList(fields);
                }

                var response = await _rest.ExecuteRequestAsync(ro.BaseUri + "?Fields=" + ffl.ToString(), RestConnection.HttpMethod.GET, null).ConfigureAwait(false);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    JObject jo = JObject.Parse(response.Body);
                    ro.Load(this, jo);
                    return ro;
                }
                else
                {
                    throw new RestResponseException(response);
                }
            }
            else
            {
                ro.Load(this, new JObject());
                return ro;
            }
        }

        /// <summary>
        /// The null is cast to Action&lt;HttpRequestMessage&gt; so that the HttpClient-based
        /// overload is chosen; an uncast null would be ambiguous between the two delegate
        /// overloads.
        /// </summary>
        public virtual Task<T> QueryAsync<T>(BaseReport query, CancellationToken? token = default(CancellationToken?))
            where T : ReportResult, new()
        {
            return QueryAsync<T>(query, (System.Action<HttpRequestMessage>)null, token);
        }

        /// <summary>
        /// In streamed mode, each partial JSON object becomes a report result pushed through
        /// query.FireSubResult. Results are kept only when NeedSendActivityReport asked for them,
        /// and an OK response returns null because the data was delivered through the sub-result
        /// callbacks. In non-streamed mode, the whole body is parsed into one result. Any non-OK
        /// status falls through to the throw at the end.
        /// </summary>
        public virtual async Task<T> QueryAsync<T>(BaseReport query, System.Action<HttpWebRequest> modifyRequest, CancellationToken? token = default(CancellationToken?))
            where T : ReportResult, new()
        {
            StringBuilder sb = new StringBuilder();
            query.BuildQuery(ref sb);

            bool sendActivityReport = NeedSendActivityReport(query);
            IRestResponse response;

            if (query.EnableStreamedResponse)
            {
                var results = new List<ReportResult>();

                response = await _rest
                                .GetStreamedJsonAsync(sb.ToString(), RestConnection.HttpMethod.GET, null, (HttpWebRequest request) =>
                                {
                                    modifyRequest?.Invoke(request);
                                    // The stream header is added after the caller's modifier has
                                    // run on the request.
                                    request.Headers.Add("EnableStreamResponse", "true");
                                }, subResult =>
                                {
                                    var reportResult = CreateAndLoadReportResult<T>(subResult);
                                    query.FireSubResult(reportResult);

                                    if (sendActivityReport)
                                    {
                                        results.Add(reportResult);
                                    }
                                    return Task.CompletedTask;
                                }).ConfigureAwait(false);

                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    // HandleActivityReportAsync runs on every OK streamed response. Its list is
                    // empty when activity reporting is off.
                    await HandleActivityReportAsync(query, results).ConfigureAwait(false);
                    return null;
                }
            }
            else
            {
                // This overload works on HttpWebRequest through ExecuteRequestAsync. The
                // HttpRequestMessage overload below uses ExecuteHttpRequestAsync, and apart from
                // that the two overloads are the same.
                response = await _rest.ExecuteRequestAsync(sb.ToString(), RestConnection.HttpMethod.GET, null, modifyRequest, token).ConfigureAwait(false);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    var result = CreateAndLoadReportResult<T>(JObject.Parse(response.Body));

                    if (sendActivityReport)
                    {
                        await HandleActivityReportAsync(query, new List<ReportResult>() { result }).ConfigureAwait(false);
                    }
                    return result;
                }
            }

            throw new RestResponseException(response);
        }

        /// <summary>
        /// Identical in flow to the overload above, but its request modifier receives an
        /// HttpRequestMessage.
        /// </summary>
        public virtual async Task<T> QueryAsync<T>(BaseReport query, System.Action<HttpRequestMessage> modifyRequest, CancellationToken? token = default(CancellationToken?))
            where T : ReportResult, new()
        {
            StringBuilder sb = new StringBuilder();
            query.BuildQuery(ref sb);

            bool sendActivityReport = NeedSendActivityReport(query);
            IRestResponse response;

            if (query.EnableStreamedResponse)
            {
                var results = new List<ReportResult>();

                response = await _rest
                 .GetStreamedJsonAsync(sb.ToString(), RestConnection.HttpMethod.GET, null, (HttpRequestMessage request) =>
                 {
                     modifyRequest?.Invoke(request);
                     request.Headers.Add("EnableStreamResponse", "true");
                 }, subResult =>
                 {
                     var reportResult = CreateAndLoadReportResult<T>(subResult);
                     query.FireSubResult(reportResult);

                     if (sendActivityReport)
                     {
                         results.Add(reportResult);
                     }
                     return Task.CompletedTask;
                 }).ConfigureAwait(false);

                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    await HandleActivityReportAsync(query, results).ConfigureAwait(false);
                    return null;
                }
            }
            else
            {
                response = await _rest.ExecuteHttpRequestAsync(sb.ToString(), RestConnection.HttpMethod.GET, null, modifyRequest, token).ConfigureAwait(false);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    var result = CreateAndLoadReportResult<T>(JObject.Parse(response.Body));

                    if (sendActivityReport)
                    {
                        await HandleActivityReportAsync(query, new List<ReportResult>() { result }).ConfigureAwait(false);
                    }
                    
                    return result;
                }
            }
            
            throw new RestResponseException(response);
        }

        /// <summary>
        /// Builds an empty local model, creates it through the batch path, and then re-reads it by
        /// id, which requests all fields. ids.First() throws InvalidOperationException when no id
        /// came back, for example when the model produced no create body.
        /// </summary>
        public virtual async Task<T> CreateAsync<T>()
            where T : class, IEntity
        {
            T entity = CreateEntityModel<T>();
            List<T> entities = new List<T>() { entity };
            var ids = await CreateAsync(entities).ConfigureAwait(false);
            Guid id = ids.First();

            return await GetEntityAsync<T>(id).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns Guid.Empty when the batch produced no id.
        /// </summary>
        public virtual async Task<Guid> CreateAsync(IEntity entity)
        {
            List<IEntity> entities = new List<IEntity>() { entity };
            var result = await CreateAsync(entities).ConfigureAwait(false);
            return result.FirstOrDefault();
        }

        /// <summary>
        /// Runs three transactions in order. First, it POSTs v2/Entities for each entity that has a
        /// create body, passing the entity as context. Second, it reads each Id from the results
        /// and GETs each new entity with the same context, so the caller's objects are loaded in
        /// place with server state. Third, it runs every entity's pending operations and clears the
        /// dirty flags. The ids follow the order of the transaction results, and a failure in a
        /// later stage throws after the first stage has already created the entities.
        /// </summary>
        public virtual async Task<List<Guid>> CreateAsync(IEnumerable<IEntity> entities)
        {
            IRestTransaction transaction = _rest.CreateTransaction();
            foreach (IEntity entity in entities)
            {
                JObject body = entity.GetCreateBody();
                if (body != null)
                    transaction.AddTransactionOperation("v2/Entities", RestConnection.HttpMethod.POST, body, entity);
            }

            IRestTransactionResponse result = await transaction.ExecuteTransactionAsync().ConfigureAwait(false);
            if (result.StatusCode == System.Net.HttpStatusCode.OK)
            {
                // Load Ids
                transaction = _rest.CreateTransaction();
                List<Guid> ids = new List<Guid>();
                foreach (ITransactionResult trans in result.TransactionResult)
                {
                    JObject obj = JObject.Parse(trans.Result);
                    Guid id = obj.SelectGuidToken("Id").Value;
                    ids.Add(id);
                    // Context carries the original entity object from the POST, so the follow-up
                    // GET result is loaded into the same instance the caller passed in.
                    IEntity restEntity = trans.Context as IEntity;
                    transaction.AddTransactionOperation($"v2/Entities/{id}", RestConnection.HttpMethod.GET, null, restEntity);
                }

                result = await transaction.ExecuteTransactionAsync().ConfigureAwait(false);
                if (result.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    /*
                     * Load entities
                     */ 
                    foreach (ITransactionResult trans in result.TransactionResult)
                    {
                        JObject obj = null;
                        try
                        {
                            obj = JObject.Parse(trans.Result);
                        }
                        catch (Exception e)
                        {
                            string msg = e.ToString();
                        }
                        IEntity restEntity = trans.Context as IEntity;
                        restEntity.Load(this, obj);
                        obj = null;
                    }

                    /*
                     * Add pending operations
                     */

                    transaction = _rest.CreateTransaction();
                    // Pending operations are added for every entity passed in, including any
                    // skipped by the POST because its create body was null.
                    foreach (IEntity entity in entities)
                    {
                        entity.AddPendingOperation(transaction);
                    }

                    result = await transaction.ExecuteTransactionAsync().ConfigureAwait(false);
                    if (result.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        ResetDirty(entities);
                        return ids;
                    }
                    else
                    {
                        throw new RestResponseException(result);
                    }
                }
                else
                {
                    throw new RestResponseException(result);
                }
            }
            else
            {
                throw new RestResponseException(result);
            }
        }

        public virtual Task<IRestResponse> UpdateAsync(IEntity entity)
        {
            List<IRestObject> entities = new List<IRestObject>() { entity };
            return UpdateAsync(entities);
        }

        public virtual Task<IRestResponse> UpdateAsync(IRestObject obj)
        {
            List<IRestObject> entities = new List<IRestObject>() { obj };
            return UpdateAsync(entities);
        }

        public virtual Task<IRestResponse> UpdateAsync(IEnumerable<IEntity> entities)
        {
            List<IRestObject> lstEntities = new List<IRestObject>(entities);
            return UpdateAsync(lstEntities);
        }

        /// <summary>
        /// Outside a transaction, one batch is sent. Each object contributes a PUT to its BaseUri
        /// when it has an update body, plus its own pending operations, and dirty flags are cleared
        /// only on OK. Inside a transaction, a PUT is always queued, with an empty JSON object when
        /// there is no body. Pending operations go to the ambient RestTransaction, and a synthetic
        /// 200 is returned immediately.
        /// </summary>
        public virtual async Task<IRestResponse> UpdateAsync(IEnumerable<IRestObject> entities)
        {
            if (Transaction.CurrentTransaction == null)
            {
                IRestTransaction transaction = _rest.CreateTransaction();
                foreach (IRestObject entity in entities)
                {
                    JObject body = entity.GetUpdateBody();
                    if (body != null)
                        transaction.AddTransactionOperation(entity.BaseUri, RestConnection.HttpMethod.PUT, body, null);

                    entity.AddPendingOperation(transaction);
                }

                var task = await transaction.ExecuteTransactionAsync().ConfigureAwait(false);
                if (task.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    ResetDirty(entities);
                    return task;
                }
                else
                {
                    throw new RestResponseException(task);
                }
            }
            else
            {
                foreach (IRestObject entity in entities)
                {
                    // Since C# 5 each foreach iteration has its own variable, so every handler
                    // clears the dirty flag of its own entity once the transaction response
                    // arrives.
                    Func<IRestResponse, Task<IRestResponse>> responseHandler = (response) =>
                    {
                        entity.IsDirty = false;

                        return Task<IRestResponse>.FromResult(response);
                    };

                    JObject body = entity.GetUpdateBody() ?? new JObject();
                    Transaction.CurrentTransaction.AddTransactionOperation<IRestResponse>(entity.BaseUri, RestConnection.HttpMethod.PUT, body, responseHandler);
                    entity.AddPendingOperation(Transaction.CurrentTransaction.RestTransaction);
                }

                return new RestResponse(System.Net.HttpStatusCode.OK, false, null);
            }
        }

        public virtual Task<IRestResponse> DeleteAsync(Guid id)
        {
            List<Guid> ids = new List<Guid>() { id };
            return DeleteAsync(ids);
        }

        public virtual Task<IRestResponse> DeleteAsync(IEnumerable<IEntity> entities)
        {
            return DeleteAsync(entities.Select(x => x.Id));
        }
        /// <summary>
        /// Outside a transaction, sends DELETE v2/Entities/{id} for every id in one batch and
        /// throws on a non-OK status. Inside a transaction, it queues each delete with a
        /// pass-through handler and returns a synthetic 200 without contacting the server.
        /// </summary>
        public virtual async Task<IRestResponse> DeleteAsync(IEnumerable<Guid> ids)
        {
            if (Transaction.CurrentTransaction == null)
            {
                IRestTransaction transaction = _rest.CreateTransaction();
                foreach (var id in ids)
                {
                    transaction.AddTransactionOperation($"v2/Entities/{id}", RestConnection.HttpMethod.DELETE, null, null);
                }

                var task = await transaction.ExecuteTransactionAsync().ConfigureAwait(false);
                if (task.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    return task;
                }
                else
                {
                    throw new RestResponseException(task);
                }
            }
            else
            {
                foreach (var id in ids)
                {
                    Func<IRestResponse, Task<IRestResponse>> responseHandler = (response) =>
                    {
                        return Task<IRestResponse>.FromResult(response);
                    };
                    Transaction.CurrentTransaction.AddTransactionOperation<IRestResponse>($"v2/Entities/{id}", RestConnection.HttpMethod.DELETE, null, responseHandler);
                }

                return new RestResponse(System.Net.HttpStatusCode.OK, false, null);
            }
        }
        #endregion

        #region Misc
        /// <summary>
        /// Asks for a token with no privilege list, a duration of -1 (which means the parameter is
        /// omitted), and no device cookie.
        /// </summary>
        public virtual Task<UserTokenData> GetUserToken(string authentificationHeader, string applicationType)
        {
            return GetUserToken(authentificationHeader, applicationType, null, -1, null);
        }

        /// <summary>
        /// Uses a fresh connection to the same server URL, with the supplied header and
        /// impersonation off, so the main connection's state is untouched. For example,
        /// applicationType X, privileges a and b, and duration 3600000 give
        /// v2/Tokens/webtoken?ApplicationType=X&amp;Privileges=a,b&amp;Duration=3600000. It reads
        /// _rest.RestServerUrl, so a logon is needed.
        /// </summary>
        public virtual async Task<UserTokenData> GetUserToken(string authentificationHeader, string applicationType, List<Guid> privs, double duration, string deviceCookie = null)
        {
            RestConnection restConnection = BuildRestConnection(_rest.RestServerUrl, null, null, authentificationHeader, deviceCookie);
            restConnection.AllowImpersonate = false;
            restConnection.AppName = DebugAppName;

            string request = $"v2/Tokens/webtoken?ApplicationType={applicationType}";

            if (privs != null && privs.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("&Privileges=");
                // first stays false until the first guid has been written, so only the following
                // guids get a leading comma.
                bool first = false;
                foreach (var priv in privs)
                {
                    if (!first)
                    {
                        sb.Append($"{priv}");
                    }
                    else
                    {
                        sb.Append($",{priv}");
                    }
                    first = true;
                }

                request += sb.ToString();
            }

            if (duration != -1)
                request += $"&Duration={duration}";

            IRestResponse response = await restConnection.ExecuteRequestAsync(request, RestConnection.HttpMethod.GET, null).ConfigureAwait(false);
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                UserTokenData ud = new UserTokenData();
                JObject jobj = response.Get();
                ud.Token = jobj.SelectStringToken("Token");
                ud.ValidUntil = jobj.SelectDateTimeToken("ValidUntil").Value;
                ud.MillisecondsValid = jobj.SelectLongToken("MillisecondsValid").Value;
                ud.DeviceCookie = jobj.SelectStringToken("DeviceCookie");
                return ud;
            }

            throw new RestResponseException(response);
        }


        /// <summary>
        /// Same flow as GetUserToken, but against the systemtoken endpoint, with no privilege list
        /// and no device cookie in either the request or the result.
        /// </summary>
        public virtual async Task<UserTokenData> GetUserSystemToken(string authentificationHeader, string applicationType, double duration)
        {
            RestConnection restConnection = BuildRestConnection(_rest.RestServerUrl, null, null, authentificationHeader, null);
            restConnection.AllowImpersonate = false;
            restConnection.AppName = DebugAppName;

            string request = $"v2/Tokens/systemtoken?ApplicationType={applicationType}";

            if (duration != -1)
                request += $"&Duration={duration}";

            IRestResponse response = await restConnection.ExecuteRequestAsync(request, RestConnection.HttpMethod.GET, null).ConfigureAwait(false);
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                UserTokenData ud = new UserTokenData();
                JObject jobj = response.Get();
                ud.Token = jobj.SelectStringToken("Token");
                ud.ValidUntil = jobj.SelectDateTimeToken("ValidUntil").Value;
                ud.MillisecondsValid = jobj.SelectLongToken("MillisecondsValid").Value;
                return ud;
            }

            throw new RestResponseException(response);
        }

        /// <summary>
        /// With an override header, the token is described through a temporary connection.
        /// Otherwise the main connection's own token is described.
        /// </summary>
        public async Task<TokenIdentityClaims> GetTokenIdentityClaimsAsync(string authorizationHeaderOverride = null)
        {
            RestConnection tempRestConnection = authorizationHeaderOverride == null ? null : BuildRestConnection(_rest.RestServerUrl, null, null, authorizationHeaderOverride);
            IRestResponse response = await (tempRestConnection ?? _rest)
                .ExecuteRequestAsync("v2/Tokens/describewebtoken", RestConnection.HttpMethod.GET, null)
                .ConfigureAwait(false);
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                tempRestConnection?.Dispose();
                return new TokenIdentityClaims(response);
            }

            throw new RestResponseException(response);
        }
        #endregion

        /// <summary>
        /// Makes no server call. The model is loaded from a JSON object holding only Id, so it has
        /// an identity but no other field values.
        /// </summary>
        public T CreateLocalEntity<T>(Guid id)
            where T : class, IEntity
        {
            T entity = CreateEntityModel<T>();

            var obj = new JObject();
            obj.Add("Id", id);
            entity.Load(this, obj);
            return entity;
        }

        #region Entity Monitor
        /// <summary>
        /// These factories bind helper tasks to this client and forward their parameters unchanged.
        /// </summary>
        public virtual IEntityCacheTask BuildEntityMonitor(int debounce = 1000, int maxDebouce = 10000, FieldList downloadMask = null)
        {
            return new EntityCacheTask(this, debounce, maxDebouce, downloadMask);
        }

        public virtual EntityPrefetcherTask BuildPrefetcher(int debounce = 1000, int maxDebouce = 3000)
        {
            return new EntityPrefetcherTask(this, debounce, maxDebouce);
        }

        public virtual EntityExistTask BuildEntityExistTask(int lifeTime)
        {
            return new EntityExistTask(this, lifeTime);
        }
        #endregion

        #region Transaction
        /// <summary>
        /// The Transaction is bound to this client; ClearPendingQueries uses one to batch queued
        /// entity queries.
        /// </summary>
        public virtual Transaction CreateTransaction()
        {
            return new Transaction(this);
        }
        #endregion

        #region Misc

        /// <summary>
        /// The header is stored, normalized once if requested, so ConfigureRestConnection replays
        /// it with normalization off on every connection built later. It is also applied to the
        /// current connection when one exists.
        /// </summary>
        public void AddAdditionalHeader(string headerKey, string headerValue, bool normalized = true)
        {
            if (normalized)
            {
                headerValue = RestConnection.NormalizeValue(headerValue);
            }

            _additionalHeaders[headerKey] = headerValue;
            if (Rest != null)
            {
                Rest.AddAdditionalHeader(headerKey, headerValue, normalized);
            }
        }
        #endregion

        #region ServerAdmin
        /// <summary>
        /// The streamer kind follows StreamerType, and the streamer is built over the current
        /// connection, so a logon is needed first.
        /// </summary>
        public ServerAdminStreamerBase GetServerAdminStreamer()
        {
            ServerAdminStreamerBase ret;
            if (StreamerType == RestConnection.StreamerType.SignalR)
            {
                ret = new ServerAdminSignalRStreamer(Rest);
            }
            else
            {
                ret = new ServerAdminSSEStreamer(Rest);
            }
            return ret;
        }
        #endregion

        #region HttpClient pooling
        /// <summary>
        /// The pool builds its clients with BuildHttpClient and is handed to connections in
        /// ConfigureRestConnection. It therefore affects connections built afterwards, not the
        /// current _rest. Disabling passes null to later connections.
        /// </summary>
        public void EnableGlobalHttpClientPool(bool enable, bool singletonHttpClient)
        {
            if (enable)
            {
                _httpClientPool = new HttpClientPool(singletonHttpClient, BuildHttpClient);
            }
            else
            {
                _httpClientPool = null;
            }
        }
        #endregion

        // Implementation
        protected Dictionary<string, string> _additionalHeaders = new Dictionary<string, string>();
        /// <summary>
        /// Filled during LogonAsync from GetAsync&lt;RestServiceInfo&gt;.
        /// </summary>
        protected RestServiceInfo _restServiceInfo = null;
        protected HttpClientPool _httpClientPool = null;

        /// <summary>
        /// Written by FireLogonStateChangedAsync, which Rest_StreamerStateChanged drives from
        /// streamer state changes.
        /// </summary>
        public LogonState CurrentLogonState { get; set; } = LogonState.LoggedOff;
        /// <summary>
        /// Read when connections are created and by GetServerAdminStreamer, so a change affects
        /// only connections built afterwards.
        /// </summary>
        public RestConnection.StreamerType StreamerType { get; set; } = RestConnection.StreamerType.SignalR;

        /// <summary>
        /// How long before expiry the renewal timer fires; StartValidityProcess shows the fallbacks
        /// used for short tokens.
        /// </summary>
        public TimeSpan RenewTokenDelayBeforeEnd { get; set; } = TimeSpan.FromMinutes(15);
        /// <summary>
        /// Zero maps to a duration of -1 in RenewTokenAsync, which leaves out the Duration
        /// parameter so the server picks the lifetime.
        /// </summary>
        public TimeSpan TokenValidity { get; set; } = TimeSpan.Zero;
        public string TokenApplicationType { get; set; } = "IntegrationService";
        /// <summary>
        /// When true, the renewal timer drops the connection instead of renewing the token.
        /// </summary>
        protected bool DisconnectOnTokenRenewal { get; set; } = false;
        /// <summary>
        /// When false, LogonAsync stops after loading service info and does not start the streamer.
        /// </summary>
        public bool ConnectStreamer { get; set; } = true;
        /// <summary>
        /// Copied onto each new connection's streamer in ConfigureRestConnection.
        /// </summary>
        public bool SupportDifferentialFilters { get; set; } = true;

        /// <summary>
        /// Filled by Rest_EntityAdded only while EntitiesAdded has subscribers, and drained in one
        /// batch by FireEntitiesAdded.
        /// </summary>
        private ConcurrentQueue<EntityAddedArgs> _queueAdded = new ConcurrentQueue<EntityAddedArgs>();

        public event EventHandler<ValidateCertificateEventArgs> CertificateValidationRequested;

        public IRestConnection Rest => _rest;

        public IDiagnosticManager DiagnosticManager { get; private set; }

        public string DebugAppName { get; set; } = null;
        public FieldList DefaultFields { get; set; } = null;
        public bool AllowImpersonate { get; set; } = false;

        public IReadOnlySecurityCache SecurityCache
        {
            get { return _securityCache; }
        }

        /// <summary>
        /// ReloggedOn counts as logged on, so RenewTokenAsync keeps working after a streamer
        /// reconnect.
        /// </summary>
        public bool IsLoggedOn => CurrentLogonState == LogonState.LoggedOn || CurrentLogonState == LogonState.ReloggedOn;

        /// <summary>
        /// Both mappings return fresh copies on every access, so callers cannot change the internal
        /// registries, and each read allocates a new dictionary.
        /// </summary>
        protected IReadOnlyDictionary<string, Helpers.ObjectActivatorHelper.ObjectActivator<Action.ActionBase>> ActionTypeMapping => new Dictionary<string, Helpers.ObjectActivatorHelper.ObjectActivator<Action.ActionBase>>(_actionType);
        protected IReadOnlyDictionary<string, Helpers.ObjectActivatorHelper.ObjectActivator<Event.EventBase>> EventTypeMapping => new Dictionary<string, Helpers.ObjectActivatorHelper.ObjectActivator<Event.EventBase>>(_eventType);

        public event EventHandler<EntityInvalidatedArgs> EntityInvalidated;
        public event EventHandler<EntityRemovedArgs> EntityRemoved;
        public event EventHandler<EntityAddedArgs> EntityAdded;
        public event EventHandler<List<EntityAddedArgs>> EntitiesAdded;
        public event EventHandler<EventReceivedArgs> EventReceived;
        public event EventHandler<ActionReceivedArgs> ActionReceived;
        public event EventHandler<LogonStateChangedArgs> LogonStateChanged;
        public event EventHandler<RequestReceivedArgs> RequestReceived;
        public event EventHandler<QueryReceivedArgs> QueryReceived;

        public event EventHandler<UserTokenData> TokenApplied;
        public event EventHandler<EventArgs> LoggedOffRequest;
        public event EventHandler<Exception> TokenRenewFailed;

        public List<Guid> RequestedPrivileges { get; set; } = null;

        public Guid DirectoryGuid { get; private set; }
        public Version SecurityCenterVersion { get; protected set; }

        public Version RestVersion { get; private set; }

        /// <summary>
        /// Set on Connected and cleared by the first Disconnected after it, so LoggedOff fires once
        /// per connected period. A Disconnected with no prior Connected raises nothing.
        /// </summary>
        private bool _wasLoggedOn;

        #region Constructor/Destructor
        /// <summary>
        /// The timer starts disabled. Event, action and report-result registries are filled per
        /// instance, while the static entity maps are scanned only once for all instances. The
        /// debouncer is created last, batching entity-added notifications into FireEntitiesAdded.
        /// </summary>
        public SecurityCenterClient()
        {
            _timerTokenRenewal = new Timer(OnTimerRenewToken, null, Timeout.Infinite, Timeout.Infinite);
            RegisterEvents();
            ActionBase.RegisterActions(this);

            RegisterBackwardReportResult();

            DiagnosticManager = new DiagnosticManager(this);

            DefaultFields = new FieldList("id", "name", "entitytype");

            // The lock and the Count check let only the first constructed client scan the
            // assembly; later instances reuse the static maps.
            lock (EntityTypeDic)
            {
                if (EntityTypeDic.Count == 0)
                {
                    var assemblies = Assembly.GetAssembly(typeof(SecurityCenterClient));
                    foreach (var type in assemblies.ExportedTypes)
                    {
                        EntityTypeAttribute obj = type.GetCustomAttributes<EntityTypeAttribute>(false).FirstOrDefault();
                        if (obj != null)
                        {
                            // The activator comes from the type's first public constructor as
                            // returned by GetConstructors.
                            var activateCtor = type.GetConstructors().First().GetActivator<IEntity>();
                            try
                            {
                                // A type whose EntityType is empty is still registered by its
                                // interface and model type, but not by name, so CreateEntityModel
                                // cannot select it from a JSON EntityType.
                                if (!string.IsNullOrEmpty(obj.EntityType))
                                {
                                    EntityTypeDic.Add(obj.EntityType.ToLower(), activateCtor);
                                    s_knownEntityTypes.Add(obj.EntityType, obj.InterfaceType);
                                }

                                // A key that is already present makes Add throw. The empty catch
                                // then skips the rest of that type's registrations.
                                EntityInterfaceTypeDic.Add(obj.InterfaceType, activateCtor);
                                EntityInterfaceTypeDic.Add(obj.ModelType, activateCtor);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }
            _debouncerAdded = new Debouncer(false, () => FireEntitiesAdded(), 250, 2000);
        }

        /// <summary>
        /// Stops the timer, cancels any logon in progress, and disposes the debouncer and the
        /// security cache. Connection disposal is started without being awaited, so Dispose returns
        /// before the connection is closed.
        /// </summary>
        public virtual void Dispose()
        {
            if (_timerTokenRenewal != null)
            {
                _timerTokenRenewal.Dispose();
                _timerTokenRenewal = null;
            }

            DisposeLogonToken();

            _debouncerAdded?.Dispose();
            _debouncerAdded = null;

            _securityCache?.Dispose();
            _securityCache = null;

            DisposeRestConnectionAsync().FireAndForget();
        }

        /// <summary>
        /// Keys the entry by the direct base class name, so a version-specific subclass of a result
        /// type is found when QueryAsync is asked for that base type. Entries are appended in
        /// registration order, and CreateAndLoadReportResult takes the first one that matches.
        /// </summary>
        public virtual void RegisterBackwardReportResultType(BackwardReportResultAttribute resultAttributes, Type reportResultClass)
        {
            var activateCtor = reportResultClass.GetConstructors().First().GetActivator<ReportResult>();
            string baseTypeName = reportResultClass.BaseType.Name;

            if (_backwardReportResult.TryGetValue(baseTypeName, out var infos))
            {
                infos.Add(new ReportResultInfo() { Activator = activateCtor, Attribute = resultAttributes });
            }
            else
            {
                infos = new List<ReportResultInfo>();
                infos.Add(new ReportResultInfo() { Activator = activateCtor, Attribute = resultAttributes });
                _backwardReportResult.Add(baseTypeName, infos);
            }
        }

        /// <summary>
        /// The indexer overwrites, so the later registration of a name wins. Several names may
        /// share one event class.
        /// </summary>
        public virtual void RegisterEventType(string eventType, Type eventClass)
        {
            var activateCtor = eventClass.GetConstructors().First().GetActivator<EventBase>();
            _eventType[eventType] = activateCtor;
        }

        public virtual void RegisterActionType(string actionType, Type actionClass)
        {
            var activateCtor = actionClass.GetConstructors().First().GetActivator<ActionBase>();
            _actionType[actionType] = activateCtor;
        }

        /// <summary>
        /// Cancelling before disposing lets any await still linked to the token observe
        /// cancellation. The field is nulled even when Cancel or Dispose throws, and the error is
        /// only traced.
        /// </summary>
        private void DisposeLogonToken()
        {
            try
            {
                _logonToken?.Cancel();
                _logonToken?.Dispose();
            }
            catch (Exception ex)
            {
                DiagnosticManager?.TraceLocal("Information", DebugAppName, "Failed to dispose logon token", ex, true);
            }
            finally
            {
                _logonToken = null;
            }
        }

        /// <summary>
        /// Arms a one-shot timer. With 3600000 ms valid and the default 15-minute lead, it fires at
        /// 2700000 ms. With 600000 ms the lead is too long, so 540000 is used, one minute before
        /// the end. With 45000 ms both results are negative, so it fires after 30000.
        /// </summary>
        private void StartValidityProcess(int totalMsValid)
        {
            if (_timerTokenRenewal != null)
            {
                int newValidity = totalMsValid - (int)RenewTokenDelayBeforeEnd.TotalMilliseconds;
                if (newValidity > 0)
                {
                    _timerTokenRenewal.Change(newValidity, Timeout.Infinite);
                }
                else
                {
                    newValidity = totalMsValid - 60 * 1000;
                    if (newValidity > 0)
                    {
                        _timerTokenRenewal.Change(newValidity, Timeout.Infinite);
                    }
                    else
                    {
                        _timerTokenRenewal.Change(30000, Timeout.Infinite);
                    }
                }
            }
            else
            {
                Console.WriteLine("Client has been disposed");
            }
        }

        /// <summary>
        /// Does nothing when there is no connection or the client is not logged on. It requests a
        /// new token with the current authorization header and applies it. On failure it raises
        /// TokenRenewFailed, writes to the console, and rethrows.
        /// </summary>
        public async Task RenewTokenAsync(string deviceCookie = null)
        {
            if (Rest == null || !IsLoggedOn)
            {
                return;
            }

            try
            {
                double toKenDuration = TokenValidity == TimeSpan.Zero ? -1 : TokenValidity.TotalMilliseconds;
                UserTokenData undtoken = await GetUserToken(Rest.AuthorizationHeader, TokenApplicationType, RequestedPrivileges, toKenDuration, deviceCookie).ConfigureAwait(false);

                DiagnosticManager.TraceLocal("Information", DebugAppName, "Token renewed. New expiration: " + undtoken.ValidUntil.ToLocalTime().ToString("G"), string.Empty);

                await ApplyTokenAsync(undtoken).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                TokenRenewFailed?.Invoke(this, ex);
                Console.WriteLine($"Unable to renew login token, details: {ex}");
                throw;
            }
        }

        #endregion

        /// <summary>
        /// The model is picked from the JSON EntityType when that type is registered. Otherwise, or
        /// when the registered model is not a T, it is built from T itself. If a non-generic model
        /// exposes an EntityType that differs from the lowercased JSON type, null is returned, and
        /// BuildQueryResult then skips the item. With no config, an empty model of T is returned.
        /// </summary>
        public virtual T CreateEntityModel<T>(JObject config = null) where T : class, IEntity
        {
            IEntity ent = null;

            string type = null;
            if (config != null)
            {
                type = config.SelectStringToken("EntityType");
                if (type != null)
                {
                    type = type?.ToLower();
                    if (EntityTypeDic.ContainsKey(type))
                    {
                        var activateCtor = EntityTypeDic[type];
                        ent = activateCtor();
                    }
                }
            }

            if (ent == null || !(ent is T))
                ent = CreateEntityFromType<T>();

            if (config != null)
            {
                if (!string.IsNullOrEmpty(type))
                {
                    // The generic Entity model accepts any entity type, so it skips the type-match
                    // check.
                    if (!ent.GetType().Equals(typeof(global::Lantedor.Sdk.Rest.Client.Client.Model.Entity)))
                    {
                        if (ent.HasField("EntityType") && ent.EntityType.ToLower() != type)
                            return null;
                    }
                }

                ent.Load(this, config);
            }
            return ent as T;
        }

        /// <summary>
        /// Tries the interface and model map first. Otherwise it uses
        /// Activator.CreateInstance&lt;T&gt;, which throws for interfaces, abstract types and types
        /// without a parameterless constructor.
        /// </summary>
        private T CreateEntityFromType<T>() where T : class, IEntity
        {
            Helpers.ObjectActivatorHelper.ObjectActivator<IEntity> activator;
            if (EntityInterfaceTypeDic.TryGetValue(typeof(T), out activator))
            {
                return activator() as T;
            }
            else
            {
                T ent = Activator.CreateInstance<T>();
                if (ent != null)
                {
                    return ent;
                }
                else
                    throw new Exception("Unknown type " + typeof(T).Name);
            }
        }

        /// <summary>
        /// _rest is nulled before the await, so null checks elsewhere see the client as
        /// disconnected right away. Errors raised during teardown are swallowed. The security cache
        /// is cleared even when there was no connection.
        /// </summary>
        private async Task DisposeRestConnectionAsync()
        {
            _timerTokenRenewal?.Change(Timeout.Infinite, Timeout.Infinite);

            if (_rest != null)
            {
                var rest = _rest;
                _rest = null;

                try
                {
                    rest.UnauthorizedAccess -= Rest_UnauthorizedAccess;
                    rest.EventReceived -= Rest_EventReceived;
                    rest.EntityInvalidated -= Rest_EntityInvalidated;
                    rest.EntityAdded -= Rest_EntityAdded;
                    rest.EntityRemoved -= Rest_EntityRemoved;
                    rest.RequestReceived -= Rest_RequestReceived;
                    rest.QueryReceived -= Rest_QueryReceived;
                    await rest.DisposeAsync().ConfigureAwait(false);

                    if (rest != null)
                    {
                        // The state handler is removed only after DisposeAsync, so state changes
                        // raised during disposal still reach Rest_StreamerStateChanged.
                        rest.SignalRStateChanged -= Rest_StreamerStateChanged;
                    }
                }
                catch (Exception)
                {
                }
            }

            _securityCache?.Clear();
        }

        /// <summary>
        /// With no connection, it raises LoggedOffRequest, ignoring subscriber errors, and then
        /// throws a ConnectionClosed response exception. When no query is in flight, the request is
        /// sent directly. Otherwise it is queued and answered by the next flush in
        /// ClearPendingQueries.
        /// </summary>
        protected virtual Task<IRestResponse> ExecuteQueryAsync(IEntityQuery query, CancellationToken? token = default(CancellationToken?))
        {
            if (_rest == null)
            {
                try
                {
                    LoggedOffRequest?.Invoke(this, EventArgs.Empty);
                }
                catch (Exception)
                {
                }

                throw new RestResponseException(new RestResponse(System.Net.WebExceptionStatus.ConnectionClosed));
            }

            StringBuilder sb = new StringBuilder();
            ((EntityQuery)query).BuildQuery(ref sb);

            var queryString = sb.ToString();

            PendingQueries pending;

            Task<IRestResponse> ret;
            if (_querying)
            {
                pending = new PendingQueries(queryString);
                _concurrentQueue.Enqueue(pending);

                // Each queued query schedules its own flush 500 ms later. A flush that finds the
                // queue already drained sends nothing.
                Task.Delay(500).ContinueWith((x) =>
                {
                    ClearPendingQueries().FireAndForget();
                });
                ret = pending.Task.Task;
            }
            else
            {
                _querying = true;

                // The continuation clears _querying and starts flushing the queue without awaiting
                // it. If the request faulted, reading Result throws AggregateException, which
                // faults the returned task.
                ret = _rest.ExecuteRequestAsync(queryString, RestConnection.HttpMethod.GET, null, token).ContinueWith((x) =>
                {
                    _querying = false;
                    ClearPendingQueries().ConfigureAwait(false);

                    return x?.Result ?? new RestResponse(System.Net.WebExceptionStatus.UnknownError);
                });
            }

            return ret;
        }

        /// <summary>
        /// Root-entity queries skip the queuing and coalescing and always go straight to the
        /// connection.
        /// </summary>
        protected virtual Task<IRestResponse> ExecuteQueryAsync(IRootEntitiesQuery query, CancellationToken? token = default(CancellationToken?))
        {
            if (_rest == null)
            {
                try
                {
                    LoggedOffRequest?.Invoke(this, EventArgs.Empty);
                }
                catch (Exception)
                {
                }

                throw new RestResponseException(new RestResponse(System.Net.WebExceptionStatus.ConnectionClosed));
            }

            StringBuilder sb = new StringBuilder();
            ((RootEntitiesQuery)query).BuildQuery(ref sb);

            return _rest.ExecuteRequestAsync(sb.ToString(), RestConnection.HttpMethod.GET, null, token);
        }

        /// <summary>
        /// Drains the queue into one transaction keyed by query string, attaching duplicates as
        /// children. For example, a queue of A, B and A sends two GETs, and the second A receives
        /// the first A's response. If the batch throws, every queued entry is failed and the error
        /// is traced by the outer catch.
        /// </summary>
        private async Task ClearPendingQueries()
        {
            try
            {
                using (Transaction transaction = CreateTransaction())
                {
                    Dictionary<string, PendingQueries> queryPendings = new Dictionary<string, PendingQueries>();
                    while (_concurrentQueue.TryDequeue(out var pending))
                    {
                        if (queryPendings.ContainsKey(pending.Query))
                        {
                            queryPendings[pending.Query].Childs.Add(pending);
                        }
                        else
                        {
                            queryPendings.Add(pending.Query, pending);
                            transaction.AddTransactionOperation(
                               pending.Query,
                               RestConnection.HttpMethod.GET,
                               null,
                               (response) =>
                               {
                                   pending.Complete(response);
                                   return Task.FromResult(true);
                               });
                        }
                    }

                    if (transaction.RestTransaction.Count > 0)
                    {
                        try
                        {
                            await transaction.ExecuteAsync(null).ConfigureAwait(false);
                        }
                        catch (Exception e)
                        {
                            foreach (var item in queryPendings.Values)
                            {
                                item.FailWith(e);
                            }
                            throw;
                        }

                        // _querying is reset only after a non-empty batch succeeds; an empty flush
                        // leaves it as it was.
                        _querying = false;
                    }
                }
            }
            catch (Exception ex)
            {
                DiagnosticManager.SendTraceAsync("Error", "SecurityCenterClient", "ClearPendingQueries", ex, true).FireAndForget();
            }
        }

        /// <summary>
        /// Clears the dirty flag of every entity after a successful write.
        /// </summary>
        private void ResetDirty(List<IEntity> entities)
        {
            foreach (IEntity entity in entities)
            {
                entity.IsDirty = false;
            }
        }

        private void ResetDirty(IEnumerable<IRestObject> entities)
        {
            foreach (IRestObject entity in entities)
            {
                entity.IsDirty = false;
            }
        }

        /// <summary>
        /// _backwardReportResult is an instance field, so each client scans once. Only the first
        /// attribute on each type is used.
        /// </summary>
        private void RegisterBackwardReportResult()
        {
            lock (_backwardReportResult)
            {
                if (_backwardReportResult.Count == 0)
                {
                    var assembly = Assembly.GetAssembly(typeof(SecurityCenterClient));
                    foreach (var type in assembly.ExportedTypes)
                    {
                        var attributes = (BackwardReportResultAttribute[])type.GetCustomAttributes(typeof(BackwardReportResultAttribute), false);
                        if (attributes.Length > 0)
                        {
                            RegisterBackwardReportResultType(attributes[0], type);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Attribute-marked types are registered first. The explicit list below then adds or
        /// overwrites names, mapping many server event names onto a few shared event classes.
        /// </summary>
        private void RegisterEvents()
        {
            lock (_eventType)
            {
                if (_eventType.Count == 0)
                {
                    var assembly = Assembly.GetAssembly(typeof(SecurityCenterClient));
                    foreach (var type in assembly.ExportedTypes)
                    {
                        var attributes = (EventAttribute[])type.GetCustomAttributes(typeof(EventAttribute), false);
                        if (attributes.Length > 0)
                        {
                            RegisterEventType(attributes[0].EventType, type);
                        }
                    }
                }
            }

            // These names are registered after the scan, so they take priority over any attribute
            // mapping with the same name.
            RegisterEventType("MultiEvent", typeof(MultiEvent));
            RegisterEventType("AlarmAcknowledged", typeof(AlarmAcknowledgedEvent));
            RegisterEventType("AlarmForciblyAcked", typeof(AlarmAcknowledgedEvent));
            RegisterEventType("AlarmAcknowledgedAlternate", typeof(AlarmAcknowledgedEvent));
            RegisterEventType("CardholderAccessRefused", typeof(CardholderAccessEvent));
            RegisterEventType("CardholderAccessGranted", typeof(CardholderAccessEvent));
            RegisterEventType("CardHolderCredentialExpired", typeof(CardholderAccessEvent));
            RegisterEventType("CardHolderCredentialInactive", typeof(CardholderAccessEvent));
            RegisterEventType("CardHolderCredentialLost", typeof(CardholderAccessEvent));
            RegisterEventType("CardHolderCredentialStolen", typeof(CardholderAccessEvent));
            RegisterEventType("CardholderDoubleBadgeOff", typeof(CardholderAccessEvent));
            RegisterEventType("CardholderDoubleBadgeOn", typeof(CardholderAccessEvent));
            RegisterEventType("CardholderDuressPinEntered", typeof(CardholderAccessEvent));
            RegisterEventType("CardholderEntryAssumed", typeof(CardholderAccessEvent));
            RegisterEventType("CardholderEntryDetected", typeof(CardholderAccessEvent));
            RegisterEventType("CardholderNoEntryDetected", typeof(CardholderAccessEvent));
            RegisterEventType("CardholderInactive", typeof(CardholderAccessEvent));
            RegisterEventType("CredentialExpired", typeof(CredentialStatusEvent));
            RegisterEventType("CredentialLost", typeof(CredentialStatusEvent));
            RegisterEventType("CredentialInactive", typeof(CredentialStatusEvent));
            RegisterEventType("CredentialStolen", typeof(CredentialStatusEvent));
            RegisterEventType("CredentialUnassigned", typeof(CredentialStatusEvent));
            RegisterEventType("CredentialAccessDenied", typeof(CredentialStatusEvent));
            RegisterEventType("CardholderIdentityValidationSucceededManual", typeof(CardholderIdentityValidationEvent));
            RegisterEventType("CardholderIdentityValidationSucceededBiometric", typeof(CardholderIdentityValidationEvent));
            RegisterEventType("CardholderIdentityValidationFailedTimeout", typeof(CardholderIdentityValidationEvent));
            RegisterEventType("CardholderIdentityValidationFailedBiometricMissing", typeof(CardholderIdentityValidationEvent));
            RegisterEventType("CardholderIdentityValidationFailedBiometricMismatch", typeof(CardholderIdentityValidationEvent));
            RegisterEventType("CardholderIdentityValidationFailedManual", typeof(CardholderIdentityValidationEvent));
            RegisterEventType("CardholderAccessGrantConfirmationRequested", typeof(CardholderAccessGrantConfirmationRequestedEvent));
            RegisterEventType("IdentityValidationSucceededManual", typeof(IdentityValidationEvent));
            RegisterEventType("IdentityValidationSucceededBiometric", typeof(IdentityValidationEvent));
            RegisterEventType("IdentityValidationFailedTimeout", typeof(IdentityValidationEvent));
            RegisterEventType("IdentityValidationFailedBiometricMissing", typeof(IdentityValidationEvent));
            RegisterEventType("IdentityValidationFailedBiometricMismatch", typeof(IdentityValidationEvent));
            RegisterEventType("IdentityValidationFailedManual", typeof(IdentityValidationEvent));
            RegisterEventType("AccessGrantConfirmationRequested", typeof(AccessGrantConfirmationRequestedEvent));
            RegisterEventType("AccessExpiredCredential", typeof(AccessPointCredentialStatusEvent));
            RegisterEventType("AccessLostCredential", typeof(AccessPointCredentialStatusEvent));
            RegisterEventType("AccessInactiveCredential", typeof(AccessPointCredentialStatusEvent));
            RegisterEventType("AccessStolenCredential", typeof(AccessPointCredentialStatusEvent));
            RegisterEventType("AccessUnassignedCredential", typeof(AccessPointCredentialStatusEvent));
            RegisterEventType("AccessGranted", typeof(AccessEvent));
            RegisterEventType("DoorNoEntryDetected", typeof(AccessEvent));
            RegisterEventType("DoorEntryAssumed", typeof(AccessEvent));
            RegisterEventType("DoorEntryDetected", typeof(AccessEvent));
            RegisterEventType("ApplicationConnected", typeof(ApplicationEvent));
            RegisterEventType("ApplicationDisconnected", typeof(ApplicationEvent));
            RegisterEventType("UserLoggedOn", typeof(UserEvent));
            RegisterEventType("UserLoggedOff", typeof(UserEvent));
            RegisterEventType("UserLogonFailed", typeof(UserEvent));
        }

        #region Protected/Virtual Methods

        /// <summary>
        /// Every connection, including the temporary token and password connections, goes through
        /// this pipeline: the URL is normalized, then the virtual create and configure steps run,
        /// so overriding either one affects them all.
        /// </summary>
        protected RestConnection BuildRestConnection(string url, string username, string password, string authToken, string deviceCookie = null)
        {
            url = ValidateUrl(url);
            RestConnection restConnection = CreateRestConnection(url, username, password, authToken);
            ConfigureRestConnection(restConnection, deviceCookie);
            return restConnection;
        }

        /// <summary>
        /// A non-empty username selects the credentials constructor. Otherwise the token
        /// constructor is used, even when the token is null.
        /// </summary>
        protected virtual RestConnection CreateRestConnection(string url, string username, string password, string authToken)
        {
            if (!string.IsNullOrEmpty(username))
            {
                return new RestConnection(url, username, password, StreamerType);
            }
            else
            {
                return new RestConnection(url, authToken, StreamerType);
            }
        }

        /// <summary>
        /// Retry settings are copied from the current main connection when there is one. LogonAsync
        /// disposes the old connection first, so nothing is copied there, while temporary
        /// connections built during a session do inherit them.
        /// </summary>
        protected virtual void ConfigureRestConnection(RestConnection restConnection, string deviceCookie = null)
        {
            if (_rest != null)
            {
                restConnection.RetryCount = _rest.RetryCount;
                restConnection.RetryDelay = _rest.RetryDelay;
            }

            foreach (var header in _additionalHeaders)
            {
                restConnection.AddAdditionalHeader(header.Key, header.Value, false);
            }

            // Every connection shares the same certificate decision, routed through
            // CertificateValidationRequested.
            restConnection.CertificateValidationCallback = OnRestConnectionCertificateValidationRequested;
            restConnection.Streamer.SupportDifferentialFilters = SupportDifferentialFilters;
            restConnection.OverrideHttpClientPool(_httpClientPool);
        }

        protected virtual string ValidateUrl(string url)
        {
            string lowerUrl = url.ToLowerInvariant();
            if (!lowerUrl.StartsWith("http://") && !lowerUrl.StartsWith("https://"))
            {
                url = "https://" + lowerUrl;
            }
            return url;
        }

        /// <summary>
        /// Stores the new state before raising LogonStateChanged, so subscribers reading
        /// CurrentLogonState or IsLoggedOn see it. LoggedOff also stops token renewal.
        /// </summary>
        protected virtual Task FireLogonStateChangedAsync(LogonStateChangedArgs args)
        {
            DiagnosticManager.TraceLocal("Information", DebugAppName, $"Logon State changed to {args.State}", string.Empty);

            CurrentLogonState = args.State;
            if (CurrentLogonState == LogonState.LoggedOff)
            {
                _timerTokenRenewal?.Change(Timeout.Infinite, Timeout.Infinite);
            }

            LogonStateChanged?.Invoke(this, args);
            return Task.CompletedTask;
        }

        protected virtual Task DropConnectionAsync()
        {
            return DisposeRestConnectionAsync();
        }

        /// <summary>
        /// Asks the connection to schedule a reconnect and drops the connection when it declines,
        /// returning whether a reconnect is pending.
        /// </summary>
        protected virtual async Task<bool> ScheduleReconnectionAsync()
        {
            bool reconnecting = await Rest.ScheduleReconnectionAsync().ConfigureAwait(false);
            if (!reconnecting)
            {
                await DropConnectionAsync().ConfigureAwait(false);
            }
            return reconnecting;
        }

        /// <summary>
        /// Subclasses return true to collect report results for HandleActivityReportAsync. When it
        /// is false, streamed results are not kept.
        /// </summary>
        protected virtual bool NeedSendActivityReport(BaseReport query)
        {
            return false;
        }

        /// <summary>
        /// Called after successful report queries with the collected results. In streamed mode it
        /// is called even when the list is empty.
        /// </summary>
        protected virtual Task HandleActivityReportAsync(BaseReport query, List<ReportResult> results)
        {
            return Task.CompletedTask;
        }

        protected virtual void OnUnauthorizedAccess()
        {
        }

        /// <summary>
        /// Lets subclasses register extra connections with the diagnostic manager.
        /// </summary>
        protected void RegisterStandAloneConnection(RestConnection newConnection)
        {
            ((DiagnosticManager)DiagnosticManager).RegisterStandAloneConnection(newConnection);
        }

        /// <summary>
        /// Picks the first registered subclass whose range satisfies Min &lt;=
        /// SecurityCenterVersion &lt; Max. For example, an entry with Min 5.8 and Max 5.10 is used
        /// against server 5.9 but not 5.10. When nothing matches, a plain T is loaded instead.
        /// </summary>
        protected virtual T CreateAndLoadReportResult<T>(JObject response)
            where T : ReportResult, new()
        {
            T obj = null;
            lock (_backwardReportResult)
            {
                if (_backwardReportResult.TryGetValue(typeof(T).Name, out var value))
                {
                    foreach (var item in value)
                    {
                        if (SecurityCenterVersion >= item.Attribute.Min && SecurityCenterVersion < item.Attribute.Max)
                        {
                            obj = item.Activator() as T;
                            break;
                        }
                    }
                }
            }

            // Create default
            obj = obj ?? new T();

            // Load
            obj.Load(response);
            return obj;
        }

        /// <summary>
        /// Decompresses gzip and deflate automatically. The infinite timeout means the HttpClient
        /// never ends a request on its own, leaving that to cancellation tokens.
        /// </summary>
        protected virtual HttpClient BuildHttpClient()
        {
            var handler = new HttpClientHandler()
            {
                AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate,
            };
            handler.ServerCertificateCustomValidationCallback = OnServerCertificateValidationCallback;

            return new HttpClient(handler)
            {
                Timeout = System.Threading.Timeout.InfiniteTimeSpan,
            };
        }

        /// <summary>
        /// A null certificate or any exception rejects the connection. With no subscribers, only a
        /// chain without SSL policy errors is accepted. Otherwise the certificate is wrapped as an
        /// X509Certificate2 and the subscribers decide, given the request URL when the sender is an
        /// HttpRequestMessage.
        /// </summary>
        protected virtual bool OnServerCertificateValidationCallback(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            bool ret = false;
            try
            {
                var serverUrl = "";

                var requestMessage = sender as HttpRequestMessage;
                if (requestMessage != null)
                {
                    serverUrl = requestMessage.RequestUri.AbsoluteUri;
                }

                if (certificate != null)
                {
                    if (CertificateValidationRequested == null)
                    {
                        ret = sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
                    }
                    else
                    {
                        var x509Certificate = (certificate as System.Security.Cryptography.X509Certificates.X509Certificate2) ??
                                  new System.Security.Cryptography.X509Certificates.X509Certificate2(certificate);

                        ret = OnRestConnectionCertificateValidationRequested(serverUrl, new CertificateValidationData(x509Certificate, chain, sslPolicyErrors));
                    }
                }
            }
            catch (Exception)
            {
                ret = false;
            }

            return ret;
        }


        /// <summary>
        /// The new header is set first, so the hooks and TokenApplied subscribers already see the
        /// new token. MillisecondsValid is cast to int, so only periods up to int.MaxValue
        /// milliseconds, about 24.8 days, keep their value. Nothing happens when there is no
        /// connection.
        /// </summary>
        protected async Task ApplyTokenAsync(UserTokenData token)
        {
            if (Rest != null)
            {
                Rest.AuthorizationHeader = token.GetAuthentificationHeader();
                StartValidityProcess((int)token.MillisecondsValid);

                await AfterTokenAppliedAsync().ConfigureAwait(false);

                await SaveDeviceCookieAsync(token).ConfigureAwait(false);

                TokenApplied?.Invoke(this, token);
            }
        }

        /// <summary>
        /// Hook for subclasses to persist the device cookie returned with a token.
        /// </summary>
        protected virtual Task SaveDeviceCookieAsync(UserTokenData token)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Hook that runs after a new token is applied and before the cookie is saved.
        /// </summary>
        protected virtual Task AfterTokenAppliedAsync()
        {
            return Task.CompletedTask;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// A timer callback, so it is async void. It disables the timer first, so the tick cannot
        /// repeat while renewal runs. On failure, StartValidityProcess(15000) computes two negative
        /// offsets, 15000-900000 and 15000-60000, and falls back to a retry after 30000 ms.
        /// </summary>
        private async void OnTimerRenewToken(object state)
        {
            _timerTokenRenewal.Change(Timeout.Infinite, Timeout.Infinite);

            if (DisconnectOnTokenRenewal)
            {
                DropConnectionAsync().FireAndForget();
            }
            else
            {
                try
                {
                    await RenewTokenAsync().ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    StartValidityProcess(15000);
                    await DiagnosticManager.SendTraceAsync("Error", DebugAppName, "Unable to renew token automatically", ex, true);
                }
            }
        }

        void Rest_UnauthorizedAccess(object sender, EventArgs e)
        {
            OnUnauthorizedAccess();
        }

        /// <summary>
        /// Returns an empty list when EventType is missing. A MultiEvent is unpacked into its inner
        /// events, each built by its own EventType, and the container itself is disposed instead of
        /// returned. Unregistered names become a plain EventBase.
        /// </summary>
        public List<EventBase> BuildEvents(JObject obj)
        {
            List<EventBase> lstEvents = new List<EventBase>();

            string type = obj.SelectStringToken("EventType");
            if (type != null)
            {
                EventBase restEvent;
                if (_eventType.ContainsKey(type))
                {
                    var activateCtor = _eventType[type];
                    restEvent = activateCtor();
                }
                else
                {
                    restEvent = new EventBase();
                }
                restEvent.LoadFields(obj);

                if (restEvent is Event.MultiEvent)
                {
                    MultiEvent multiEvent = restEvent as MultiEvent;
                    foreach (var ev in multiEvent.Events)
                    {
                        type = ev.SelectStringToken("EventType");
                        if (_eventType.ContainsKey(type))
                        {
                            var activateCtor = _eventType[type];
                            restEvent = activateCtor();
                        }
                        else
                        {
                            restEvent = new EventBase();
                        }
                        restEvent.LoadFields(ev.ToObject<JObject>());
                        lstEvents.Add(restEvent);
                    }
                    multiEvent.Dispose();
                }
                else
                {
                    lstEvents.Add(restEvent);
                }
            }

            return lstEvents;
        }

        /// <summary>
        /// Builds events only when EventReceived has subscribers. An ActionType in the same payload
        /// also produces an action for ActionReceived. Exceptions, including those from
        /// subscribers, are swallowed, so a throwing subscriber stops the remaining dispatch for
        /// that message.
        /// </summary>
        protected virtual void Rest_EventReceived(JObject obj)
        {
            try
            {
                if (EventReceived != null)
                {
                    List<EventBase> lstEvents = BuildEvents(obj);
                    foreach (var ev in lstEvents)
                    {
                        EventReceived(this, new EventReceivedArgs(ev));
                    }
                }

                if (ActionReceived != null)
                {
                    string type = obj.SelectStringToken("ActionType");
                    if (type != null)
                    {
                        ActionBase restAction;
                        if (_actionType.ContainsKey(type))
                        {
                            var activateCtor = _actionType[type];
                            restAction = activateCtor(obj);
                        }
                        else
                        {
                            restAction = new ActionBase(obj);
                        }

                        // The SourceEvent field holds a JSON string. It is parsed through
                        // BuildEvents, and only the first resulting event is attached.
                        if (restAction.HasField("SourceEvent"))
                        {
                            string eventStr = restAction.GetField("SourceEvent");
                            if (!string.IsNullOrEmpty(eventStr))
                            {
                                var events = BuildEvents(JObject.Parse(eventStr));
                                if (events.Count > 0) restAction.SourceEvent = events[0];
                            }
                        }

                        ActionReceived(this, new ActionReceivedArgs(restAction));
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Subscriber exceptions are swallowed so a faulty handler cannot break the connection's
        /// notification loop.
        /// </summary>
        private void Rest_EntityRemoved(Guid id, string entityType)
        {
            if (EntityRemoved != null)
            {
                try
                {
                    EntityRemoved(this, new EntityRemovedArgs(id, entityType));
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// The per-entity event fires at once. When batch subscribers exist, the same notification
        /// is also queued, and the debouncer later delivers the queue as one list.
        /// </summary>
        private void Rest_EntityAdded(Guid id, string entityType)
        {
            if (EntityAdded != null)
            {
                try
                {
                    EntityAdded(this, new EntityAddedArgs(id, entityType));
                }
                catch (Exception)
                {

                }
            }

            if (EntitiesAdded != null)
            {
                _queueAdded.Enqueue(new EntityAddedArgs(id, entityType));
                _debouncerAdded.Trigger();
            }
        }

        /// <summary>
        /// Drains everything queued so far into one list, so notifications that arrive during the
        /// debounce window are delivered together.
        /// </summary>
        private void FireEntitiesAdded()
        {
            if (EntitiesAdded != null)
            {
                try
                {
                    List<EntityAddedArgs> lst = new List<EntityAddedArgs>();
                    while (_queueAdded.TryDequeue(out EntityAddedArgs leaa))
                    {
                        lst.Add(leaa);
                    }

                    EntitiesAdded(this, lst);
                }
                catch (Exception)
                {

                }
            }
        }
        /// <summary>
        /// Passes the invalidation flags through unchanged, and swallows subscriber exceptions.
        /// </summary>
        private void Rest_EntityInvalidated(Guid id, string entityType, uint flags)
        {
            if (EntityInvalidated != null)
            {
                try
                {
                    EntityInvalidated(this, new EntityInvalidatedArgs(id, entityType, flags));
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Connected maps to ReloggedOn when the prior state was ReloggingOn, and to LoggedOn
        /// otherwise. Reconnecting maps to ReloggingOn. Disconnected maps to LoggedOff only after a
        /// Connected. It is async void, so exceptions are caught here.
        /// </summary>
        private async void Rest_StreamerStateChanged(StreamerBase.ConnectionState state)
        {
            try
            {
                // Default logon IEntityEventSource scenario:
                if (state == StreamerBase.ConnectionState.Connected)
                {
                    _wasLoggedOn = true; // default scenario for future signalr disconnect

                    if (CurrentLogonState == LogonState.ReloggingOn)
                    {
                        await FireLogonStateChangedAsync(new LogonStateChangedArgs(LogonState.ReloggedOn)).ConfigureAwait(false);
                    }
                    else
                    {
                        await FireLogonStateChangedAsync(new LogonStateChangedArgs(LogonState.LoggedOn)).ConfigureAwait(false);
                    }
                }
                else if (state == StreamerBase.ConnectionState.Reconnecting)
                {
                    await FireLogonStateChangedAsync(new LogonStateChangedArgs(LogonState.ReloggingOn)).ConfigureAwait(false);
                }
                else if (state == StreamerBase.ConnectionState.Disconnected)
                {
                    if (_wasLoggedOn)
                    {
                        _wasLoggedOn = false;   // default scenario reset
                        await FireLogonStateChangedAsync(new LogonStateChangedArgs(LogonState.LoggedOff)).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Forwards server requests together with their user and application ids, swallowing
        /// subscriber exceptions.
        /// </summary>
        private void Rest_RequestReceived(Guid requestId, JObject data, Guid user, Guid application)
        {
            if (RequestReceived != null)
            {
                try
                {
                    RequestReceived(this, new RequestReceivedArgs(requestId, data, user, application));
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Forwards raw query payloads, swallowing subscriber exceptions.
        /// </summary>
        private void Rest_QueryReceived(JObject obj)
        {
            if (QueryReceived != null)
            {
                try
                {
                    QueryReceived(this, new QueryReceivedArgs(obj));
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Subscribers decide through arg.IsValid. With no subscribers, only validation data
        /// without SSL policy errors is accepted.
        /// </summary>
        protected bool OnRestConnectionCertificateValidationRequested(string serverUrl, CertificateValidationData validationData)
        {
            if (CertificateValidationRequested != null)
            {
                var arg = new ValidateCertificateEventArgs(serverUrl, validationData);
                CertificateValidationRequested?.Invoke(this, arg);
                return arg.IsValid;
            }
            return validationData.Errors == System.Net.Security.SslPolicyErrors.None;
        }
        #endregion
    }
}
