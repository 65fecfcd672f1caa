/*
 * Extends the shared report query with lists of area and camera GUIDs. Callers add to these lists,
 * but cannot replace them, because the setters are protected.
 */
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using System.Text;

namespace Lantedor.Sdk.Rest.Client.Client.Reports
{
    public abstract class CameraReport : BaseReport, ICameraReport
    {
        public List<Guid> Areas { get; protected set; } = new List<Guid>();
        public List<Guid> Cameras { get; protected set; } = new List<Guid>();

        public CameraReport(string url) : base(url) { }

        /// <summary>
        /// Areas and Cameras follow every BaseReport parameter in the query string.
        /// </summary>
        internal override void BuildQuery(ref StringBuilder query)
        {
            base.BuildQuery(ref query);

            QueryHelper.BuildElemList(ref query, "Areas", Areas);
            QueryHelper.BuildElemList(ref query, "Cameras", Cameras);
        }
    }
}
