namespace Lantedor.Mobile.Core.Navigation;

/// <summary>
/// Parameters of a page that gives a result back to the one that opened it: the page completes
/// <see cref="TaskCompletion"/>, and the navigation service then closes the page and hands the
/// result to the opener. A page closed without a result gives the default value.
/// </summary>
public class TaskCompletionNavigationParameters<T> : NavigationParameters
{
    /// <summary>
    /// Gets the task the page completes with its result.
    /// </summary>
    public TaskCompletionSource<T> TaskCompletion { get; } = new(TaskCreationOptions.RunContinuationsAsynchronously);

    internal override void OnPageClosed() => TaskCompletion.TrySetResult(default);
}
