/*
 * Describes a geocoding request on the v2/reports/Geocode route with streamed responses off.
 * Callers supply addresses, coordinates and an optional bounding box, and QueryAsync returns the
 * reply as a GeocodeReportResult.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Reports
{
    public class GeocodeReport : BaseReport, IGeocodeReport
    {
        public ILatLngRectangle BoundingBox { get; set; }

        public List<string> Addresses { get; protected set; } = new List<string>();

        public List<ICoordinate> Coordinates { get; protected set; } = new List<ICoordinate>();

        public GeocodeReport() : base("v2/reports/Geocode")
        {
            SupportStreamedResponse = false;
        }

        public async Task<IGeocodeReportResult> QueryAsync(ISecurityCenterClient client,
            CancellationToken? token = null)

        {
            return await client.QueryAsync<GeocodeReportResult>(this, token);
        }

        internal override void BuildQuery(ref StringBuilder query)
        {
            base.BuildQuery(ref query);
            // Coordinates and BoundingBox are objects, so they go through the field-object
            // builders, while Addresses is a plain string list; the base parameters are written
            // before all three.
            QueryHelper.BuildFieldObjectList(ref query, "Coordinates", Coordinates);
            QueryHelper.BuildElemList(ref query, "Addresses", Addresses);
            QueryHelper.BuildFieldObjectElem(ref query, "BoundingBox", BoundingBox);
         
        }
    }
}
