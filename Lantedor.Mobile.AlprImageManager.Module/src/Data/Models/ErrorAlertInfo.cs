/*
 * Title and message for an error alert; both stay settable after construction.
 */
namespace Lantedor.Mobile.AlprImageManager.Data.Models;

public sealed class ErrorAlertInfo
{
    public ErrorAlertInfo(string title, string message)
    {
        Title = title;
        Message = message;
    }

    public string Title { get; set; }

    public string Message { get; set; }
}
