// Stands in for the FFImageLoading.Maui package, which NuGet does not serve here.
namespace FFImageLoading.Work;

/// <summary>
/// What to load and how: the stream to decode, whether to fade the image in, and what to call once
/// it has loaded.
/// </summary>
public class TaskParameter
{
    TaskParameter(Func<CancellationToken, Task<Stream>> stream)
    {
        Stream = stream;
    }

    public Func<CancellationToken, Task<Stream>> Stream { get; }

    public bool FadeAnimationEnabled { get; private set; } = true;

    public Action<ImageInformation, LoadingResult> OnSuccess { get; private set; }

    public static TaskParameter FromStream(Func<CancellationToken, Task<Stream>> stream) => new TaskParameter(stream);

    public TaskParameter FadeAnimation(bool enabled)
    {
        FadeAnimationEnabled = enabled;
        return this;
    }

    public TaskParameter Success(Action<ImageInformation, LoadingResult> action)
    {
        OnSuccess = action;
        return this;
    }
}
