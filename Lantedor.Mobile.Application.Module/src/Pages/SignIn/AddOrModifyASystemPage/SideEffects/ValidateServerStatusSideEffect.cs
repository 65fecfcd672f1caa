/*
 * Checks the server status for the directory held by ValidateServerStatusState and reports it as a
 * ServerValidatedEvent, which the reducer turns back into server entry. Failures, cancellation
 * included, are logged and reported as Unknown rather than thrown.
 */
using Lantedor.FeedbackLoop;
using Lantedor.Mobile.Interfaces.Enums;
using Lantedor.Mobile.Interfaces.Services;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;

namespace Lantedor.Mobile.Application.Pages.SignIn.AddOrModifyASystemPage.SideEffects
{
    internal sealed class ValidateServerStatusSideEffect
    {
        private readonly IServerStatusService _serverStatusService;
        private readonly ILogger _logger;

        public ValidateServerStatusSideEffect(IServerStatusService serverStatusService, ILoggerFactory loggerFactory)
        {
            _serverStatusService = serverStatusService;
            _logger = loggerFactory.CreateLogger<ValidateServerStatusSideEffect>();
        }

        internal async Task<IEvent> ExecuteAsync(ExecutionContext<ValidateServerStatusState> executionContext)
        {
            // Unknown stays the result whenever the check throws.
            var status = ServerStatus.Unknown;
            try
            {
                status = await _serverStatusService.CheckServerStatusAsync(executionContext.State.Directory, executionContext.CancellationToken);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "An error has occured when checking server status");
            }

            _logger.LogDebug("Retrieved server status {Directory}: {ServerStatus}", executionContext.State.Directory, status);

            // An event is returned on every path, so even a failed check ends validation through
            // the reducer.
            return new ServerValidatedEvent(status, executionContext.State.Directory);
        }
    }
}
