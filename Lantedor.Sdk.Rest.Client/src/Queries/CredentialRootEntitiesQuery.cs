/*
 * Builds the credential root-entities request for v2/RootEntities/Credentials. It adds no filters
 * of its own, so its parameters are exactly those RootEntitiesQuery writes, with Fields normalized
 * before them.
 */
using System.Text;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Sdk.Rest.Client.Queries
{
    public class CredentialRootEntitiesQuery : RootEntitiesQuery, ICredentialRootEntitiesQuery
    {
        #region Interface ICredentialRootEntitiesQuery

        #region Properties

        #endregion

        #region Methods

        #endregion

        #endregion

        public CredentialRootEntitiesQuery() : base("v2/RootEntities/Credentials") { }

        public override void BuildQuery(ref StringBuilder query)
        {
            PrepareQuery();
            base.BuildQuery(ref query);
        }
    }
}
