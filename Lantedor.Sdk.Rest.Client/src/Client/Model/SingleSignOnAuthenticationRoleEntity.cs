/*
 * Models the settings shared by single sign-on authentication roles, which OpenIdRoleEntity and
 * Saml2RoleEntity extend, on top of AuthenticationRoleEntity. Scalar and list settings are
 * properties whose Field attribute names the key and whose accessors delegate to the inherited
 * GetField, GetFieldArray, SetField and SetFieldArray helpers. The custom passive-auth query
 * parameters are handled differently: they are loaded asynchronously as a relation of nested
 * KeyValuePair field objects and returned through IKeyValuePair in an ObservableCollection.
 * KeyValuePair overrides InitializeAllFields so that a freshly initialized pair carries
 * empty-string defaults.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;
using Newtonsoft.Json.Linq;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// Represents an SingleSignOnAuthentication role entity.
    /// </summary>
    [EntityType(typeof(ISingleSignOnAuthenticationRoleEntity), typeof(SingleSignOnAuthenticationRoleEntity))]
    public class SingleSignOnAuthenticationRoleEntity : AuthenticationRoleEntity, ISingleSignOnAuthenticationRoleEntity
    {
        #region Fields

        
        /// <summary>
        /// A nested field object that holds one query-parameter entry. It derives from FieldObject
        /// rather than from an entity base, but it uses the same Field attribute and accessor
        /// helpers as the entity.
        /// </summary>
        public class KeyValuePair : FieldObject, IKeyValuePair
        {
            
            /// <summary>
            /// Key
            /// </summary>
            [Field("Key")]
            public string Key
            {
                get
                {
                    // Key and Value are plain strings, and nothing here enforces unique keys, so a
                    // collection of pairs may contain the same key more than once.
                    return GetField();
                }
                set
                {
                    SetField(value);
                }
            }
            
            /// <summary>
            /// Value
            /// </summary>
            [Field("Value")]
            public string Value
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
            /// Initializes all the Fields of this and its parent.
            /// 
            /// </summary>
            public override void InitializeAllFields()
            {
                // The base initialization runs first, so the two defaults set below are applied
                // after whatever FieldObject sets up and are not overwritten by it.
                base.InitializeAllFields();
                // Both fields are set by name through the SetField overload that takes the key
                // explicitly, and both default to an empty string instead of being left unset.
                SetField("Key",@""); // set default value
                SetField("Value",@""); // set default value
            }            
        }

        /// <summary>
        /// CustomPassiveAuthQueryParameters
        /// </summary>
        public Task<ObservableCollection<IKeyValuePair>> GetCustomPassiveAuthQueryParametersAsync()
        {
            // The relation is loaded with KeyValuePair as the concrete element type and exposed as
            // IKeyValuePair, with "Id" passed as the second argument. The task is returned without
            // being awaited, so callers must await it, and any load failure surfaces at that
            // point.
            return GetFieldObjectRelationAsync<KeyValuePair, IKeyValuePair>("CustomPassiveAuthQueryParameters", "Id", false, true);
        }

        
        /// <summary>
        /// AcceptedDomainNames
        /// </summary>
        [Field("AcceptedDomainNames")]
        public IList<string> AcceptedDomainNames
        {
            get
            {
                // The domain list is an array field that is read and replaced as a whole through
                // GetFieldArray and SetFieldArray.
                return GetFieldArray<string>();
            }
            set
            {
                SetFieldArray(value);
            }
        }

        
        /// <summary>
        /// ClaimsBasedUserPartitionMode
        /// </summary>
        [Field("ClaimsBasedUserPartitionMode")]
        public string ClaimsBasedUserPartitionMode
        {
            get
            {
                return GetField();
            }
            // The partition mode is typed as a string rather than an enum, so the setter passes
            // any text through to SetField without checking it.
            set
            {
                SetField(value);
            }
        }

        
        /// <summary>
        /// ClientId
        /// </summary>
        [Field("ClientId")]
        public string ClientId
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
        /// CustomMetadataDocument
        /// </summary>
        [Field("CustomMetadataDocument")]
        public string CustomMetadataDocument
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
        /// DisplayIconFile
        /// </summary>
        [Field("DisplayIconFile")]
        public Guid DisplayIconFile
        {
            get
            {
                // The icon is referenced by a Guid identifier rather than by file contents or a
                // path.
                return GetField<Guid>();
            }
            set
            {
                SetField(value);
            }
        }

        
        /// <summary>
        /// FriendlyDisplayName
        /// </summary>
        [Field("FriendlyDisplayName")]
        public string FriendlyDisplayName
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
        /// GroupClaimType
        /// </summary>
        [Field("GroupClaimType")]
        public string GroupClaimType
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
        /// GroupNamesFormat
        /// </summary>
        [Field("GroupNamesFormat")]
        public string GroupNamesFormat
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
        /// IdentityProviderName
        /// </summary>
        [Field("IdentityProviderName")]
        public string IdentityProviderName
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
        /// IsGroupClaimMandatory
        /// </summary>
        [Field("IsGroupClaimMandatory")]
        public bool IsGroupClaimMandatory
        {
            get
            {
                // Only the flag is stored here; no check against GroupClaimType is made in this
                // class.
                return GetField<bool>();
            }
            set
            {
                SetField(value);
            }
        }

        
        /// <summary>
        /// IssuerName
        /// </summary>
        [Field("IssuerName")]
        public string IssuerName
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
        /// IsUserCreatedOnFirstLogon
        /// </summary>
        [Field("IsUserCreatedOnFirstLogon")]
        public bool IsUserCreatedOnFirstLogon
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
        /// SuggestedBrowserRenderHeight
        /// </summary>
        [Field("SuggestedBrowserRenderHeight")]
        public int SuggestedBrowserRenderHeight
        {
            get
            {
                // Height and width are independent ints with no range check, so zero or negative
                // values reach SetField exactly as given.
                return GetField<int>();
            }
            set
            {
                SetField(value);
            }
        }
        
        /// <summary>
        /// SuggestedBrowserRenderWidth
        /// </summary>
        [Field("SuggestedBrowserRenderWidth")]
        public int SuggestedBrowserRenderWidth
        {
            get
            {
                return GetField<int>();
            }
            set
            {
                SetField(value);
            }
        }
        
        /// <summary>
        /// TokenValidityMillisecondsTolerance
        /// </summary>
        [Field("TokenValidityMillisecondsTolerance")]
        public int TokenValidityMillisecondsTolerance
        {
            get
            {
                // The tolerance is an int count of milliseconds, so five minutes is stored as
                // 300000, and the int maximum of 2147483647 caps it at about 24.8 days.
                return GetField<int>();
            }
            set
            {
                SetField(value);
            }
        }

        
        /// <summary>
        /// UserExternalIdField
        /// </summary>
        [Field("UserExternalIdField")]
        public string UserExternalIdField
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
        /// UsernameClaimType
        /// </summary>
        [Field("UsernameClaimType")]
        public string UsernameClaimType
        {
            get
            {
                // The username claim type and the username format are separate string settings,
                // and neither accessor checks the value against the other.
                return GetField();
            }
            set
            {
                SetField(value);
            }
        }

        
        /// <summary>
        /// UsernameFormat
        /// </summary>
        [Field("UsernameFormat")]
        public string UsernameFormat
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

        #endregion Fields

        
        /// <summary>
        /// Initializes a new instance of the <see cref="SingleSignOnAuthenticationRoleEntity" /> class.
        /// </summary>
        public SingleSignOnAuthenticationRoleEntity()
        {
        }

        
        /// <summary>
        /// Initializes a new instance of the <see cref="SingleSignOnAuthenticationRoleEntity" /> class by copying each field of a source.
        /// </summary>
        /// <param name="source">Source entity</param>
        public SingleSignOnAuthenticationRoleEntity(IEntity source) : base(source)
        {
        }
    }
}
