namespace Lantedor.Mobile.Core.Medias
{
    /// <summary>
    /// The outcome of obtaining a picture or video: the media, or why there is none.
    /// </summary>
    public class DeviceMediaResult
    {
        private DeviceMediaResult(DeviceMedia value, DeviceMediaFailureReason failureReason, Exception exceptionThrown)
        {
            Value = value;
            DeviceMediaFailureReason = failureReason;
            ExceptionThrown = exceptionThrown;
        }

        /// <summary>
        /// Gets whether a media was obtained.
        /// </summary>
        public bool IsSuccessful => Value is not null;

        /// <summary>
        /// Gets the media obtained, or null on failure.
        /// </summary>
        public DeviceMedia Value { get; }

        /// <summary>
        /// Gets why no media was obtained.
        /// </summary>
        public DeviceMediaFailureReason DeviceMediaFailureReason { get; }

        /// <summary>
        /// Gets the exception behind the failure, if any.
        /// </summary>
        public Exception ExceptionThrown { get; }

        /// <summary>
        /// Makes a successful result.
        /// </summary>
        public static DeviceMediaResult CreateSuccess(DeviceMedia value) =>
            new(value ?? throw new ArgumentNullException(nameof(value)), DeviceMediaFailureReason.Unknown, null);

        /// <summary>
        /// Makes a failed result.
        /// </summary>
        public static DeviceMediaResult CreateFailure(DeviceMediaFailureReason reason, Exception exceptionThrown = null) =>
            new(null, reason, exceptionThrown);
    }
}
