/*
 * Builds a watchdog from a start delegate that takes a CancellationTokenSource and returns a
 * ServerSentEventReceiverResult task.
 */
using Lantedor.Workspace.Services;

using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Mobile.Sipelia.Services.API.Interfaces;

public interface IConnectionWatchdogFactory
{
    IConnectionWatchdog Create(Func<CancellationTokenSource, Task<ServerSentEventReceiverResult>> start);
}
