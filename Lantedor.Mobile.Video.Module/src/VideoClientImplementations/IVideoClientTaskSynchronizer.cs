/*
 * Internal, disposable contract that runs video-client tasks through ExecuteAsync and declares an
 * event whose payload is an Exception.
 */
namespace Lantedor.Mobile.Video.VideoClientImplementations;

internal interface IVideoClientTaskSynchronizer : IDisposable
{
    Task ExecuteAsync(Func<Task> videoClientTask);

    event EventHandler<Exception> VideoClientTaskExceptionThrown;
}
