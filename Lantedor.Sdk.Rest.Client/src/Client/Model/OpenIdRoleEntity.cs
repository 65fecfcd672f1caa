/*
 * Exposes the settings of an OpenId authentication role as typed properties, added on top of the
 * single sign-on settings inherited from SingleSignOnAuthenticationRoleEntity. Each property pairs
 * a Field attribute naming its key with accessors that delegate to the inherited GetField,
 * GetFieldArray, SetField and SetFieldArray helpers, so the class keeps no backing fields of its
 * own. String settings use the untyped GetField, while the boolean and Guid settings ask for a
 * typed read. SubtypeGuid is the only property in this class without a setter.
 */
using System;
using System.Collections.Generic;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// Represents an OpenId role entity.
    /// </summary>
    [EntityType(typeof(IOpenIdRoleEntity), typeof(OpenIdRoleEntity))]
    public class OpenIdRoleEntity : SingleSignOnAuthenticationRoleEntity, IOpenIdRoleEntity
    {
        #region Fields

        
        /// <summary>
        /// CustomJsonWebKeySetDocument
        /// </summary>
        [Field("CustomJsonWebKeySetDocument")]
        public string CustomJsonWebKeySetDocument
        {
            get
            {
                // The key set document is held as a single string value, and the accessor does no
                // parsing or format checking of its content.
                return GetField();
            }
            set
            {
                SetField(value);
            }
        }

        
        /// <summary>
        /// ExpectedAudience
        /// </summary>
        [Field("ExpectedAudience")]
        public string ExpectedAudience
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
        /// ExtraScopes
        /// </summary>
        [Field("ExtraScopes")]
        public IList<string> ExtraScopes
        {
            get
            {
                // ExtraScopes is a list-valued field, so it is read through GetFieldArray and
                // written through SetFieldArray rather than through the scalar GetField and
                // SetField.
                return GetFieldArray<string>();
            }
            set
            {
                SetFieldArray(value);
            }
        }

        
        /// <summary>
        /// GetClaimsFromAccessToken
        /// </summary>
        [Field("GetClaimsFromAccessToken")]
        public bool GetClaimsFromAccessToken
        {
            get
            {
                // GetClaimsFromAccessToken and GetClaimsFromUserInfoEndpoint are independent
                // flags, and nothing in this class stops both of them, or neither of them, from
                // being set.
                return GetField<bool>();
            }
            set
            {
                SetField(value);
            }
        }

        
        /// <summary>
        /// GetClaimsFromUserInfoEndpoint
        /// </summary>
        [Field("GetClaimsFromUserInfoEndpoint")]
        public bool GetClaimsFromUserInfoEndpoint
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

        
        /// <summary>
        /// IsConfidentialClient
        /// </summary>
        [Field("IsConfidentialClient")]
        public bool IsConfidentialClient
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

        
        /// <summary>
        /// ProviderKindOverride
        /// </summary>
        [Field("ProviderKindOverride")]
        public string ProviderKindOverride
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
            get
            {
                // Saml2RoleEntity declares its own RedirectUrl, so this setting is not inherited
                // from the shared base. The accessors here do no URL parsing or validation.
                return GetField();
            }
            set
            {
                SetField(value);
            }
        }
        
        /// <summary>
        /// RequestOfflineAccess
        /// </summary>
        [Field("RequestOfflineAccess")]
        public bool RequestOfflineAccess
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

        
        /// <summary>
        /// ResourceId
        /// </summary>
        [Field("ResourceId")]
        public string ResourceId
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
        /// SubtypeGuid
        /// </summary>
        [Field("SubtypeGuid")]
        public Guid SubtypeGuid
        {
            get
            {
                // SubtypeGuid has no setter, so client code can read this value but cannot assign
                // it through this property.
                return GetField<Guid>();
            }
        }

        #endregion Fields

        
        /// <summary>
        /// Initializes a new instance of the <see cref="OpenIdRoleEntity" /> class.
        /// </summary>
        public OpenIdRoleEntity()
        {
        }

        
        /// <summary>
        /// Initializes a new instance of the <see cref="OpenIdRoleEntity" /> class by copying each field of a source.
        /// </summary>
        /// <param name="source">Source entity</param>
        public OpenIdRoleEntity(IEntity source) : base(source)
        {
        }
    }
}
