using System.Collections.Generic;
using Lantedor.Sdk.Rest.Client.Attributes;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents an OpenId role entity.
    /// </summary>
    public interface IOpenIdRoleEntity : ISingleSignOnAuthenticationRoleEntity
    {
        /// <summary>
        /// Gets or sets the custom JSON Web Key Set Document.
        /// </summary>
        [Field(nameof(CustomJsonWebKeySetDocument))]
        string? CustomJsonWebKeySetDocument { get; set; }

        /// <summary>
        /// Gets or sets the expected Audience for incoming tokens.
        /// </summary>
        [Field(nameof(ExpectedAudience))]
        string? ExpectedAudience { get; set; }

        /// <summary>
        /// Gets or sets the extra scopes for the OpenId configuration.
        /// </summary>
        [Field(nameof(ExtraScopes))]
        IList<string>? ExtraScopes { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to retrieve claims from the access token.
        /// </summary>
        [Field(nameof(GetClaimsFromAccessToken))]
        bool GetClaimsFromAccessToken { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to retrieve claims from the user info endpoint.
        /// </summary>
        [Field(nameof(GetClaimsFromUserInfoEndpoint))]
        bool GetClaimsFromUserInfoEndpoint { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the role is a confidential client.
        /// </summary>
        [Field(nameof(IsConfidentialClient))]
        bool IsConfidentialClient { get; set; }

        /// <summary>
        /// Gets or sets the provider kind override for this controller/role.
        /// </summary>
        [Field(nameof(ProviderKindOverride))]
        string? ProviderKindOverride { get; set; }

        /// <summary>
        /// Gets or sets the OIDC authority redirect URL.
        /// </summary>
        [Field(nameof(RedirectUrl))]
        string RedirectUrl { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to request offline access to continue API access after session expires.
        /// </summary>
        [Field(nameof(RequestOfflineAccess))]
        bool RequestOfflineAccess { get; set; }

        /// <summary>
        /// Gets or sets the resource identifier.
        /// </summary>
        [Field(nameof(ResourceId))]
        string? ResourceId { get; set; }

        /// <summary>
        /// Gets the subtype GUID of the OpenId role entity.
        /// </summary>
        [Field(nameof(SubtypeGuid))]
        System.Guid SubtypeGuid { get; }
    }
}
