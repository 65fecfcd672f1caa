using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.General;

/// <summary>
/// Runs a task without waiting for it, logging its failure.
/// </summary>
internal static class TaskLoggingExtensions
{
    public static async void FireAndForgetSafe(this Task task, ILogger logger)
    {
        try
        {
            await task;
        }
        catch (Exception exception)
        {
            logger?.LogError(exception, "A background task failed");
        }
    }
}
