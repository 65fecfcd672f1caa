/*
 * Adds an optional Precision parameter to camera report queries, appended after the shared and
 * camera parameters that the base classes build.
 */
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using System.Text;

namespace Lantedor.Sdk.Rest.Client.Client.Reports
{
    public abstract class CameraEventsBaseReport : CameraReport, ICameraEventsBaseReport
    {
        public int? Precision { get; set; }
       

        public CameraEventsBaseReport(string url) : base(url) { }

        /// <summary>
        /// Base runs first because it writes the endpoint and the question mark that start the
        /// query.
        /// </summary>
        internal override void BuildQuery(ref StringBuilder query)
        {
            base.BuildQuery(ref query);

            QueryHelper.BuildNullableElem(ref query, "Precision", Precision);
        }
    }
}
