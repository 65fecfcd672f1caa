/*
 * Builds a new ConnectionWatchdog around the given start function on every call, with nothing
 * cached or shared between instances.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Mobile.Sipelia.Services.API.Interfaces;
using Lantedor.Workspace.Services;

namespace Lantedor.Mobile.Sipelia.Services.API;

public class ConnectionWatchdogFactory : IConnectionWatchdogFactory
{
    public IConnectionWatchdog Create(Func<CancellationTokenSource, Task<ServerSentEventReceiverResult>> start) => new ConnectionWatchdog(start);
}
