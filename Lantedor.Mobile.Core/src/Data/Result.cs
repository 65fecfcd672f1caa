namespace Lantedor.Mobile.Core.Data
{
    /// <summary>
    /// Outcome of an operation: its value when it succeeded, else the error that made it fail, or
    /// neither when it was cancelled.
    /// </summary>
    public sealed class Result<T>
    {
        private Result(bool isSuccessful, T value, Exception error, bool isCancelled)
        {
            IsSuccessful = isSuccessful;
            Value = value;
            Error = error;
            IsCancelled = isCancelled;
        }

        /// <summary>
        /// True when the operation succeeded.
        /// </summary>
        public bool IsSuccessful { get; }

        /// <summary>
        /// True when the operation was cancelled.
        /// </summary>
        public bool IsCancelled { get; }

        /// <summary>
        /// Value of a successful operation; default otherwise.
        /// </summary>
        public T Value { get; }

        /// <summary>
        /// Error of a failed operation; null otherwise.
        /// </summary>
        public Exception Error { get; }

        public static Result<T> CreateSuccess(T value) => new(true, value, null, false);

        public static Result<T> CreateFailure(Exception error = null) => new(false, default, error, false);

        public static Result<T> CreateCancelled() => new(false, default, null, true);
    }
}
