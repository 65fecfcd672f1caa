/*
 * Runs the entity search against v2/Entities/HardwareUnits and adds no filters. PrepareQuery here
 * repeats the normalization that EntityQuery.BuildQuery also performs.
 */
using System.Text;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Sdk.Rest.Client.Queries
{
    public class UnitQuery : EntityQuery, IUnitQuery
    {
        #region Interface IUnitQuery

        #region Properties

        #endregion

        #region Methods

        #endregion

        #endregion

        public UnitQuery() : base("v2/Entities/HardwareUnits") { }

        public override void BuildQuery(ref StringBuilder query)
        {
            PrepareQuery();

            base.BuildQuery(ref query);
        }
    }
}
