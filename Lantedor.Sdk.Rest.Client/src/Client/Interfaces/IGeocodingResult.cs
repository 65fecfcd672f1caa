/*
 * Describes one geocoded address as a report row: the address and its display form, parts from
 * street number to country and postal code, X and Y doubles, a confidence score and an unknown
 * flag.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IGeocodingResult : IReportInstanceResult
    {
        string Address { get; set; }

        double X { get; set; }

        double Y { get; set; }

        bool IsUnknown { get; set; }

        string StreetNumber { get; set; }

        string Locality { get; set; }

        string AdminstrativeArea2 { get; set; }

        string AdministrativeArea1 { get; set; }

        string Country { get; set; }

        string PostalCode { get; set; }

        double ConfidenceScore { get; set; }

        string DisplayAddress { get; set; }
    }
}
