namespace Lantedor.Mobile.AlprImageManager.Services.Exceptions.Interfaces;

/// <summary>
/// Defines a contract for handling exceptions that occur during API operations.
/// </summary>
public interface IApiExceptionHandler
{
    /// <summary>
    /// Handles the specified exception, typically by logging or reporting it appropriately.
    /// </summary>
    /// <param name="exception">The exception to handle.</param>
    void Handle(Exception exception);
}
