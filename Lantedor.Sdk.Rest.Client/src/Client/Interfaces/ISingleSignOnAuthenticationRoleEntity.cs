/*
 * Describes a role's sign-on settings on top of the authentication role, role, entity, REST object
 * and field object contracts. Each property carries a Field attribute whose name matches the
 * property name exactly. Values are read and assigned through plain properties, while the custom
 * query parameter list is fetched by awaiting a call.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    using Newtonsoft.Json;
    using Lantedor.Sdk.Rest.Client.Attributes;
    using Lantedor.Sdk.Rest.Client.Helpers;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;

    public interface ISingleSignOnAuthenticationRoleEntity : IAuthenticationRoleEntity, IRoleEntity, IEntity, IRestObject, IFieldObject
    {
        [Field("AcceptedDomainNames")]
        IList<string> AcceptedDomainNames { get; set; }

        [Field("ClaimsBasedUserPartitionMode")]
        string ClaimsBasedUserPartitionMode { get; set; }

        [Field("ClientId")]
        string ClientId { get; set; }

        [Field("CustomMetadataDocument")]
        string CustomMetadataDocument { get; set; }

        /// <summary>
        /// Typed as a Guid, so it holds an identifier rather than the icon's bytes.
        /// </summary>
        [Field("DisplayIconFile")]
        Guid DisplayIconFile { get; set; }

        [Field("FriendlyDisplayName")]
        string FriendlyDisplayName { get; set; }

        [Field("GroupClaimType")]
        string GroupClaimType { get; set; }

        [Field("GroupNamesFormat")]
        string GroupNamesFormat { get; set; }

        [Field("IdentityProviderName")]
        string IdentityProviderName { get; set; }

        [Field("IsGroupClaimMandatory")]
        bool IsGroupClaimMandatory { get; set; }

        [Field("IssuerName")]
        string IssuerName { get; set; }

        [Field("IsUserCreatedOnFirstLogon")]
        bool IsUserCreatedOnFirstLogon { get; set; }

        [Field("SuggestedBrowserRenderHeight")]
        int SuggestedBrowserRenderHeight { get; set; }

        [Field("SuggestedBrowserRenderWidth")]
        int SuggestedBrowserRenderWidth { get; set; }

        /// <summary>
        /// An int caps this at 2,147,483,647; counted in milliseconds that is roughly 24.8 days.
        /// </summary>
        [Field("TokenValidityMillisecondsTolerance")]
        int TokenValidityMillisecondsTolerance { get; set; }

        [Field("UserExternalIdField")]
        string UserExternalIdField { get; set; }

        [Field("UsernameClaimType")]
        string UsernameClaimType { get; set; }

        [Field("UsernameFormat")]
        string UsernameFormat { get; set; }

        /// <summary>
        /// Unlike the properties above, this list has no Field attribute and is obtained by
        /// awaiting a call that yields an ObservableCollection of IKeyValuePair items.
        /// </summary>
        Task<ObservableCollection<IKeyValuePair>> GetCustomPassiveAuthQueryParametersAsync();
    }
}
