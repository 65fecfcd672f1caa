/*
 * Exposes the signed-in user's identity claims and token, reading them from the Security Center
 * client on every access, and answers privilege checks. A privilege counts as granted when the
 * claims list its GUID or the role-version-specific privilege service grants it. The constructor
 * subscribes to the client's TokenApplied event and passes each applied token on as ClaimsChanged,
 * and Dispose removes that subscription.
 */
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Microsoft.Extensions.Logging;
using System;
using Lantedor.SecurityCenterMobile.Common.Services.Role;

namespace Lantedor.SecurityCenterMobile.Common.Services
{
    internal sealed class UserIdentityClaimsService : IUserIdentityClaimsService, IDisposable
    {
        private readonly IWorkspaceSecurityCenterClient _workspaceSecurityCenterClient;
        private readonly ILogger _logger;
        private readonly IRoleVersionSpecificPrivilegeService _roleVersionSpecificPrivilegeService;
        public event EventHandler ClaimsChanged;

        /// <summary>
        /// Null when the client holds no claims, which also makes UserId and UserName null.
        /// </summary>
        private Sdk.Rest.Client.Client.Interfaces.TokenIdentityClaims _internalIdentityClaims => _workspaceSecurityCenterClient.IdentityClaims;

        public Guid? UserId => _internalIdentityClaims?.UserId;

        public string UserName => _internalIdentityClaims?.UserName;

        public TokenInfo UserToken => GetTokenInfo();

        public UserIdentityClaimsService(IWorkspaceSecurityCenterClient workspaceSecurityCenterClient,
            IRoleVersionSpecificPrivilegeService roleVersionSpecificPrivilegeService,
            ILogger<UserIdentityClaimsService> logger)
        {
            _workspaceSecurityCenterClient = workspaceSecurityCenterClient;
            _roleVersionSpecificPrivilegeService = roleVersionSpecificPrivilegeService;
            _logger = logger;

            workspaceSecurityCenterClient.TokenApplied += OnTokenApplied;
        }

        public void Dispose()
        {
            // Without this, the client's event keeps a reference to this service and keeps calling
            // it.
            _workspaceSecurityCenterClient.TokenApplied -= OnTokenApplied;
        }

        public bool HasPrivilege(string privilegeId)
        {
            // The claims are checked first, and the role service is asked only when the claims are
            // absent or lack the GUID. An id that does not parse returns false without asking
            // either source.
            if (Guid.TryParse(privilegeId, out Guid guid))
            {
                return _internalIdentityClaims?.GrantedPrivileges?.Contains(guid) == true || _roleVersionSpecificPrivilegeService.HasPrivilege(privilegeId);
            }
            else
            {
                _logger.LogError("PrivilegeId {PrivilegeId} can't be parsed as a Guid", privilegeId);
                return false;
            }
        }

        /// <summary>
        /// Returns null unless both the token and the claims' expiration are present.
        /// </summary>
        private TokenInfo GetTokenInfo()
        {
            var token = _workspaceSecurityCenterClient.AuthorizationToken;
            var expiration = _internalIdentityClaims?.Expiration;

            if (token != null && expiration != null)
            {
                return new TokenInfo(token, expiration.Value);
            }

            return null;
        }

        /// <summary>
        /// The sender is forwarded unchanged, and the token data is not passed on to subscribers.
        /// </summary>
        private void OnTokenApplied(object sender, UserTokenData userTokenData)
        {
            if (ClaimsChanged == null)
            {
                return; // No subscriber, no need to do anything
            }

            ClaimsChanged(sender, EventArgs.Empty);

            _logger.LogInformation("Privileges have been updated following Token applied");
        }
    }
}
