namespace Lantedor.Mobile.Core.WebRtc
{
    /// <summary>
    /// The phone's answer to a request to place or show a call: a code and a message telling why.
    /// </summary>
    public sealed class CallRequestResponse<TCode> where TCode : struct, Enum
    {
        public CallRequestResponse(TCode code, string message)
        {
            Code = code;
            Message = message ?? string.Empty;
        }

        public TCode Code { get; }

        public string Message { get; }

        public override string ToString() => $"{Code}: {Message}";
    }

    /// <summary>
    /// Building <see cref="CallRequestResponse{TCode}"/>s from their code.
    /// </summary>
    public static class CallRequestResponseExtensions
    {
        /// <summary>
        /// A response with <paramref name="code"/> and <paramref name="message"/>.
        /// </summary>
        public static CallRequestResponse<TCode> CreateResponse<TCode>(this TCode code, string message) where TCode : struct, Enum
            => new CallRequestResponse<TCode>(code, message);

        /// <summary>
        /// A response with <paramref name="code"/> and no message.
        /// </summary>
        public static CallRequestResponse<TCode> EmptyResponse<TCode>(this TCode code) where TCode : struct, Enum
            => new CallRequestResponse<TCode>(code, string.Empty);
    }
}
