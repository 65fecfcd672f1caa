/*
 * Extends the entity search for v2/Entities/VideoUnits with a single Address string, appended
 * after every EntityQuery parameter. All other filters, including paging and Fields, come from the
 * base class.
 */
using System.Text;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Sdk.Rest.Client.Queries
{
    public class VideoUnitQuery : EntityQuery, IVideoUnitQuery
    {
        #region Interface IVideoUnitQuery

        #region Properties

        public string Address { get; set; }

        #endregion

        #region Methods

        #endregion

        #endregion

        public VideoUnitQuery() : base("v2/Entities/VideoUnits") { }

        public override void BuildQuery(ref StringBuilder query)
        {
            PrepareQuery();
            base.BuildQuery(ref query);
            QueryHelper.BuildElem(ref query, nameof(Address), Address);
        }
    }
}
