/*
 * Geographic point with latitude and longitude as doubles and an optional altitude.
 */
using Lantedor.Sdk.Rest.Client.Helpers;
using System.ComponentModel;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ICoordinate : IFieldObject, INotifyPropertyChanged
    {
        double Latitude { get; set; }
        double Longitude { get; set; }
        double? Altitude { get; set; }
    }
}
