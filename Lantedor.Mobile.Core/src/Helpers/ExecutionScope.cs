namespace Lantedor.Mobile.Core.Helpers
{
    /// <summary>
    /// One run of a piece of asynchronous work. The scope ends when a newer run begins, when the
    /// work's owner ends it, or when it is disposed; its <see cref="CancellationToken"/> is then
    /// cancelled, and work that resumes after an await checks <see cref="HasEnded"/> to drop its
    /// stale result.
    /// </summary>
    public interface IExecutionScope : IDisposable
    {
        /// <summary>
        /// True once the scope has ended.
        /// </summary>
        bool HasEnded { get; }

        /// <summary>
        /// Cancelled when the scope ends.
        /// </summary>
        CancellationToken CancellationToken { get; }
    }

    /// <summary>
    /// Keeps the current <see cref="IExecutionScope"/> of one piece of work.
    /// </summary>
    public interface IExecutionScopeService : IDisposable
    {
        /// <summary>
        /// Ends the current scope, if any, and begins a new one.
        /// </summary>
        IExecutionScope BeginScope();

        /// <summary>
        /// Ends the current scope, if any.
        /// </summary>
        void EndScope();
    }

    /// <inheritdoc />
    public sealed class ExecutionScopeService : IExecutionScopeService
    {
        private readonly object _gate = new();
        private ExecutionScope _current;
        private bool _isDisposed;

        /// <inheritdoc />
        public IExecutionScope BeginScope()
        {
            var scope = new ExecutionScope(this);
            ExecutionScope previous;
            lock (_gate)
            {
                previous = _current;
                _current = scope;
                if (_isDisposed)
                {
                    scope.End();
                }
            }

            previous?.End();
            return scope;
        }

        /// <inheritdoc />
        public void EndScope()
        {
            ExecutionScope current;
            lock (_gate)
            {
                current = _current;
                _current = null;
            }

            current?.End();
        }

        /// <summary>
        /// Ends the current scope; scopes begun afterwards start ended.
        /// </summary>
        public void Dispose()
        {
            lock (_gate)
            {
                _isDisposed = true;
            }

            EndScope();
        }

        private void OnScopeDisposed(ExecutionScope scope)
        {
            lock (_gate)
            {
                if (ReferenceEquals(_current, scope))
                {
                    _current = null;
                }
            }
        }

        private sealed class ExecutionScope : IExecutionScope
        {
            private static int _lastId;
            private readonly ExecutionScopeService _owner;
            private readonly CancellationTokenSource _cancellation = new();
            private readonly int _id = Interlocked.Increment(ref _lastId);
            private int _hasEnded;

            public ExecutionScope(ExecutionScopeService owner)
            {
                _owner = owner;
            }

            public bool HasEnded => Volatile.Read(ref _hasEnded) == 1;

            public CancellationToken CancellationToken => _cancellation.Token;

            public void End()
            {
                if (Interlocked.Exchange(ref _hasEnded, 1) == 0)
                {
                    _cancellation.Cancel();
                }
            }

            public void Dispose()
            {
                End();
                _owner.OnScopeDisposed(this);
            }

            public override string ToString() => $"ExecutionScope#{_id}";
        }
    }
}
