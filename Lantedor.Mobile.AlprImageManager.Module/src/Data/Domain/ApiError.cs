/*
 * HTTP status code and message of a failed API call; a zero code or a null message is checked on
 * construction.
 */
using System.Net;

using Lantedor.Client.Extensions;

namespace Lantedor.Mobile.AlprImageManager.Data.Domain;

public sealed class ApiError
{
    public ApiError(HttpStatusCode code, string message)
    {
        Code = code.ThrowIf(code is 0);
        Message = message.ThrowIfNull();
    }
    public HttpStatusCode Code { get; }

    public string Message { get; }
}
