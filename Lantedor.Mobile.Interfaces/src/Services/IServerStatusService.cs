/*
 * Contract to check a directory's server status, optionally with load-balanced directories, and
 * supports cancellation.
 */
using Lantedor.Mobile.Interfaces.Enums;

namespace Lantedor.Mobile.Interfaces.Services;

public interface IServerStatusService
{
    Task<ServerStatus> CheckServerStatusAsync(string directory, CancellationToken cancellationToken, IReadOnlyList<string>? loadBalancedDirectories = null);
}
