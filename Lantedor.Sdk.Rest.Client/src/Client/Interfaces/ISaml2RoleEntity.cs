using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Rest SAML2 Entity interface
    /// </summary>
    public interface ISaml2RoleEntity: ISingleSignOnAuthenticationRoleEntity
    {
        #region Properties
        /// <summary>
        /// The name of the store where the client certificate is located.
        /// </summary>
        [Field("ClientCertificateStore")]
        string ClientCertificateStore { get; set; }

        /// <summary>
        /// The thumbprint of the client certificate.
        /// </summary>
        [Field("ClientCertificateThumbprint")]
        string ClientCertificateThumbprint { get; set; }

        /// <summary>
        /// URL from which the metadata is loaded.
        /// </summary>
        [Field("MetadataUrl")]
        string MetadataUrl { get; set; }

        /// <summary>
        /// URL to redirect to after single logout
        /// </summary>
        [Field("RedirectUrl")]
        string RedirectUrl { get; set; }

        /// <summary>
        /// The role subtype Guid.
        /// </summary>
        [Field("SubtypeGuid")]
        Guid SubtypeGuid { get; }

        /// <summary>
        /// Use artifact resolution to increase security
        /// </summary>
        [Field("UseArtifactResolution")]
        bool UseArtifactResolution { get; set; }
        #endregion
    }
}
