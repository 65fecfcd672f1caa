/*
 * Calls an async action, waits the period after it completes, and repeats until cancellation; the
 * overload without a token loops forever.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Helpers;

public class PeriodicTask
{
    public static async Task Run(Func<Task> action, TimeSpan period, CancellationToken cancellationToken)
    {
        while (!cancellationToken.IsCancellationRequested)
        {
            if (!cancellationToken.IsCancellationRequested) {
                var task = action();
                await task;
            }

            // The empty continuation absorbs a cancelled delay, so the loop exits quietly at its
            // next check.
            await Task.Delay(period, cancellationToken).ContinueWith(tsk => {

            });
        }
    }

    public static Task Run(Func<Task> action, TimeSpan period) {
        return Run(action, period, CancellationToken.None);
    }
}
