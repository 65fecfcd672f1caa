/*
 * Queues REST operations as a JSON array and runs them together. Each added operation gets a
 * TransactionResult at the matching position in the shared m_response, and execution fills those
 * entries with per-operation status and result text. A single queued operation, when the
 * connection's OptimizeTransactions is set, is sent directly; otherwise the whole array is POSTed
 * to the transactions endpoint. Results are returned as a clone of m_response, but the clone
 * shares the same TransactionResult objects. After Dispose the queue is null, so executing yields
 * a 500 response.
 */
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Connection
{
    public class RestTransaction : IRestTransaction, IDisposable
    {
        protected JArray m_transaction;

        public int Count => m_transaction.Count;

        public JArray Operations => m_transaction;

        protected IRestConnection m_rest = null;
        protected RestTransactionResponse m_response = new RestTransactionResponse();

        public RestTransaction(IRestConnection conn)
        {
            m_rest = conn;
            m_transaction = new JArray();
        }

        public void Dispose()
        {
            m_transaction?.Clear();
            m_transaction = null;

            m_rest = null;

            m_response?.TransactionResult?.Clear();
            m_response = null;
        }

        /// <summary>
        /// Stores the URI as absolute (server URL, slash, uri) and returns the new count, which is
        /// also the operation's 1-based Index; the first call returns 1.
        /// </summary>
        public virtual int AddTransactionOperation(string uri, string verb, JContainer body, object context = null)
        {
            var jsonOp = new JObject();

            jsonOp.Add("Verb", verb);
            jsonOp.Add("Uri", m_rest.RestServerUrl + "/" + uri);

            //use to enable empty body in the transaction
            if (verb != null && body == null && verb.ToLower() != "get")
            {
                jsonOp.Add("Body", "{}");
            }
            else
            {
                jsonOp.Add("Body", body);
            }

            m_transaction.Add(jsonOp);

            var result = new TransactionResult();
            result.Index = m_transaction.Count;
            result.Context = context;
            result.Verb = verb;
            result.Uri = uri;

            // Keeps the result list aligned with m_transaction so position i in the server's reply
            // maps to operation i.
            m_response.TransactionResult.Add(result);

            return m_transaction.Count;
        }

        public virtual async Task<IRestTransactionResponse> ExecuteTransactionAsync(CancellationToken? token = default)
        {
            if (m_transaction == null)
            {
                return new RestTransactionResponse(HttpStatusCode.InternalServerError);
            }

            // An empty queue succeeds at once without contacting the server.
            if (m_transaction.Count == 0)
            {
                return new RestTransactionResponse(HttpStatusCode.OK);
            }

            if (m_transaction.Count == 1 && m_rest.OptimizeTransactions)
            {
                JObject zeSingleTransaction = m_transaction[0].Value<JObject>();
                var uri = zeSingleTransaction.SelectStringToken("Uri");
                // Removes the prefix added in AddTransactionOperation so ExecuteRequestAsync
                // receives the relative path again.
                uri = uri.Replace(m_rest.RestServerUrl + "/", "");
                var verb = zeSingleTransaction.SelectStringToken("Verb");
                var body = zeSingleTransaction.SelectStringToken("Body");

                IRestResponse response = await m_rest.ExecuteRequestAsync(uri, verb, body, token).ConfigureAwait(false);

                m_response.StatusCode = response.StatusCode;

                // Only the overall status maps 201 to 200; the per-operation entry below keeps the
                // original 201.
                if (m_response.StatusCode == HttpStatusCode.Created)
                {
                    m_response.StatusCode = HttpStatusCode.OK;
                }

                m_response.ContentLength = response.ContentLength;
                m_response.ContentType = response.ContentType;

                m_response.TransactionResult[0].StatusCode = response.StatusCode;
                m_response.TransactionResult[0].Result = response.Body;
            }
            else
            {
                // Operations are not cleared, so another call re-sends all of them and overwrites
                // the same result objects.
                IRestResponse response = await m_rest.ExecuteRequestAsync("v2/Entities/Transactions", "POST", m_transaction.ToString(), token).ConfigureAwait(false);

                m_response.ParseResponse(response);
            }

            return m_response.Clone();
        }

        public override string ToString()
        {
            return m_transaction.ToString();
        }
    }

    /// <summary>
    /// One entry per queued operation: Index is 1-based, Context is the caller's object passed back
    /// unchanged, and StatusCode and Result are filled at execution.
    /// </summary>
    public class TransactionResult : ITransactionResult
    {
        public int Index { get; set; }

        public object Context { get; set; }

        public string Verb { get; set; }

        public string Uri { get; set; }

        public HttpStatusCode StatusCode { get; set; }

        public string Result { get; set; }
    }

    public class RestTransactionResponse : RestResponse, IRestTransactionResponse
    {
        public RestTransactionResponse(HttpStatusCode code) : base()
        {
            StatusCode = code;
            TransactionResult = new System.Collections.Generic.List<ITransactionResult>();
        }

        public RestTransactionResponse() : base()
        {
            TransactionResult = new System.Collections.Generic.List<ITransactionResult>();
        }

        #region ITransactionResponse

        public System.Collections.Generic.List<ITransactionResult> TransactionResult { get; private set; }

        /// <summary>
        /// Copies the response fields into a new list, but the TransactionResult entries themselves
        /// are shared; ImageBuffer is not copied.
        /// </summary>
        public RestTransactionResponse Clone()
        {
            var response = new RestTransactionResponse()
            {
                Body = Body,
                Cancelled = Cancelled,
                ContentLength = ContentLength,
                ContentType = ContentType,
                Headers = Headers,
                LogonResult = LogonResult,
                PasswordConstraints = PasswordConstraints,
                StatusCode = StatusCode,
                WebExceptionStatus = WebExceptionStatus
            };

            response.TransactionResult.AddRange(TransactionResult.ToList());

            return response;
        }

        public void ParseResponse(IRestResponse response)
        {
            StatusCode = response.StatusCode;
            ContentLength = response.ContentLength;
            ContentType = response.ContentType;

            // On 200 the body must be an array with one object per operation, written by position;
            // any other status keeps the raw body and leaves per-operation entries untouched.
            if (StatusCode == HttpStatusCode.OK)
            {
                JArray mainTransaction = JArray.Parse(response.Body);
                int index = 0;

                foreach (JToken item in mainTransaction)
                {
                    JObject operation = JObject.Parse(item.ToString());
                    TransactionResult[index].StatusCode = (HttpStatusCode)operation.SelectIntToken("StatusCode");
                    TransactionResult[index].Result = operation.SelectStringToken("Result");

                    index++;
                }
            }
            else
            {
                Body = response.Body;
            }
        }

        #endregion
    }
}
