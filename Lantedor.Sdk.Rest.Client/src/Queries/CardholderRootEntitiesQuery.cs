/*
 * Builds the cardholder root-entities request for v2/RootEntities/Cardholders, adding an optional
 * CanEscort filter after the parameters that GroupRootEntitiesQuery and RootEntitiesQuery write.
 */
using System.Text;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Sdk.Rest.Client.Queries
{
    public class CardholderRootEntitiesQuery : GroupRootEntitiesQuery, ICardholderRootEntitiesQuery
    {
        #region Interface ICardholderRootEntitiesQuery

        #region Properties

        public bool? CanEscort { get; set; }

        #endregion

        #region Methods

        #endregion

        #endregion

        public CardholderRootEntitiesQuery() : base("v2/RootEntities/Cardholders") { }

        public override void BuildQuery(ref StringBuilder query)
        {
            // PrepareQuery runs here and again in each base BuildQuery, so Fields is rebuilt once
            // per level.
            PrepareQuery();
            base.BuildQuery(ref query);
            QueryHelper.BuildNullableElem(ref query, nameof(CanEscort), CanEscort);
        }
    }
}
