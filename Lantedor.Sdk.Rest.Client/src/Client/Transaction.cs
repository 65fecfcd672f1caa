/*
 * Groups REST operations into one batch run by a RestTransaction and routes each reply back to the
 * code that queued it. AddTransactionOperation records a context holding a response handler and,
 * when a verb is given, registers that context with the batch. The next QueueAsync then either
 * attaches a callback to that context or, for an operation outside the batch, runs the handler at
 * once. ExecuteAsync sends the batch and feeds each result to its context. The instance is the
 * ambient CurrentTransaction from construction until disposal.
 */
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Connection;
using Newtonsoft.Json.Linq;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client
{
    public class Transaction : IDisposable
    {

        public RestTransaction RestTransaction { get; private set; }
        
        /// <summary>
        /// AsyncLocal keeps one current transaction per asynchronous flow: code that runs later in
        /// the same flow sees the value, while unrelated concurrent flows do not.
        /// </summary>
        private static AsyncLocal<Transaction> _currentTransaction = new AsyncLocal<Transaction>();

        public static Transaction CurrentTransaction
        {
            get { return _currentTransaction.Value; }
            set { _currentTransaction.Value = value; }
        }

        private ITransactionContext _lastContext = null;
        /// <summary>
        /// Becomes the current transaction at once, replacing any earlier one for this flow.
        /// </summary>
        public Transaction(ISecurityCenterClient client)
        {
            RestTransaction = new RestTransaction(client.Rest);
            CurrentTransaction = this;
        }

        /// <summary>
        /// Sets the ambient value to null, not back to any transaction that was current before this
        /// one.
        /// </summary>
        public void Dispose()
        {
            RestTransaction.Dispose();
            CurrentTransaction = null;
        }

        public class TransactionContext<T> : ITransactionContext
        {
            public Func<IRestResponse, Task<T>> ResponseHandler { get; set; }
            public Func<T, Task> Callback { get; set; }
            public string Uri { get; set; }
            public string Verb { get; set; }
            public JObject Body { get; set; }
            public bool Handled { get; set; }
            public bool TransactionRequired { get; set; }

            /// <summary>
            /// Wraps the raw result for the handler, awaits the task it returns and passes the
            /// value to Callback; a null handler or a null returned task skips the callback.
            /// </summary>
            public async Task HandleResponse(ITransactionResult result)
            {
                if (ResponseHandler != null)
                {
                    RestResponse rr = new RestResponse(result);
                    var res = ResponseHandler.Invoke(rr);
                    if (res != null)
                    {
                        var value = await res;
                        if (Callback != null)
                        {
                            var task = Callback.Invoke(value);
                            await task.ConfigureAwait(false);
                        }
                    }
                }

                // Clearing both delegates makes a second HandleResponse on the same context do
                // nothing.
                ResponseHandler = null;
                Callback = null;
            }
        }

        public interface ITransactionContext
        {
            string Uri { get; set; }
            string Verb { get; set; }
            JObject Body { get; set; }
            bool Handled { get; set; }
            bool TransactionRequired { get; set; }
            Task HandleResponse(ITransactionResult result);
        }

        /// <summary>
        /// Must follow an AddTransactionOperation call with the same T, because it consumes the
        /// context that call left in _lastContext.
        /// </summary>
        public virtual async Task QueueAsync<T>(Task<T> operations, Func<T, Task> action = null)
        {
            if (_lastContext == null)
            {
                throw new NotSupportedException("This operation doesn't support transaction queueing");
            }
            
            var ctx = _lastContext as TransactionContext<T>;
                       
            if (!ctx.TransactionRequired) // when the last operation is not a transaction, we need to invoke the callback to get the InstanceResource
            {
                // The handler gets a null response because no batched reply exists, and its value
                // goes straight to the action.
                var result = await ctx.ResponseHandler(null);
                if (action != null)
                {
                    await action(result);
                }
            }
            else
            {
                // Deferred: ExecuteAsync runs this callback through HandleResponse once the batch
                // reply arrives.
                ctx.Callback = action;
            }
            // After this reset, a second QueueAsync without a new AddTransactionOperation throws
            // NotSupportedException.
            _lastContext = null;
        }

        public virtual async Task<IRestTransactionResponse> ExecuteAsync(CancellationToken? token = null)
        {
            var response = await RestTransaction.ExecuteTransactionAsync(token).ConfigureAwait(false);
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                foreach (var transactionResult in response.TransactionResult)
                {
                    if (transactionResult.Context is ITransactionContext ctx)
                    {
                        await ctx.HandleResponse(transactionResult).ConfigureAwait(false);
                    }
                }
            }
            else
            {
                // When the batch fails, every result gets the overall status code and body before
                // its handler runs, so each handler sees the batch failure.
                foreach (var transactionResult in response.TransactionResult)
                {
                    if (transactionResult.Context is ITransactionContext ctx)
                    {
                        transactionResult.StatusCode = response.StatusCode;
                        transactionResult.Result = response.Body;
                        await ctx.HandleResponse(transactionResult).ConfigureAwait(false);
                    }
                }
            }
            return response;
        }

        public void AddTransactionOperation<T>(string uri, string verb, JContainer body, Func<IRestResponse, Task<T>> responseHandler)
        {
            var ctx = new TransactionContext<T>();
            ctx.ResponseHandler = responseHandler;
            // A verb such as POST makes the operation part of the batch; a null or empty verb only
            // records the handler, which QueueAsync then runs immediately with a null response.
            if (!string.IsNullOrEmpty(verb))
            {
                ctx.TransactionRequired = true;
                RestTransaction.AddTransactionOperation(uri, verb, body, ctx);
            }
            else
            {
                ctx.TransactionRequired = false;
            }
            _lastContext = ctx;
        }
    }
}
