using System.Collections.Generic;
using System.Linq;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Reports
{
    public class GeocodeReportResult : ReportResult, IGeocodeReportResult
    {
        public List<IGeocodingResult> GeocodingResults { get; protected set; }

        public GeocodeReportResult()
        {
        }

        public GeocodeReportResult(JObject obj) : base(obj)
        {
        }

        public override IList<IReportInstanceResult> GetResults()
        {
            // Throws before parsing, since GeocodingResults is null until a reply has been read.
            return GeocodingResults.Cast<IReportInstanceResult>().ToList();
        }

        protected override void ParseSpecificResponse(JObject body)
        {
            var columnDic = GetColumn(body);
            var rows = GetRows(body);
            // Cleared on each parse, so only the latest reply's rows remain.
            GeocodingResults = new List<IGeocodingResult>();
            foreach (var row in rows)
            {
                // One row per address. X holds the longitude and Y the latitude, so a point at
                // longitude -73.5 and latitude 45.5 reads X=-73.5, Y=45.5.
                var result = new GeocodingResult
                {
                    Address = GetSafeValue<string>("Address", row, columnDic),
                    X = GetSafeValue<double>("X", row, columnDic),
                    Y = GetSafeValue<double>("Y", row, columnDic),
                    IsUnknown = GetSafeValue<bool>("IsUnknown", row, columnDic),
                    StreetNumber = GetSafeValue<string>("StreetNumber", row, columnDic),
                    Locality = GetSafeValue<string>("Locality", row, columnDic),
                    AdminstrativeArea2 = GetSafeValue<string>("AdminstrativeArea2", row, columnDic),
                    AdministrativeArea1 = GetSafeValue<string>("AdministrativeArea1", row, columnDic),
                    Country = GetSafeValue<string>("Country", row, columnDic),
                    PostalCode = GetSafeValue<string>("PostalCode", row, columnDic),
                    ConfidenceScore = GetSafeValue<double>("ConfidenceScore", row, columnDic),
                    DisplayAddress = GetSafeValue<string>("DisplayAddress", row, columnDic),

                };
                GeocodingResults.Add(result);
            }
        }

        /// <summary>
        /// Geocoded record. Strings are as the service formatted them, and IsUnknown marks input
        /// the service could not match.
        /// </summary>
        public class GeocodingResult : ReportInstanceResult, IGeocodingResult
        {
            /// <summary>
            /// Original address submitted
            /// </summary>
            public string Address { get; set; }
            /// <summary>
            /// Longitude as returned by the service
            /// </summary>
            public double X { get; set; }
            /// <summary>
            /// Latitude as returned by the service
            /// </summary>
            public double Y { get; set; }
            /// <summary>
            /// Indicates if the service recognize the input as a valid address
            /// </summary>
            public bool IsUnknown { get; set; }
            /// <summary>
            /// Street number as returned by the service
            /// </summary>
            public string StreetNumber { get; set; }
            /// <summary>
            /// City as returned by the service
            /// </summary>
            public string Locality { get; set; }
            /// <summary>
            /// County as returned by the service
            /// </summary>
            public string AdminstrativeArea2 { get; set; }
            /// <summary>
            /// State as returned by the service
            /// </summary>
            public string AdministrativeArea1 { get; set; }
            /// <summary>
            /// Country as returned by the service
            /// </summary>
            public string Country { get; set; }
            /// <summary>
            /// Zip or postal code as returned by the service
            /// </summary>
            public string PostalCode { get; set; }
            /// <summary>
            /// Result confidence score
            /// </summary>
            public double ConfidenceScore { get; set; }
            /// <summary>
            /// The formatted string of address as returned by the service
            /// </summary>
            public string DisplayAddress { get; set; }
        }
    }
}
