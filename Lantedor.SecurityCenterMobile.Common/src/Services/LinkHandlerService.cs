/*
 * Routes incoming deep links to the aggregated ILinkHandler services and defers links that arrive
 * before sign-in. HandleLinkAsync saves such a link in session data; ProcessSavedLinkAsync later
 * loads it, clears the slot and replays it. An accepted link must be absolute and have the
 * expected scheme and authority. Its path, without the leading slash, goes to each handler in turn
 * until one returns true.
 */
using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Utils;
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;

namespace Lantedor.SecurityCenterMobile.Common.Services
{
    internal sealed class LinkHandlerService : AggregatedService<ILinkHandler>, ILinkHandlerService
    {
        private const string LANTEDOR_MOBILE_URL_SCHEME = "com.lantedor.platformmobile"; // iOS and Android schemes must be lowercase
        private const string LANTEDOR_MOBILE_URL_AUTHORITY = "mobile";

        private readonly ILogger _logger;
        private readonly ISessionData _sessionData;
        private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;

        /// <summary>
        /// Fixed key that Save and Load share; both methods must use the same value or a saved link
        /// is never found.
        /// </summary>
        private readonly Guid UnprocessedSavedLinkGuid = Guid.Parse("9518282c-1d73-4d54-9a20-be5cace474be");

        public LinkHandlerService(AggregatedServiceAddedEvent aggregatedServiceAddedEvent,
                                  IWorkspaceSecurityCenterClient workspaceSecurityCenterClient,
                                  ILogger logger,
                                  ISessionData sessionData,
                                  IServiceLocator serviceLocator) : base(aggregatedServiceAddedEvent, serviceLocator)
        {
            _workspaceSecurityCenterClient = workspaceSecurityCenterClient;
            _logger = logger;
            _sessionData = sessionData;
        }

        public async Task HandleLinkAsync(string link)
        {
            if (!_workspaceSecurityCenterClient.IsLoggedOn)
            {
                // The raw link is saved unchecked, and a later link overwrites an earlier one, so
                // only the last one is kept.
                _sessionData.Save(UnprocessedSavedLinkGuid, link);
                return;
            }

            if (!Uri.TryCreate(link, UriKind.Absolute, out Uri uriResult))
            {
                return;
            }

            if (!uriResult.Scheme.EqualsIgnoreCase(LANTEDOR_MOBILE_URL_SCHEME))
            {
                return;
            }

            if (!uriResult.Authority.EqualsIgnoreCase(LANTEDOR_MOBILE_URL_AUTHORITY))
            {
                return;
            }

            var path = uriResult.LocalPath; // path always contains '/' as the first character, remove it
            var localPath = path[1..path.Length];

            foreach (var service in AggregatedServiceItems)
            {
                try
                {
                    // A handler that throws is logged and the loop moves on to the next handler.
                    if (await service.TryHandleAsync(localPath))
                    {
                        break;
                    }
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "An error has occurred while handling a link");
                }
            }
        }

        public async Task ProcessSavedLinkAsync()
        {
            var link = _sessionData.Load(UnprocessedSavedLinkGuid, string.Empty);

            if (!string.IsNullOrEmpty(link))
            {
                // The slot is cleared before replaying, so each saved link is handled at most
                // once. If the client is still logged off, HandleLinkAsync saves the link again.
                _sessionData.Save(UnprocessedSavedLinkGuid, string.Empty);
                await HandleLinkAsync(link);
            }
        }
    }
}
