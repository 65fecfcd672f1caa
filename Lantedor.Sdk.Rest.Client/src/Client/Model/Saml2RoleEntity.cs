using System;
using Lantedor.Sdk.Rest.Client.Attributes;
using Newtonsoft.Json.Linq;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// Represents an Saml2 role entity.
    /// </summary>
    [EntityType(typeof(ISaml2RoleEntity), typeof(Saml2RoleEntity))]
    public class Saml2RoleEntity : SingleSignOnAuthenticationRoleEntity, ISaml2RoleEntity
    {
        #region Fields

        
        /// <summary>
        /// ClientCertificateStore
        /// </summary>
        [Field("ClientCertificateStore")]
        public string ClientCertificateStore
        {
            get
            {
                return GetField();
            }
            set
            {
                SetField(value);
            }
        }

        
        /// <summary>
        /// ClientCertificateThumbprint
        /// </summary>
        [Field("ClientCertificateThumbprint")]
        public string ClientCertificateThumbprint
        {
            get
            {
                return GetField();
            }
            set
            {
                SetField(value);
            }
        }

        
        /// <summary>
        /// MetadataUrl
        /// </summary>
        [Field("MetadataUrl")]
        public string MetadataUrl
        {
            get
            {
                return GetField();
            }
            set
            {
                SetField(value);
            }
        }

        
        /// <summary>
        /// RedirectUrl
        /// </summary>
        [Field("RedirectUrl")]
        public string RedirectUrl
        {
            // This RedirectUrl is declared here and separately on the OpenID role, not on the
            // shared base, so each protocol keeps its own copy of the field.
            get
            {
                return GetField();
            }
            set
            {
                SetField(value);
            }
        }
        
        /// <summary>
        /// SubtypeGuid
        /// </summary>
        [Field("SubtypeGuid")]
        public Guid SubtypeGuid
        {
            get
            {
                return GetField<Guid>();
            }
        }

        
        /// <summary>
        /// UseArtifactResolution
        /// </summary>
        [Field("UseArtifactResolution")]
        public bool UseArtifactResolution
        {
            get
            {
                return GetField<bool>();
            }
            set
            {
                SetField(value);
            }
        }

        #endregion Fields

        
        /// <summary>
        /// Initializes a new instance of the <see cref="Saml2RoleEntity" /> class.
        /// </summary>
        public Saml2RoleEntity()
        {
        }

        
        /// <summary>
        /// Initializes a new instance of the <see cref="Saml2RoleEntity" /> class by copying each field of a source.
        /// </summary>
        /// <param name="source">Source entity</param>
        public Saml2RoleEntity(IEntity source) : base(source)
        {
        }
    }
}
