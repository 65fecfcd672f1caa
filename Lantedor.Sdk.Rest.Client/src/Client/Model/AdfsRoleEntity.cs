/*
 * Models an ADFS authentication role that adds one relation to AuthenticationRoleEntity:
 * TrustChains, loaded by Id as Domain field objects. Each Domain holds a URL, a relying party id,
 * a passive-auth flag, a list of DomainName entries and a list of further Domain entries. Because
 * of that second list, a trust chain can nest. Both nested classes set every field to an empty or
 * false default in InitializeAllFields.
 */
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;


namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    [EntityType(typeof(IAdfsRoleEntity), typeof(AdfsRoleEntity))]
    public class AdfsRoleEntity : AuthenticationRoleEntity, IAdfsRoleEntity
    {
        /// <summary>
        /// Builds an empty role; the IEntity overload below passes its source up through
        /// AuthenticationRoleEntity.
        /// </summary>
        public AdfsRoleEntity()
        {
        }

        public AdfsRoleEntity(IEntity source) : base(source)
        {
        }

        #region Relations

        ///<inheritdoc/>
        public Task<ObservableCollection<IDomain>> GetTrustChainsAsync() => GetFieldObjectRelationAsync<Domain, IDomain>("TrustChains", "Id", false, false);
        #endregion

        #region Classes

        ///<inheritdoc/>
        public class DomainName : FieldObject, IDomainName
        {
            ///<inheritdoc/>
            [Field("FullyQualifiedForm")]
            public string FullyQualifiedForm
            {
                // Each DomainName holds two plain strings, FullyQualifiedForm and NetbiosForm,
                // with no check that they match.
                get => GetField();
                set => SetField(value);
            }
            ///<inheritdoc/>
            [Field("NetbiosForm")]
            public string NetbiosForm
            {
                get => GetField();
                set => SetField(value);
            }
            /// <summary>
            /// Sets both names to empty strings, so a new DomainName never starts with a null name.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetField("FullyQualifiedForm", "");
                SetField("NetbiosForm", "");
            }
        }

        ///<inheritdoc/>
        public class Domain : FieldObject, IDomain
        {
            ///<inheritdoc/>
            [Field("Domains")]
            public IList<IDomainName> Domains
            {
                // Turns the stored array into DomainName objects exposed as IDomainName; the
                // setter stores whatever IDomainName list it is given.
                get => GetFieldObjectArray<DomainName, IDomainName>();
                set => SetFieldArray<IDomainName>(value);
            }
            ///<inheritdoc/>
            [Field("Url")]
            public string Url
            {
                get => GetField();
                set => SetField(value);
            }
            ///<inheritdoc/>
            [Field("RelyingPartyId")]
            public string RelyingPartyId
            {
                get => GetField();
                set => SetField(value);
            }
            ///<inheritdoc/>
            [Field("EnablePassiveAuth")]
            public bool EnablePassiveAuth
            {
                get => GetField<bool>();
                set => SetField(value);
            }
            ///<inheritdoc/>
            [Field("ExternalIdentityProviders")]
            public IList<IDomain> ExternalIdentityProviders
            {
                // Uses Domain as its own element type, so each external provider carries its own
                // Domains, Url and further providers.
                get => GetFieldObjectArray<Domain, IDomain>();
                set => SetFieldArray<IDomain>(value);
            }
            public override void InitializeAllFields()
            {
                // Starts both lists empty, so a new Domain has zero names and zero providers.
                SetFieldArray("Domains", new List<IDomainName>());
                SetField("Url", "");
                SetField("RelyingPartyId", "");
                SetField("EnablePassiveAuth", false);
                SetFieldArray("ExternalIdentityProviders", new List<IDomain>());
            }
        }
        #endregion
    }

}
