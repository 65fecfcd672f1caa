/*
 * Wraps a single error message string, stored as given.
 */
namespace Lantedor.Mobile.AlprImageManager.Data;

public sealed class HttpErrorMessage
{
    public HttpErrorMessage(string message)
    {
        Message = message;
    }

    public string Message { get; }
}
