/*
 * Declares a report result holding a getter-only list of geocoding results.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IGeocodeReportResult : IReportResult
    {
        List<IGeocodingResult> GeocodingResults { get; }
    }
}
