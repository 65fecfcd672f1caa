namespace Lantedor.Mobile.Core.Services.Navigation;

/// <summary>
/// The outcome of a navigation.
/// </summary>
internal class NavigationResult : INavigationResult
{
    public static readonly NavigationResult Succeeded = new(true, null);

    public NavigationResult(bool success, Exception exception)
    {
        Success = success;
        Exception = exception;
    }

    public bool Success { get; }

    public Exception Exception { get; }
}

/// <summary>
/// The outcome of a navigation to a page that gives a result back.
/// </summary>
internal sealed class NavigationResult<T> : NavigationResult, INavigationResult<T>
{
    public NavigationResult(bool success, Exception exception, T result)
        : base(success, exception)
    {
        Result = result;
    }

    public T Result { get; }
}
